/*
 * Stagger state for Chen. On entry the body hops up toward the side it faces. The execute marker
 * is shown and the manager is told to ignore player bullets. The state waits while falling until
 * it lands or min_fall_time passes, then lies down with the dizzy marker shown. After
 * break_down_time it requests pause_then_attack if checkAlive passes. inform_on_executeEnd ends
 * the bullet immunity and hides the execute marker early. OnExit undoes all of these in any case.
 */
using UnityEngine;
using Chen;

namespace Chen{
    // 身体折断
    public class break_donw:Chen_states, enemy_states{

        private Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;
        
        /// <summary>
        /// Defaults to 0.1 s. Falling ends at whichever comes first, landing or this time.
        /// </summary>
        public float min_fall_time = 0.1f;
        private enum break_down_states{//状态
            falling,
            lying,
        }

        private float timer;
        private break_donw.break_down_states currentState;

        public break_donw(Chen_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority(){
            return manager.priority_list["break_donw"];
        }

        public void OnEnter(){
            
            //在空中
            currentState = break_down_states.falling;
            timer = 0;
            face_and_jump_dir();
            manager.playAnimation("Chen_breakdown_falling");

            manager.ignore_play_bullet();  

            //打开子弹击中状态
            static_parameter.execute_mark.SetActive(true);

        }

        private void face_and_jump_dir(){

            if(manager.is_face_right()){
                // The hop is up and toward the facing side: (3, 5) when facing right and (-3, 5)
                // when facing left, with 3 as the speed.
                manager.MoveAt(new Vector2(3,5), 3);
            }else{
                manager.MoveAt(new Vector2(-3,5), 3);
            }
        }
        
        public void inform_on_executeEnd(){//当被击中展示完成动画后获得的反馈
            manager.reset_ignore_play_bullet();
            static_parameter.execute_mark.SetActive(false);
        }
        public void OnUpdate(){

            switch (currentState)
            {
                case break_donw.break_down_states.falling://正在下落
                    // The timer only advances while airborne and under min_fall_time. Failing
                    // either condition moves to lying on that same frame.
                    if(!manager.on_ground() && timer < min_fall_time){//如果在空中且下落时间未满
                        timer += Time.deltaTime;
                    }else{//已经落地或下落时间已满

                        //播放折断动画
                        timer = 0;
                        static_parameter.dizzy_marker.SetActive(true);
                        manager.playAnimation("Chen_breakdown");
                        currentState = break_down_states.lying;
                    }
                    break;
                case break_down_states.lying://已经在地面，开始倒地
                    // The check is inclusive, so lying lasts until the timer goes past
                    // break_down_time.
                    if(timer <= parameter.break_down_time){//倒地时间未满
                        timer += Time.deltaTime;
                        
                    }else{//已经躺下了段时间了

                        Debug.Log("exiting");

                        //切换到，准备攻击的状态
                        if(manager.checkAlive()){
                            manager.TransitionState_strong("pause_then_attack");
                        }
                        
                    }

                    break;
            }

        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            manager.reset_ignore_play_bullet();
            static_parameter.dizzy_marker.SetActive(false);
            static_parameter.execute_mark.SetActive(false);

        }

    }
}
