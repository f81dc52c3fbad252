/*
 * Flies toward the point at target_idx in static_parameter.target_pos_ls for the time that
 * distance needs at fly_speed, then requests shoot_in_air. target_idx persists on the object and
 * advances, wrapping, on each exit.
 */
using UnityEngine;
using Aya;

namespace Aya{
    // 朝着下一个射击点移动
    public class move_to_shoot_point:Aya_states, enemy_states{

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public Vector3 target_pos;
        public int target_idx;
        private Vector2 move_dir;
        private float move_t;
        private float timer;

        public move_to_shoot_point(Aya_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            target_idx = 0;
        }

        public int GetPriority(){
            return manager.priority_list["move_to_shoot_point"];
        }

        public void OnEnter(){
            static_parameter.animator.Play("Base Layer.Aya_fly_up");
            target_pos = static_parameter.target_pos_ls[target_idx].position;

            manager.rig.velocity = new Vector2(0,0);
            manager.FlipTo(target_pos);
            timer = 0;
            // For example, 4 units at a fly_speed of 8 gives 0.5 s.
            move_t = manager.distance_to_target2D(target_pos) / parameter.fly_speed;
        }   
        public void OnUpdate(){
            
            // There is no return here, so MoveTowards still runs in the same update after the
            // transition is requested.
            if(timer >= move_t){
                manager.TransitionState("shoot_in_air");
            }

            manager.MoveTowards(target_pos, parameter.fly_speed);
            timer+=Time.deltaTime;
        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            // The index advances on every exit, whatever caused it. Like the camera points, an
            // empty list makes the modulo throw.
            target_idx = (target_idx + 1) % static_parameter.target_pos_ls.Count;
            manager.rig.velocity = Vector2.zero;//强制停止
        }
    }
}
