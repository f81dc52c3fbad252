/*
 * Two states of a camera attack. The character flies in a straight line to the next point in
 * static_parameter.camera_pos_ls. It then puts the camera object at its own position, plays a
 * camera effect, and waits attack4_adjust_camera_time before requesting attack4_move_camera.
 * camera_pos_idx lives on the state object and advances on every exit, so successive runs visit
 * the points in order and wrap around.
 */
using UnityEngine;
using Aya;

namespace Aya
{
    // 依次移动到拍摄点
    public class attack4_move_to_point : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public Vector3 end_pos;
        /// <summary>
        /// This index persists between entries. It starts at 0 in the constructor.
        /// </summary>
        public int camera_pos_idx;
        private float timer;
        private float move_time;
        public Vector3 move_dir;
        public attack4_move_to_point(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            camera_pos_idx = 0;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack4_move_to_point"];
        }

        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.attack3.Aya_fly_up");
            end_pos = static_parameter.camera_pos_ls[camera_pos_idx].position;
            // Travel time is distance over speed. For example, 6 units at a fly_speed of 12 gives
            // 0.5 s.
            move_time = manager.distance_to_target2D(end_pos) / parameter.fly_speed;
            // The direction is the raw offset, not normalized. It is passed to MoveAt unchanged,
            // together with fly_speed.
            move_dir = end_pos - manager.transform.position;
            manager.FlipTo(end_pos);
            timer = 0;
        }   
        public void OnUpdate(){
            if(timer >= move_time){
                manager.TransitionState("attack4_adjust_camera");
                return;
            }
            manager.MoveAt(move_dir, parameter.fly_speed);
            timer+=Time.deltaTime;
        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            // Gravity is left at 0 for the following state, and velocity is cleared.
            manager.rig.gravityScale = 0;
            manager.rig.velocity = Vector2.zero;
            // The index wraps by the list count: with 3 points it goes 0, 1, 2, 0. An empty list
            // makes the integer modulo throw.
            camera_pos_idx = (camera_pos_idx+1) % static_parameter.camera_pos_ls.Count;
        }
    }

    public class attack4_adjust_camera : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        private float timer;
        public attack4_adjust_camera(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack4_adjust_camera"];
        }

        public void OnEnter()
        {
            // Moves the camera object onto the character's current position before the effect
            // plays.
            static_parameter.camera.transform.position = manager.transform.position;
            timer = 0;
            manager.stopMove();
            static_parameter.animator.Play("effects.Aya_camera_start");
        }   
        public void OnUpdate(){
            // Nothing happens during the wait except the timer counting up. After it,
            // attack4_move_camera is requested.
            if(timer >= parameter.attack4_adjust_camera_time){
                manager.TransitionState("attack4_move_camera");
                return;
            }
            timer+=Time.deltaTime;
        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            
        }
    }

}
