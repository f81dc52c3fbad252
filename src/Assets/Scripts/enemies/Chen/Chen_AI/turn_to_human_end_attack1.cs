/*
 * Leaving cat form: entry plays the roll-and-shoot animation and jumps with vel_turn_to_human,
 * with the x sign chosen by decide_jump_dir. When the vertical velocity turns negative, past the
 * apex, it moves on to turn_to_human_and_attack_2.
 */
using UnityEngine;

namespace Chen{
    public class turn_to_human_and_attack_1:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        public turn_to_human_and_attack_1(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){ 
            return manager.priority_list["turn_to_human_and_attack_1"];
        }

        public void OnEnter(){
           static_parameter.animator.Play("Base Layer.Chen_roll_and_shoot");
           if(!decide_jump_dir()){
               Vector2 velocity =static_parameter.vel_turn_to_human;
               manager.rig.velocity=velocity;
           }
           else{
               Vector2 velocity=static_parameter.vel_turn_to_human;
               velocity.x=-1*velocity.x;
               manager.rig.velocity=velocity;
           }

        }

        public void OnUpdate(){
            // Strictly below zero, so a frame with y exactly 0 at the apex stays in this state.
            if(manager.rig.velocity.y<0.0f){
                manager.TransitionState("turn_to_human_and_attack_2");
                return;
            }
             
        }
        public void OnFixedUpdate(){

        }

        public void OnExit(){
           
        }
        /// <summary>
        /// Returns true, which mirrors the x velocity, when mark1 is no farther than mark2. For
        /// example, distances of 3 to mark1 and 8 to mark2 give true, and a tie also gives true.
        /// </summary>
        private bool decide_jump_dir(){
           float dis_left=manager.compute_dis_2D(manager.transform.position,static_parameter.mark1.position);
           float dis_right=manager.compute_dis_2D(manager.transform.position,static_parameter.mark2.position);
           if(dis_left>dis_right){
               return false;
           }
           return true;
        }
    }
     

}
