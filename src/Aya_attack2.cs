/*
 * Four states for one attack sequence in the Aya_AI state machine. attack2_start plays a blow when
 * the player is near enough, and otherwise hands control back to the attack root. attack2_jump
 * moves along a configured diagonal, mirrored to head away from the player. attack2_kick runs
 * level back across the player's side until it reaches an end ground marker. attack2_kick_end
 * sinks straight down. Every state reads the manager's shared parameter objects, which it captures
 * at construction, and takes its priority from manager.priority_list under its own class name.
 * attack2_start and attack2_jump make no transition call of their own.
 */
using UnityEngine;
using Aya;

namespace Aya
{
    /// <summary>
    /// Opening state. It chooses between the blow and an immediate return by the 2D distance to the
    /// player.
    /// </summary>
    public class attack2_start : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        public attack2_start(Aya_AI in_manager)
        {
            // Each state in these files keeps the manager's own parameter and static_parameter
            // objects, so a value written by one state can be read by another.
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack2_start"];
        }

        public void OnEnter()
        {
            // The test is strict less-than. At exactly attack2_dis_to_blow_player the else branch
            // runs and no blow is played.
            if (manager.distance_to_target2D(world_reference.get_player_pos()) < parameter.attack2_dis_to_blow_player)
            {
                manager.show_skill_name("blow");
                // The two Play calls name states on different layers (Base Layer and effects), so
                // the body animation and the effect run together.
                static_parameter.animator.Play("Base Layer.wind_blow_1");
                static_parameter.animator.Play("effects.Aya_pull_strength_effect");
            }
            else
            {
                // Too far away: the blow is skipped and control goes back through the manager's
                // attack-root event.
                manager.animation_event_back_to_attack_root();
            }
            // 设置吹角度
            manager.change_blow_dir(new Vector2(20, 1));

        }
        public void OnUpdate()
        {

        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            // The label is switched to down_dash on leaving, whichever state comes next.
            manager.show_skill_name("down_dash");
        }
    }

    /// <summary>
    /// Jump state. It moves along one fixed unit direction for as long as it stays active, and it
    /// has no timer or exit condition of its own.
    /// </summary>
    public class attack2_jump : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        /// <summary>
        /// Computed once in OnEnter, so the player's movement during the jump does not steer it.
        /// </summary>
        private Vector2 jump_dir;
        public attack2_jump(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack2_jump"];
        }

        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.attack2.Aya_attack2_p2");
            manager.show_skill_name("up_dash");
            jump_dir = get_jump_dir();
        }
        public void OnUpdate()
        {
            manager.MoveAt(jump_dir, parameter.fly_speed);
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            // Motion is halted on leaving, so the next state starts from rest.
            manager.stopMove();
        }

        private bool determine_jump_dir()
        {
            // 判断跳的方向，true 向左，false向右
            bool left;
            Vector3 alice_pos = world_reference.get_player_pos();
            // A larger x than the player's gives false (jump right), and an equal or smaller x
            // gives true. Either way the jump heads away from the player's side.
            if (manager.transform.position.x > alice_pos.x)
                left = false;
            else
                left = true;

            return left;
        }
        private Vector2 get_jump_dir()
        {
            Vector2 ans;
            if (determine_jump_dir())
            {
                // Abs drops the sign of the configured x, so only the chosen side sets the
                // direction. For example, attack2_jump_dir (3, 4) becomes (-3, 4) for a left jump.
                ans = new Vector2(-1 * Mathf.Abs(static_parameter.attack2_jump_dir.x), static_parameter.attack2_jump_dir.y);
            }
            else
            {
                ans = new Vector2(Mathf.Abs(static_parameter.attack2_jump_dir.x), static_parameter.attack2_jump_dir.y);
            }
            // The result is returned at unit length. For example, (-3, 4) becomes (-0.6, 0.8), so
            // fly_speed alone sets how fast the jump goes.
            return ans.normalized;
        }

    }

    /// <summary>
    /// Level kick toward the player's side. It lasts exactly as long as the horizontal gap to the
    /// far ground marker takes at attack2_kick_speed.
    /// </summary>
    public class attack2_kick : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        private float timer;

        private Vector3 kick_dir;
        private bool left;
        /// <summary>
        /// Seconds the kick lasts. It is set on entry from distance over speed.
        /// </summary>
        private float kick_time;

        public attack2_kick(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack2_kick"];
        }

        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.attack2.Aya_attack2_p3");

            left = determine_kick_dir();
            if (left)
            {
                // A left kick runs to ground_pos_ls[0] and a right kick to ground_pos_ls[4], so
                // the list needs at least five entries. For example, a gap of 8 units at speed 16
                // gives a kick_time of 0.5 s.
                kick_time = Mathf.Abs(static_parameter.ground_pos_ls[0].position.x - manager.transform.position.x) / parameter.attack2_kick_speed;
                kick_dir = Vector3.left;
            }
            else
            {
                kick_time = Mathf.Abs(static_parameter.ground_pos_ls[4].position.x - manager.transform.position.x) / parameter.attack2_kick_speed;
                kick_dir = Vector3.right;
            }
            // Turns to face the kick direction before moving.
            manager.FlipDir(left);
            timer = 0;
            // Gravity is turned off so the kick stays level. OnExit sets it back to 1.
            manager.rig.gravityScale = 0;
        }
        public void OnUpdate()
        {
            // The time check comes before the move, so the frame that reaches kick_time does not
            // move. The return keeps MoveAt from running after the transition.
            if (timer >= kick_time)
            {
                manager.TransitionState_strong("attack_root");
                return;
            }
            manager.MoveAt(kick_dir, parameter.attack2_kick_speed);
            timer += Time.deltaTime;
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            timer = 0;
            // Velocity is cleared because the state can be left mid-motion. Gravity is set to 1,
            // not to whatever it was before.
            manager.rig.velocity = Vector2.zero;//强制停止
            manager.rig.gravityScale = 1;
        }

        private bool determine_kick_dir()
        {
            // 判断踢的方向，true 向左，false向右
            bool left;
            Vector3 alice_pos = world_reference.get_player_pos();
            // This is the reverse of the jump rule. A larger x than the player's means kick left,
            // back toward the player.
            if (manager.transform.position.x > alice_pos.x)
                left = true;
            else
                left = false;

            return left;
        }
    }

    /// <summary>
    /// Closing descent. It moves straight down at attack2_move_end_down_speed until
    /// attack2_move_end_down_time has passed, then returns to attack_root.
    /// </summary>
    public class attack2_kick_end : Aya_states, enemy_states
    {

        private Aya_AI manager;
        private Aya_Parameter parameter;
        private Aya_static_Parameter static_parameter;

        private float _timer;

        public attack2_kick_end(Aya_AI in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return manager.priority_list["attack2_kick_end"];
        }

        public void OnEnter()
        {
            manager.stopMove();
            static_parameter.animator.Play("Base Layer.attack2.Aya_attack2_p4");
            _timer = 0;
        }
        public void OnUpdate()
        {
            // The check is strict greater-than, so the state ends on the first frame after the
            // timer passes the configured time.
            if (_timer > parameter.attack2_move_end_down_time)
            {
                manager.TransitionState_strong("attack_root");
                return;
            }
            manager.MoveAt(Vector3.down, parameter.attack2_move_end_down_speed);
            _timer += Time.deltaTime;
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            // Clears every skill label that was shown during the sequence.
            manager.hide_all_skill_name();
            _timer = 0;
        }
    }

}
