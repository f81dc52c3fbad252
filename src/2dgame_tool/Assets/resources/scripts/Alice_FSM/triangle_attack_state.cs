/*
 * Attack state that plays triangle_attack, makes the player invincible and keeps gravity at
 * initial_gravity times float_portion for triangle_attack_time seconds. Afterwards it goes to
 * idle_and_walk if grounded, or to jump_1 otherwise. OnExit restores gravity and clears
 * invincibility.
 */
using UnityEngine;

namespace alice
{
    public class triangle_attack_state : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        float timer;

        public triangle_attack_state(FSM in_manager)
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
            manager.static_parameter.animator.Play("Base Layer.triangle_attack");
            timer = 0;
            // Invincibility is cleared in OnExit, so any way out of this state ends it.
            parameter.invincible = true;
        }

        public void OnUpdate()
        {
            // Unlike blown_up, landing does not cut the attack short; ground is only checked once
            // the time is up.
            if(timer <= parameter.triangle_attack_time)
            {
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
            }
        }
        public void OnFixedUpdate()
        {
            
        }
        public void OnExit()
        {
            manager.rig.gravityScale = parameter.initial_gravity;
            parameter.invincible = false;
        }
    }
}
