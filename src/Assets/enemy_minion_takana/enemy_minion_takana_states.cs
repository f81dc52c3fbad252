/*
 * Holds the states of a minion enemy's state machine. Each state returns a fixed priority
 * constant, from 0 for intermediate to 5 for death. Normal flow runs idle to patrol and back, with
 * patrol switching to turning when the enemy faces away from the next point. chase and attack
 * alternate by distance to the target, hit resumes chase or turns when there is no target, and
 * death resets health and deactivates the object. Shared data lives in static_parameter, notably
 * next_patrol_point_idx, the patrol points and target.
 */
using UnityEngine;

namespace enemy_minion_takana
{
    public class idle : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;

        public idle(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 1;
        }
        public void OnEnter()
        {
            timer = 0.0f;
            manager.rig.velocity = new Vector2(0, 0);
            // Zeroing velocity makes the enemy stand still for the whole idle_time before it
            // patrols again.
            static_parameter.animator.Play("Base Layer.katana_idle");
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            // Strict comparison, so the pause always exceeds idle_time slightly.
            if (timer > parameter.idle_time)
            {
                manager.TransitionState("patrol");
                return;
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    /// <summary>
    /// Moves in a straight line to the current patrol point over a computed time, advancing to the
    /// next point only when the full time has elapsed.
    /// </summary>
    public class patrol : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;
        private float move_time;

        private Vector3 move_velocity;

        /// <summary>
        /// Tells OnExit whether the walk finished; exits caused by other transitions leave the
        /// patrol point unchanged.
        /// </summary>
        private bool patrol_complete;
        public int GetPriority()
        {
            return 1;
        }
        public patrol(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
            patrol_complete = false;
        }
        public void OnEnter()
        {
            timer = 0.0f;

            Vector3 cur_pos = manager.transform.position;
            // The index is shared through static_parameter and must be a valid index into
            // patrol_points.
            Vector3 target_pos = static_parameter.patrol_points[static_parameter.next_patrol_point_idx].position;

            // Velocity is set once on entry and not updated, so the enemy moves by physics until
            // the timer ends.
            move_velocity = (target_pos - cur_pos).normalized * parameter.patrol_speed;
            manager.rig.velocity = move_velocity;

            // Travel time is distance over speed, for example 6 units at patrol_speed 2 gives 3
            // seconds. A point at the current position gives a zero vector and a zero time, so
            // idle follows on the next update.
            move_time = (target_pos - cur_pos).magnitude/parameter.patrol_speed;
            static_parameter.animator.Play("Base Layer.katana_idle");
            patrol_complete = false;

            //turing start
            if ((move_velocity.x < 0 && manager.is_face_right()) || (move_velocity.x > 0 && !manager.is_face_right()))
            {
                manager.TransitionState("turning");
            }
            //turning end

        }
        public void OnUpdate()
        {
            timer += Time.deltaTime;
            if (timer >= move_time)
            {
                // Set before the transition so OnExit sees the walk as finished.
                patrol_complete = true;
                manager.TransitionState("idle");
                return;
            }
        }
        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {            
            if (patrol_complete)
            {
                // Wraps through the points, for example with patrol_points_count 3 the index goes
                // 0, 1, 2, 0.
                static_parameter.next_patrol_point_idx = (static_parameter.next_patrol_point_idx + 1) % static_parameter.patrol_points_count;
            }

        }
    }

    public class chase : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;

        public chase(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 2;
        }
        public void OnEnter()
        {
            static_parameter.animator.Play("Base Layer.katana_idle");
            manager.rig.velocity = new Vector2(0, 0);
        }

        public void OnUpdate()
        {
            // The chase is abandoned as soon as the collider no longer touches the patrol area,
            // which keeps the enemy inside that area.
            if (!manager.col.IsTouching(static_parameter.patrol_area))
            {
                manager.TransitionState_strong("patrol");
                return;
            }
            if (static_parameter.target == null)
            {
                manager.TransitionState_strong("patrol");
                return;
            }
            // Distance is measured to the target's first child, not to the target's own transform.
            Vector3 dir = static_parameter.target.transform.GetChild(0).position - manager.transform.position;
            // Inside attack_area the enemy switches to attack instead of moving; otherwise
            // velocity is set toward the target at chase_speed.
            if (dir.magnitude < parameter.attack_area)
            {
                manager.TransitionState("attack");
                return;
            }
            manager.rig.velocity = dir.normalized * parameter.chase_speed;
        }

        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    public class attack : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        /// <summary>
        /// Set when the strike fires, so manager.attack runs once per entry into this state.
        /// </summary>
        private bool attacked; //only attack once per attack
        private float timer;

        public attack(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return 3;
        }
        public void OnEnter()
        {
            timer = 0.0f;
            static_parameter.animator.Play("Base Layer.katana_attack");
            manager.rig.velocity = new Vector2(0, 0);
            attacked = false;
            // The first child of child 3 is shown only during the attack and hidden again in
            // OnExit; this depends on the object's child order.
            manager.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
        }


        public void OnUpdate()
        {
            timer += Time.deltaTime;
            // The end check comes first, so a strike only happens if attack_start_time is below
            // attack_time.
            if (timer > parameter.attack_time)
            {
                manager.TransitionState_strong("chase");
                return;
            }

            // For example, with start 0.3 s and end 0.8 s, the strike fires on the first frame
            // after 0.3 s and the state returns to chase after 0.8 s.
            if (timer > parameter.attack_start_time && !attacked)
            {
                attacked = true;
                manager.attack();
            }

        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
            manager.transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
        }

        


    }

    /// <summary>
    /// Every hook is empty, so entering this state leaves velocity and animation as they were until
    /// something else transitions away.
    /// </summary>
    public class counter_attack : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;

        public counter_attack(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return 3;
        }
        public void OnEnter()
        {
            
        }

        public void OnUpdate()
        {
            
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    public class turning : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;

        public turning(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }

        public int GetPriority()
        {
            return 2;
        }
        public void OnEnter()
        {
            timer = 0.0f;
            // Stops the body during the turn, overriding the velocity patrol set just before
            // switching here.
            manager.rig.velocity = Vector2.zero;
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            if (timer >= parameter.turning_time)
            {
                // Passes the current facing to FlipDir, then continues to chase, which returns to
                // patrol if there is no target or the area is left.
                if( manager.is_face_right() )
                {
                    manager.FlipDir(true);
                }
                else
                {
                    manager.FlipDir(false);
                }
                manager.TransitionState("chase");
                return;
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    public class hit : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;

        public hit(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        
        public int GetPriority()
        {
            return 4;
        }
        public void OnEnter()
        {
            timer = 0.0f;

            // Plays the same animation state that death uses during the stagger.
            static_parameter.animator.Play("Base Layer.death");
            manager.rig.velocity = new Vector2(0, 0);
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            if (timer >= parameter.still_time_after_hit)
            {
                // Without a target the enemy turns around rather than chasing.
                if (static_parameter.target == null)
                {
                    manager.TransitionState_strong("turning");
                    return;
                }
                manager.TransitionState_strong("chase");
                return;
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }

    public class death : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        private enemy_minion_takana_Parameter parameter;
        private enemy_minion_takana_static_Parameter static_parameter;
        private float timer;

        public death(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 5;
        }

        public void OnEnter()
        {
            timer = 0.0f;
            static_parameter.animator.Play("Base Layer.death");
            // Child index 1 is enabled; this depends on the order of children under the enemy
            // object.
            manager.transform.GetChild(1).gameObject.SetActive(true);
            manager.rig.velocity = new Vector2(0, 0);
        }

        public void OnUpdate()
        {
            timer += Time.deltaTime;
            // After death_time, health becomes 10.0 and the machine is put in idle before the
            // object is deactivated, leaving it idle with restored health.
            if(timer >= parameter.death_time)
            {
                parameter.health = 10.0f;
                manager.TransitionState("idle");
                manager.gameObject.SetActive(false);
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {    

        }
    }

    public class intermediate : enemy_minion_katana_states, enemy_states
    {
        private enemy_minion_takana_FSM manager;
        public intermediate(enemy_minion_takana_FSM in_manager)
        {
            manager = in_manager;
        }
        public int GetPriority()
        {
            // Lowest constant priority among these states; none of its hooks do anything.
            return 0;
        }
        public void OnEnter()
        {

        }
        public void OnUpdate()
        {
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {

        }
    }
}
