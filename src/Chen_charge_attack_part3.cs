/*
 * Follow-up to the charged attack, run as four timed phases inside one state. It pauses, jumps
 * along char_attack_jump_dir, slashes while moving at charge_attack_follow_vel, pauses again, and
 * then requests attack_root. Both vectors are mirrored in x by facing: facing right uses the
 * configured x, and facing left uses its negation. The timer is reset at each phase change.
 */
using UnityEngine;
using Chen;

namespace Chen{
    // 左上落左下 / 右上落右下
    public class charge_attack_part3:Chen_states, enemy_states{

        private Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;
        
        private enum attack_states{//攻击状态
            pause1, 
            jumping,
            attacking,
            pause2
        }

        private float timer;
        private charge_attack_part3.attack_states currentState;

        private bool jump_at_left;
        private Vector2 jump_dir;//单位方向
        /// <summary>
        /// Computed once in the constructor. Mirroring x leaves the length unchanged, so this speed
        /// holds for both sides.
        /// </summary>
        public float jump_speed;//跳跃速度，等于单位方向的模长
        private Vector2 slash_vel;

        public charge_attack_part3(Chen_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            jump_speed = static_parameter.char_attack_jump_dir.magnitude;

        }

        public int GetPriority(){
            return manager.priority_list["charge_attack_part3"];
        }

        public void OnEnter(){
            timer = 0;
            currentState = attack_states.pause1;
            // Not facing right counts as jumping at left.
            jump_at_left = manager.is_face_right() ? false : true;
            jump_dir.x = jump_at_left? -1 * static_parameter.char_attack_jump_dir.x : static_parameter.char_attack_jump_dir.x;
            jump_dir.y =  static_parameter.char_attack_jump_dir.y;
            slash_vel.x = jump_at_left? -1 * static_parameter.charge_attack_follow_vel.x : static_parameter.charge_attack_follow_vel.x;
            slash_vel.y = static_parameter.charge_attack_follow_vel.y;

            manager.playAnimation("Chen_charge_attack_follow");
        }   
        public void OnUpdate(){
            switch (currentState)
            {
                case attack_states.pause1:
                    // Each phase change resets the timer and returns before the increment at the
                    // bottom, so every phase counts from 0.
                    if(timer > parameter.charge_attack2_pause1_time){
                        currentState = attack_states.jumping;
                        timer = 0;
                        return;
                    }
                    break;
                    

                case attack_states.jumping:
                    // The jump moves while the timer is under charge_attack2_jump_time. The frame
                    // that reaches it stops and starts the slash instead.
                    if(timer < parameter.charge_attack2_jump_time){
                        //向指定方向进行跳跃
                        manager.MoveAt(jump_dir, jump_speed);

                    }else{
                        currentState = attack_states.attacking;
                        start_of_attack();
                        timer = 0;
                        return;
                    }
                    break;
                    

                case attack_states.attacking:
                    // MoveAt is given the vector together with its own length as the speed. The
                    // move happens before the time check, so the last slash frame still moves.
                    manager.MoveAt(slash_vel, slash_vel.magnitude);
                    if(timer > parameter.charge_attack2_attack_time){
                        currentState = attack_states.pause2;
                        timer = 0;

                        manager.playAnimation("Chen_jump");
                        return;
                    }
                    break;
                    

                case attack_states.pause2:
                    if(timer > parameter.charge_attack2_pause2_time){
                        // Uses TransitionState here, where the other states in these files end
                        // with TransitionState_strong("attack_root").
                        manager.TransitionState("attack_root");
                        return;
                    }
                    break;
            }
            // Only the frames that stay in the same phase reach this increment.
            timer+=Time.deltaTime;

        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            
        }
        
        private void start_of_attack(){
            manager.stopMove();//停止移动，这样在地面应该能看起来流畅（是吧？）
        }
    }
}
