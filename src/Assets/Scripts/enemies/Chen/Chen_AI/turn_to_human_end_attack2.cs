/*
 * Airborne shooting phase: entry zeroes the velocity, plays the second roll-and-shoot animation
 * and faces the player. Until complete_shoot is called from outside, every frame pins the velocity
 * to zero so Chen hangs in place. After that the body moves freely, and the first grounded frame
 * sends control to attack_root.
 */
using UnityEngine;

namespace Chen{
    public class turn_to_human_and_attack_2:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        bool shooted;

        public turn_to_human_and_attack_2(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["turn_to_human_and_attack_2"];
        }

        public void OnEnter(){
            manager.rig.velocity=Vector2.zero;
            static_parameter.animator.Play("Base Layer.Chen_roll_and_shoot_2");
            manager.FlipTo(alice_reference.instance.transform.position);
            shooted=false;
        }

        public void OnUpdate(){
            if(!shooted){
                manager.rig.velocity=Vector2.zero;
            }
            // Checked even before the shot completes, so if Chen is already grounded on entry the
            // state ends on the first update.
            if(manager.on_ground()){
                manager.TransitionState("attack_root");
                return;
            }
             
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
           
        }
        public void complete_shoot(){
            shooted=true;
        }
    }
}
