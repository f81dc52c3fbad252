/*
 * Counter-attack that block switches to once enough hits land: entry zeroes the velocity and plays
 * the counter-attack animation, and nothing else happens here.
 */
using UnityEngine;

namespace Chen{
    public class attack_after_block:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        bool attacked;
        public attack_after_block(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["attack_after_block"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Chen_counter_attack");
            manager.rig.velocity=new Vector2(0.0f,0.0f);
        }

        /// <summary>
        /// Empty, so the state never ends on its own; whatever finishes the counter-attack has to
        /// ask the manager for the next transition.
        /// </summary>
        public void OnUpdate(){
            
        }
        public void OnFixedUpdate(){

        }

        
        public void OnExit(){
            
        }

       
    }
}
