/*
 * Wander state: entry picks left or right with even odds and a duration between
 * random_move_min_time and random_move_max_time, and plays the idle animation. Each frame it
 * reapplies the chosen velocity, overriding any other change to it, until the duration passes and
 * a strong transition goes to attack_root. Exit stops the body.
 */
using UnityEngine;

namespace Chen{
    public class random_move:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        float timer;
        float move_time;
        Vector2 cur_speed;
        public random_move(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["random_move"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.idle");
            // Random.Range with int arguments excludes the upper bound, so the result is 0 or 1
            // and right is chosen on 1.
            if(Random.Range(0,2)>0){
                cur_speed=Vector2.right*parameter.random_move_speed;
            }
            else{
                cur_speed=Vector2.left*parameter.random_move_speed;
            }
            
            move_time=Random.Range(parameter.random_move_min_time,parameter.random_move_max_time);
            timer=0;
        }
        public void OnUpdate(){
            manager.rig.velocity=cur_speed;
            timer+=Time.deltaTime;
            if(timer>=move_time){
                manager.TransitionState_strong("attack_root");
                timer=0;
            }
        }
        public void OnFixedUpdate(){

        }
        public void OnExit(){
            manager.rig.velocity=new Vector2(0.0f,0.0f);
        }

        /// <summary>
        /// Re-rolls only the direction. timer and move_time stay as they are, so the total wander
        /// time does not change.
        /// </summary>
        public void change_dir_random(){
        if(Random.Range(0,2)>0){
                cur_speed=Vector2.right*parameter.random_move_speed;
            }
            else{
                cur_speed=Vector2.left*parameter.random_move_speed;
            }
        }
    }
}
