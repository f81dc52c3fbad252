/*
 * A kick aimed at the player, driven by kick_state. State 0 means preparing, 1 means diving along
 * charge_dir, and 2 means landed. OnUpdate acts only in state 1. Nothing in this class sets
 * kick_state to 1 or calls set_charge_dir; both are public, so the dive starts only after
 * something calls them. OnExit restores gravity to 1 and clears velocity.
 */
using UnityEngine;
using Aya;

namespace Aya
{
    // 朝玩家踢击
    public class kick : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public Vector3 charge_dir;
        public int kick_state;

        public kick(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["kick"];
        }

        public void OnEnter()
        {
            manager.show_skill_name("kick");
            kick_state = 0;
            static_parameter.animator.SetBool("kick_end", false);
            static_parameter.animator.Play("Base Layer.Aya_kick_tot.Aya_before_kicking");
            manager.rig.gravityScale = 0;
            // Faces the player's position at entry. Facing is not updated later.
            manager.FlipTo(world_reference.get_player_pos());
        }
        public void OnUpdate()
        {
            if (kick_state == 1)
            {
                // The move happens before the ground check, so the frame that lands still moves
                // once.
                manager.MoveAt(charge_dir, parameter.charge_speed);
                if (manager.on_ground())
                {
                    // 在地面就播放下落动画
                    static_parameter.animator.SetBool("kick_end", true);
                    // State 2 ends the dive. Later updates do nothing until the state is left.
                    kick_state = 2;
                    manager.rig.velocity = Vector2.zero;
                }
            }
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            manager.hide_all_skill_name();
            manager.rig.gravityScale = 1;
            manager.rig.velocity = Vector2.zero;
        }

        /// <summary>
        /// Estimates the flight time as straight-line distance over charge_speed: 10 units at speed
        /// 20 gives 0.5 s. It then aims at the manager's predicted player position for that time,
        /// at unit length.
        /// </summary>
        public void set_charge_dir()
        {
            // 预测爱丽丝目前的位置
            float predict_t = (world_reference.get_player_pos() - manager.gameObject.transform.position).magnitude / parameter.charge_speed;
            charge_dir = (manager.predict_player_pos_3d(predict_t) - manager.gameObject.transform.position).normalized;
        }

        public void set_kick_state(int new_state)
        {
            kick_state = new_state;
        }
    }
}
