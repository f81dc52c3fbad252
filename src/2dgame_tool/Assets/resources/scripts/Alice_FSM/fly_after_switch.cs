/*
 * Airborne state entered after a switch. On entry it removes gravity, caps total speed at
 * max_vel_after_switch and records whether horizontal speed exceeds walk_speed. OnUpdate keeps
 * gravity reduced for float_time_after_switch seconds and leaves for idle_and_walk on landing, or
 * for jump_1 when time runs out. It also reads horizontal input and picks the jump or fall
 * animation. OnFixedUpdate turns that input into force: while over_speed holds, the input is
 * scaled by separate add and reduce forces and speed is not clamped. Otherwise the force is input
 * times 50 and horizontal speed is clamped to walk_speed. OnExit restores initial_gravity.
 */
using UnityEngine;
using alice;

namespace alice
{
    public class fly_after_switch : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;
        float timer;
        bool over_speed;
        float horizontal_value;

        public fly_after_switch(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 10;
        }
        public void OnEnter()
        {
            timer = 0;
            manager.rig.gravityScale = 0;

            // Scaling the normalized vector keeps the direction. For example, velocity (6, 8) has
            // magnitude 10; with a cap of 5 it becomes (3, 4).
            if (manager.rig.velocity.magnitude > parameter.max_vel_after_switch)
            {
                manager.rig.velocity = manager.rig.velocity.normalized * parameter.max_vel_after_switch;
            }

            if (Mathf.Abs(manager.rig.velocity.x) > parameter.walk_speed)
            {
                over_speed = true;
            }else
            {
                over_speed = false;
            }
        }
        public void OnUpdate()
        {
            if(timer <= parameter.float_time_after_switch)
            {
                if (manager.ground())
                {
                    manager.TransitionState_strong(StateType.idle_and_walk);
                    return;
                }
                timer += Time.deltaTime;
                manager.rig.gravityScale = parameter.initial_gravity * parameter.float_portion;
            }else
            {
                if (manager.ground())
                {
                    manager.TransitionState_strong(StateType.idle_and_walk);
                    return;
                }

                manager.TransitionState_strong(StateType.jump_1);
                return;
            }

            if (over_speed)
            {
                // The flag clears in the frame speed drops to walk_speed, but this frame still
                // uses the over-speed input scaling. Clamping starts with the next OnFixedUpdate.
                if (Mathf.Abs(manager.rig.velocity.x) <= parameter.walk_speed)
                {
                    over_speed = false;
                }

                float input_horizontal = Input.GetAxis("Horizontal");

                // A positive product means input pushes along the current motion, and a negative
                // one means against it. When either value is zero, neither branch runs and
                // horizontal_value keeps its previous value.
                if (input_horizontal * manager.rig.velocity.x > 0)
                {
                    horizontal_value = input_horizontal * parameter.overspeed_add_force;
                }

                if (input_horizontal * manager.rig.velocity.x < 0)
                {
                    horizontal_value = input_horizontal * parameter.overspeed_reduce_force;
                }
            }
            else
            {
                horizontal_value = Input.GetAxis("Horizontal");
            }


            if (manager.rig.velocity.y > 0)
            {
                static_parameter.animator.Play("Base Layer.jump");
            }else
            {
                static_parameter.animator.Play("Base Layer.fall");
            }
        }
        public void OnFixedUpdate()
        {
            if (over_speed)
            {
                manager.rig.AddForce(new Vector2(horizontal_value, 0));
            }else
            {
                // For example, full input 1 gives a force of 50. If that pushes x velocity to 5.4
                // with walk_speed 5, it is set back to exactly 5.
                manager.rig.AddForce(new Vector2(horizontal_value * 50, 0));
                if(manager.rig.velocity.x > parameter.walk_speed)
                {
                    Vector3 target_vel = manager.rig.velocity;
                    target_vel.x = parameter.walk_speed;
                    manager.rig.velocity = target_vel;
                }

                if (manager.rig.velocity.x < -1 * parameter.walk_speed)
                {
                    Vector3 target_vel = manager.rig.velocity;
                    target_vel.x = -1 * parameter.walk_speed;
                    manager.rig.velocity = target_vel;
                }
            }
        }
        public void OnExit()
        {
            manager.rig.gravityScale = parameter.initial_gravity;
        }
    }
}
