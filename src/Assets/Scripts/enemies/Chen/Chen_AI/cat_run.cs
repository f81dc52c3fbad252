/*
 * Cat-form run toward static_parameter.target_pos, which set_target_pos fills on entry. While
 * airborne it only picks the rise or fall animation. On the first grounded frame it zeroes the
 * velocity and turns distance over cat_vel into a run time. Each later frame it moves toward the
 * target, and it ends with a strong transition to turn_to_human_and_attack_1 when the run time is
 * used up or the player is farther than dis_to_start_long_range_attack.
 */
using UnityEngine;
namespace Chen{
    public class cat_run:Chen_states,enemy_states
    {
        Chen_AI manager;
        Chen_Parameter parameter;
        Chen_static_Parameter static_parameter;
        bool reached_ground;
        float timer;
        float run_time;
        public cat_run(Chen_AI in_manager)
        {
            manager=in_manager;
            parameter=in_manager.parameter;
            static_parameter=in_manager.static_parameter;
        }
        public int GetPriority(){
            return manager.priority_list["cat_run"];
        }

        public void OnEnter(){
           manager.set_target_pos();
           reached_ground=false;
           timer=0;
        }
        public void OnUpdate(){
            if(!manager.on_ground()){
                if(manager.rig.velocity.y>0.0f){
                    static_parameter.animator.Play("Base Layer.Cat_rise");
                }
                else{
                    static_parameter.animator.Play("Base Layer.Cat_fall");
                }
                return;
            }
            if(!reached_ground){
                reached_ground=true;
                manager.rig.velocity=Vector2.zero;
                // Computed once, at landing. For example, a distance of 6 units at a cat_vel of 3
                // gives a run time of 2 s, so the timer, not arrival, ends the run.
                run_time=manager.distance_to_target2D(static_parameter.target_pos)/parameter.cat_vel;
            }
            timer+=Time.deltaTime;
            if(timer>=run_time){
                manager.TransitionState_strong("turn_to_human_and_attack_1");
                return;
            }
            if(manager.distance_to_target2D(alice_reference.instance.transform.position)> parameter.dis_to_start_long_range_attack){//player run too far away
                manager.TransitionState_strong("turn_to_human_and_attack_1");
                return;
            }
            // Reads last frame's velocity, before MoveTowards_horizontal updates it. A zero x
            // velocity, as on the landing frame, counts as not moving right.
            bool orginal_face_right=(manager.rig.velocity.x>0.0f)?true:false;
            manager.FlipDir(!orginal_face_right);
            static_parameter.animator.Play("Base Layer.Cat_run");
            manager.MoveTowards_horizontal(static_parameter.target_pos,parameter.cat_vel);

        }
        public void OnFixedUpdate(){

        }

        
        public void OnExit(){
           
        }

       
    }
}
