/*
 * Dash phase of the charged attack. It reads the relative endpoint from the Route found under
 * child 0 of charge_attack_indicator_root, the same child that part1 drives. The dash time is the
 * endpoint's horizontal offset over charge_attack_dash_speed. Each frame Chen's position is set
 * along the route by the elapsed fraction of that time. The last frame puts Chen exactly on the
 * endpoint, then charge_attack_part3 is requested.
 */
using UnityEngine;
using Chen;

namespace Chen{
    // 蓄力攻击
    public class charge_attack_part2:Chen_states, enemy_states{

        private Chen_AI manager;
        private Chen_Parameter parameter;
        private Chen_static_Parameter static_parameter;

        private float timer;

        private Route curve_helper;
        private float dash_tot_time;
        private Vector3 starting_position;

        public charge_attack_part2(Chen_AI in_manager){
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;

            Transform trans = static_parameter.charge_attack_indicator_root;
            curve_helper = trans.GetChild(0).GetChild(1).GetComponent<Route>();
        }

        public int GetPriority(){
            return manager.priority_list["charge_attack_part2"];
        }

        public void OnEnter(){
            timer = 0;

            Vector3 rela = curve_helper.get_route(1);
            // For example, an x offset of -6 at speed 12 gives 0.5 s. A zero offset gives 0 s, and
            // the first update goes straight to the end.
            dash_tot_time = Mathf.Abs(rela.x) / parameter.charge_attack_dash_speed;
            starting_position = manager.transform.position;
            
            manager.playAnimation("Chen_charge_attack");
        }
        public void OnUpdate(){

            //判断是否需要切换状态
            if (timer < dash_tot_time){
                // The route is relative, so it is added to the position saved on entry instead of
                // the current one.
                manager.setPosition(starting_position + curve_helper.get_route(timer/dash_tot_time));//直接设置当前位置

                timer += Time.deltaTime;
            }else{
                // Snaps to the route's end so the last partial frame cannot leave Chen short of
                // the endpoint.
                manager.setPosition(starting_position + curve_helper.get_route(1));
                manager.TransitionState_strong("charge_attack_part3");
            }

        }
        public void OnFixedUpdate(){
           
        }
        public void OnExit(){

        }
        
        
        
        
    }
}
