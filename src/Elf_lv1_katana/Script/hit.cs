/*
 * Stagger state with priority 40: entry restarts a timer, plays the hit animation and zeroes
 * velocity, and the update forces chase once still_time_after_hit has passed.
 */
using UnityEngine;
 
public class hit : enemy_states
{
    private enemy_AI manager;
    private base_Parameter parameter;
    private base_static_Parameter static_parameter;
    private float timer;
    public hit(enemy_AI in_manager){
        manager=in_manager;
        parameter=in_manager.superclass_base_parameter;
        static_parameter= in_manager.superclass_base_static_parameter;
    }

    public int GetPriority()
    {
        return 40;
    }

    public void OnEnter()
    {
        timer=0;
        static_parameter.animator.Play("Base Layer.hit");
        manager.rig.velocity=new Vector2(0,0);

    }

    public void OnExit()
    {
        
    }
    

    public void OnFixedUpdate()
    {
        
    }

    public void OnUpdate()
    {
        
        timer+=Time.deltaTime;  //need to check for global state, deal those before idle state exit
        // The >= test means a still_time_after_hit of 0 leaves on the first update; the strong
        // transition is used to leave.
        if(timer>= parameter.still_time_after_hit){
            manager.TransitionState_strong("chase");
        }
    }
}
