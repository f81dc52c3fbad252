/*
 * Hit-stun: entry stops Chen, plays the hit animation and turns toward the player. After
 * still_time_after_hit seconds it forces a strong transition to attack_root, so the attack
 * sequence picks up again.
 */
using UnityEngine;
namespace Chen{
    public class hit:enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;

        float timer;
        public hit(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["hit"];
        }

        public void OnEnter(){
            // Cleared on every entry, so each new hit restarts the full stun time.
            timer=0;
            static_parameter.animator.Play("Base Layer.Chen_hit");
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            manager.FlipTo(alice_reference.instance.transform.position);
        }

        public void OnUpdate(){
            timer+=Time.deltaTime;
            if(timer>=parameter.still_time_after_hit){
                manager.TransitionState_strong("attack_root");
            }
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            
        }

       
    }
}
