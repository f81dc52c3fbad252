/*
 * First phase of a charged attack. For charge_attack_aim_time, a Bezier-curve indicator and a
 * ground sign track a target point. That point slides along x toward a prediction of the player's
 * position, while a mask rises from mask_lowest_height to mask_highest_height. Next the indicators
 * alternate between red and yellow every blink_interval for charge_attack_blink_time. Finally Chen
 * faces the target and charge_attack_part2 is requested. While this state is active, the shared
 * ignore_player_bullet flag is set and the weak spot is shown. OnExit hides the indicators and
 * clears both.
 */
using UnityEngine;
using Chen;

namespace Chen{
    // 蓄力攻击
    public class charge_attack_part1:Chen_states, enemy_states{

        private Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;

        private float timer;
        
        private show_actual_curve curve_indicator;
        private Transform sign_indicator;
        private GameObject mask;
        private GameObject edge_indicator;

        /// <summary>
        /// Bezier control points relative to Chen: the start, a near raised point, a far raised
        /// point, and the end at the start's height.
        /// </summary>
        private Vector3 curve_pos1, curve_pos2, curve_pos3, curve_pos4;
        /// <summary>
        /// The point the indicator aims at. It starts under Chen and only its x ever changes.
        /// </summary>
        private Vector3 target_pos;//子弹打击地面的点
        private bool indicator_is_red;//当前指示符是红色的，判断是否需要转黄
        public float last_blick_time;

        public charge_attack_part1(Chen_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            // Child 0 of the indicator root must carry show_actual_curve, and child 1 is the
            // ground sign.
            Transform trans = static_parameter.charge_attack_indicator_root;
            curve_indicator = trans.GetChild(0).gameObject.GetComponent<show_actual_curve>();
            sign_indicator = trans.GetChild(1);
            mask = static_parameter.indicator_mask.gameObject;
            edge_indicator = static_parameter.edge_indicator.gameObject;
        }

        public int GetPriority(){
            return manager.priority_list["charge_attack_part1"];
        }

        public void OnEnter(){
            timer = 0;
            // The target starts at Chen's own position, so the curve begins with zero span and
            // grows as the point slides.
            target_pos = manager.transform.position;
            assignVectors(manager.transform.position, target_pos);
            
            //激活指示符
            curve_indicator.acitvateLineRenderer();
            curve_indicator.setRouteRelative(curve_pos1, curve_pos2, curve_pos3, curve_pos4);
            curve_indicator.showRoute();
            sign_indicator.gameObject.SetActive(true);
            sign_indicator.position = target_pos;
            mask.SetActive(true);
            edge_indicator.SetActive(true);
            // The mask starts at its lowest height and reaches the highest at the end of aiming.
            set_mask_height_by_portion(0f);
            //停止移动
            manager.rig.velocity = Vector2.zero;
            manager.playAnimation("Chen_charge_attack_prepare");


            //指示符改成红色
            indicator_is_red = true;
            setIndicatorsColor(true);
            last_blick_time = Time.time;

            //重置状态
            parameter.ignore_player_bullet = true;//免疫普通子弹伤害
            static_parameter.weak_spot.SetActive(true);
        }
        public void OnUpdate(){

            // Phases by timer: aiming lasts up to charge_attack_aim_time inclusive, blinking lasts
            // until aim plus blink time, and after that the attack begins.
            if(timer <= parameter.charge_attack_aim_time){//瞄准阶段，会跟踪爱丽丝

                //计算方向，用于移动后重新设定贝塞尔曲线
                Vector3 target_delta = get_target_pos() - target_pos;//朝向量
        
                //赋值
                float delta = Time.deltaTime*parameter.indicator_move_speed;
                // The point moves at most indicator_move_speed times deltaTime per frame toward
                // the prediction. A gap smaller than one step is left as it is. For example, speed
                // 5 at 0.02 s gives steps of 0.1, so a gap of 0.25 shrinks to 0.05 and then stays
                // there.
                if(delta <= Mathf.Abs(target_delta.x)){
                    target_pos.x = target_pos.x + delta*Mathf.Sign(target_delta.x);//移动目标点
                    

                }
                //重新设置贝塞尔曲线
                assignVectors(manager.transform.position, target_pos);
                curve_indicator.setRouteRelative(curve_pos1, curve_pos2, curve_pos3, curve_pos4);
                curve_indicator.showRoute();
                sign_indicator.position = target_pos;//根据爱丽丝移动的目标点重置指示符位置

                //设定弯曲的指示器高度
                set_mask_height_by_portion(timer/parameter.charge_attack_aim_time);
                
                
            }else if(parameter.charge_attack_aim_time < timer && timer <= parameter.charge_attack_aim_time + parameter.charge_attack_blink_time){
                //闪烁阶段
                if(Time.time > last_blick_time + parameter.blink_interval){//到了切换颜色的时候
                    
                    // Toggles the current color. With a blink_interval of 0.1 the color changes
                    // about ten times per second.
                    setIndicatorsColor(!indicator_is_red);
                    last_blick_time = Time.time;

                }
                

            }else if(timer > parameter.charge_attack_aim_time + parameter.charge_attack_blink_time){//进入攻击阶段
                
                //阶段2开始之前需要让面部方向朝向目标点
                manager.FlipTo(target_pos);

                // Facing is set first so the dash starts toward the target. The return skips the
                // timer increment below.
                manager.TransitionState("charge_attack_part2");
                return;
            }
            timer += Time.deltaTime;
        }
        public void OnFixedUpdate(){
            
        }
        public void OnExit(){
            curve_indicator.deacitvateLineRenderer();
            sign_indicator.gameObject.SetActive(false);
            mask.SetActive(false);
            edge_indicator.SetActive(false);

            parameter.ignore_player_bullet = false;
            static_parameter.weak_spot.SetActive(false);
        }

        /// <summary>
        /// Control points relative to Chen. p1 is the origin. p2 is at por_close of the x gap, at
        /// height_close. p3 is set back from the end by por_far of the gap, at height_far. p4 is at
        /// the target offset with y forced to 0. For example, a gap of 10 with both portions at 0.2
        /// gives p2.x of 2 and p3.x of 8.
        /// </summary>
        public void assignVectors(Vector3 Chen_pos, Vector3 target_pos){
            float x_delta = target_pos.x - Chen_pos.x;
            curve_pos1 = Vector3.zero;
            curve_pos2.x = x_delta * parameter.line_indicator_por_close;
            curve_pos2.y = parameter.line_indicator_height_close;
            Vector3 rela_pos3 = target_pos - Chen_pos;
            curve_pos3.x = rela_pos3.x - x_delta * parameter.line_indicator_por_far;
            curve_pos3.y = parameter.line_indicator_height_far;
            curve_pos4 = rela_pos3;
            curve_pos4.y = curve_pos1.y;
        }
        /// <summary>
        /// Extrapolates only along x, using the player's Rigidbody2D horizontal velocity times the
        /// given time. For example, a velocity of 4 over 0.4 s shifts the prediction by 1.6 units.
        /// </summary>
        private Vector3 predict_alice_pos(float accuracy, float our_estimated_attack_time){

            GameObject alice = alice_reference.instance;
            Vector3 alice_pos = world_reference.get_player_pos();
            
            Vector3 move_part = new Vector3(alice.GetComponent<Rigidbody2D>().velocity.x, 0, 0) * our_estimated_attack_time;
            return alice_pos + move_part;
        }
        /// <summary>
        /// This overload estimates the time as the horizontal distance to the player over
        /// charge_attack_dash_speed.
        /// </summary>
        public Vector3 predict_alice_pos(float accuracy){
            float our_estimated_attack_time 
                = Mathf.Abs(world_reference.get_player_pos().x - manager.transform.position.x) / parameter.charge_attack_dash_speed;
            return predict_alice_pos(accuracy, our_estimated_attack_time);
        }
        public Vector3 get_target_pos(){//计算一端贝塞尔曲线的目标位置

            // Uses a fixed 0.4 s lookahead. It then clamps x between a stage mark and a point 0.2
            // units in front of Chen's center on the attack side. For example, facing left with
            // marks[0].x at -8 and a center x of 2 gives the range [-8, 1.8].
            Vector3 target = predict_alice_pos(parameter.charge_attack_predict_accuracy, 0.4f);
            float ans = target.x;
            float limiter1 = 0f;
            float limiter2 = 0f;
            if(parameter.face_left){//朝左攻击
                limiter1 = static_parameter.marks[0].position.x;//最接近自己的一端
                limiter2 = manager.get_center().x - 0.2f;

            }else{
                limiter1 = manager.get_center().x + 0.2f;
                limiter2 = static_parameter.marks[1].position.x;
            }
            ans = Mathf.Max(limiter1, ans);
            ans = Mathf.Min(limiter2, ans);
            target.x = ans;
            return target;
        }
        /// <summary>
        /// Linear map: portion 0 gives the lowest height and 1 the highest. For example, lowest 0,
        /// highest 2 and portion 0.25 give a local y of 0.5.
        /// </summary>
        public void set_mask_height_by_portion(float por){
            float delta = parameter.mask_highest_height - parameter.mask_lowest_height;
            Vector3 pos = mask.transform.localPosition;
            pos.y = parameter.mask_lowest_height + delta*por;
            mask.transform.localPosition = pos;
        }
        /// <summary>
        /// The flag is updated together with the color so the blink toggle always reads the real
        /// current color. The sign's sprite sits two levels below the sign, under child 0.
        /// </summary>
        public void setIndicatorsColor(bool set_to_red){//设置指示物颜色
            Color new_co;
            if(set_to_red){
                new_co = static_parameter.indicator_color_red;
                indicator_is_red = true;
            }else{
                new_co = static_parameter.indicator_color_yellow;
                indicator_is_red = false;
            }

            edge_indicator.GetComponent<SpriteRenderer>().color = new_co;
            sign_indicator.GetChild(0).GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new_co;
            curve_indicator.setColor(new_co);
        }
        
        
        
    }
}
