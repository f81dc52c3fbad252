/*
 * States for a dive attack. First the character glides to a fixed height above the player's
 * current x. A one-update setup state then stores an aimed direction in
 * static_parameter.charge_dir. The kicking state flies along that direction with gravity off until
 * it is grounded. Last, an end state plays a ground effect while holding still. attack3_kicking
 * reads charge_dir on entry, so attack3_kick_start must run before it. The animator bool
 * "kick_end" is cleared in the setup and set on landing.
 */
using UnityEngine;
using Aya;

namespace Aya
{
    // 移动到玩家正上方
    public class attack3_move_to_point : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        /// <summary>
        /// Position at entry. The lerp always starts here, while its endpoint moves.
        /// </summary>
        public Vector3 start_pos;
        private float lerp_val;
        private float timer;

        public attack3_move_to_point(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack3_move_to_point"];
        }

        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.attack3.Aya_fly_up");
            manager.rig.velocity = new Vector2(0, 0);
            lerp_val = 0;
            start_pos = manager.transform.position;
            timer = 0;
        }
        public void OnUpdate()
        {
            // The transition is requested once attack3_move_t has passed. After that lerp_val can
            // exceed 1, but Vector3.Lerp clamps t to 1, so the position stays on the point above
            // the player.
            if (timer >= parameter.attack3_move_t)
            {
                manager.TransitionState("attack3_kick_start");
            }
            // This is the fraction of travel time elapsed. For example, a move time of 0.5 s and a
            // timer of 0.25 s give 0.5, the midpoint between start_pos and the top point.
            lerp_val = timer / parameter.attack3_move_t;
            // The endpoint is recomputed every frame, so it follows the player's x while its
            // height stays fixed.
            Vector3 top_pos = get_pos_above_player();
            manager.FlipTo(top_pos);
            // Writes the transform directly instead of using physics. Velocity was zeroed on entry
            // so that it does not add to this movement.
            manager.transform.position = Vector3.Lerp(start_pos, top_pos, lerp_val);
            timer += Time.deltaTime;
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            manager.rig.velocity = Vector2.zero;//强制停止
        }

        private Vector3 get_pos_above_player()
        {
            float x = world_reference.get_player_pos().x;
            // The height comes from target_pos_ls[2], so that list needs at least three entries.
            // The z coordinate is fixed at 0.
            float y = static_parameter.target_pos_ls[2].position.y;
            return new Vector3(x, y, 0);
        }

    }

    /// <summary>
    /// One-update setup state. It aims, clears kick_end, and turns gravity off before
    /// attack3_kicking takes over.
    /// </summary>
    public class attack3_kick_start : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public attack3_kick_start(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack3_kick_start"];
        }

        public void OnEnter()
        {
            // The direction is stored on the shared static_parameter, so attack3_kicking can read
            // it after the transition.
            static_parameter.charge_dir = manager.get_charge_dir(parameter.attack3_predict_acc);
            static_parameter.animator.SetBool("kick_end", false);// 动画控制器中的结束重锤的动画
            manager.rig.velocity = Vector2.zero;
            manager.rig.gravityScale = 0;
        }
        public void OnUpdate()
        {
            // The next state is requested on the first update. Velocity is still zeroed afterwards
            // in the same call.
            manager.TransitionState("attack3_kicking");
            manager.rig.velocity = Vector2.zero;
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {

        }
    }

    /// <summary>
    /// Dive along the stored direction at charge_speed until the manager reports ground contact.
    /// </summary>
    public class attack3_kicking : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        private Vector3 charge_dir;

        public attack3_kicking(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack3_kicking"];
        }

        public void OnEnter()
        {
            // Copied once on entry, so the dive direction does not change mid-flight.
            charge_dir = static_parameter.charge_dir;
            static_parameter.animator.Play("Base Layer.attack3.Aya_attack3_kicking");
            manager.rig.velocity = Vector2.zero;
            manager.rig.gravityScale = 0;
        }
        public void OnUpdate()
        {

            // The ground check comes before the move, so once grounded no more MoveAt calls are
            // made. The state sets kick_end again on each grounded frame until something else
            // moves it on.
            if (manager.on_ground())
            {
                // 在地面就播放下落动画
                static_parameter.animator.SetBool("kick_end", true);
                manager.rig.velocity = Vector2.zero;
                return;
            }
            manager.MoveAt(charge_dir, parameter.charge_speed);
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            // Leaves kick_end false so the next attack starts from a cleared bool.
            static_parameter.animator.SetBool("kick_end", false);
        }
    }

    /// <summary>
    /// Landing state. It plays the kick effect and keeps velocity at zero every update.
    /// </summary>
    public class attack3_kick_end : Aya_states, enemy_states
    {
        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public attack3_kick_end(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack3_kick_end"];
        }

        public void OnEnter()
        {
            static_parameter.animator.Play("effects.kick_blow");
            manager.rig.velocity = Vector2.zero;
            // Gravity comes back on here, but velocity is forced to zero on each update, so the
            // character holds in place.
            manager.rig.gravityScale = 1;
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
    }

}
