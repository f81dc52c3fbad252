/*
 * Pause before attacking: entry stops movement and plays the idle animation, and once more than
 * idle_time seconds pass it forces a strong transition to attack_root. Unlike idle, it leaves
 * bullet handling unchanged.
 */
using UnityEngine;
namespace Chen{
    public class pause_then_attack:enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;

        float timer;
        public pause_then_attack(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
            // Reset again in OnEnter, so this value only matters before the first entry.
            timer=0;
        }
        public int GetPriority(){
            return manager.priority_list["idle"];
        }

        public void OnEnter(){
            timer=0;
            manager.rig.velocity=new Vector2(0.0f,0.0f);
            static_parameter.animator.Play("Base Layer.Chen_idle");

        }

        public void OnUpdate(){
            timer+=Time.deltaTime;
            if(timer>parameter.idle_time){
                manager.TransitionState_strong("attack_root");
                return;
            }
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
            
        }

       
    }
}
