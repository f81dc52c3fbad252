/*
 * Plays the roll-and-shoot animation on entry and does nothing else. It leaves the velocity
 * untouched and never transitions by itself, so outside code must end it;
 * turn_to_human_and_attack_1 uses the same animation.
 */
using UnityEngine;

namespace Chen{
    public class card_attack:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        public card_attack(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            
            return manager.priority_list["card_attack"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_roll_and_shoot");
        }

        public void OnUpdate(){
             
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
           
        }
    }
}
