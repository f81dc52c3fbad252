/*
 * Rest state with priority 10: entry restarts a timer, stops movement and plays the idle
 * animation, then the update forces intermediate once idle_time is exceeded, and intermediate
 * hands the choice of next state to the manager.
 */
using UnityEngine;
 

public class idle : enemy_states
{
    private enemy_AI manager;
    private base_Parameter parameter;
    private base_static_Parameter static_parameter;
    private float timer;
    public idle(enemy_AI in_manager){
        manager=in_manager;
        parameter=in_manager.superclass_base_parameter;
        static_parameter= in_manager.superclass_base_static_parameter;
    }

    public int GetPriority()
    {
        return 10;
    }

    public void OnEnter()
    {
        timer=0;
        manager.rig.velocity=new Vector2(0,0);
        static_parameter.animator.Play("Base Layer.idle");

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
        // The strict > test means an idle_time of 0 still waits for the first update with a
        // nonzero frame time.
        if(timer>parameter.idle_time){
            manager.TransitionState_strong("intermediate");
        }
    }
}
