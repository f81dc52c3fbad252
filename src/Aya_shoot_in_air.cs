/*
 * Hovering shot state that re-enters itself. Each call to end_of_state requests shoot_in_air again
 * until parameter.shoot_in_air_attack_times shots are done, then goes to attack_root. attack_idx
 * picks the ground point each shot aims at through shoot_idx_2_target_idx. shoot and end_of_state
 * are public and are not called inside this class. Gravity is off and velocity is held at zero
 * while the state is active.
 */
using System.Collections.Generic;
using UnityEngine;
using Aya;

namespace Aya
{
    // 在空中射击
    public class shoot_in_air : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        //相关参数
        private bool attacked;
        private float timer;
        public int attack_idx;
        public float last_attack;
        public List<int> shoot_idx_2_target_idx;

        public shoot_in_air(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            // Fixed map from shot number to ground_pos_ls index. Shots 0 to 3 aim at points 1, 3,
            // 1, 3, so an attack_idx above 3 runs past the end of the list.
            shoot_idx_2_target_idx = new List<int>();
            shoot_idx_2_target_idx.Add(1);
            shoot_idx_2_target_idx.Add(3);
            shoot_idx_2_target_idx.Add(1);
            shoot_idx_2_target_idx.Add(3);

        }

        public int GetPriority()
        {
            return manager.priority_list["shoot_in_air"];
        }

        public void OnEnter()
        {
            manager.show_skill_name("air_blade");
            static_parameter.animator.Play("Base Layer.Aya_shoot_in_air");
            // The count is reset only after more than 3.5 s without an entry. Re-entering within
            // that time keeps the current attack_idx.
            if (Time.time > last_attack + 3.5f)
            {//当前时间 大于 last attack 加 3.5 秒 所以将 attack_idx 设为 0
                attack_idx = 0;
            }
            last_attack = Time.time;
            manager.rig.gravityScale = 0;
            manager.rig.velocity = Vector2.zero;
        }
        public void OnUpdate()
        {
            manager.rig.velocity = Vector2.zero;
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            manager.rig.gravityScale = 1;
        }

        // 动画结束模块交互接口
        public void end_of_state()
        {//用于动画结束时调用
            // For example, with attack_times at 4: indices 0, 1 and 2 step to the next shot, and
            // at 3 the count resets and control goes to attack_root.
            if (attack_idx < parameter.shoot_in_air_attack_times - 1)
            {
                attack_idx++;
                manager.TransitionState("shoot_in_air");
            }
            else
            {
                attack_idx = 0;
                manager.TransitionState_strong("attack_root");
            }
        }

        public void shoot()
        {
            int target_idx = shoot_idx_2_target_idx[attack_idx];
            // The direction is not normalized; its length is the distance to the ground point.
            Vector3 dir = static_parameter.ground_pos_ls[target_idx].position - manager.gameObject.transform.position;
            manager.Shoot_wind_3(dir);
        }
    }
}
