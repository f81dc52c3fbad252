/*
 * Pause state that zeroes velocity on entry and then only picks the animation each frame. It plays
 * run when parameter.ground is set and horizontal speed is above 0.05, idle when grounded and
 * slower, and fall when not grounded.
 */
using UnityEngine;

namespace alice 
{
    public class pause : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        public pause(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 59;
        }

        public void OnEnter()
        {
            manager.rig.velocity = Vector2.zero;
        }

        public void OnUpdate()
        {
            if (parameter.ground)
            {
                // For example, an x speed of 0.03 plays idle and 0.06 plays run.
                if (Mathf.Abs(manager.rig.velocity.x) > 0.05f)
                {
                    static_parameter.animator.Play("Base Layer.run");
                }
                else
                {
                    static_parameter.animator.Play("Base Layer.idol");
                }
            }
            else
            {
                static_parameter.animator.Play("Base Layer.fall");
            }
        }
        public void OnFixedUpdate()
        {
        }
        public void OnExit()
        {
        }
    }
}
