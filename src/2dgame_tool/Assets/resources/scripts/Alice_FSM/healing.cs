/*
 * Healing state that stops the player on entry. While the right mouse button is up, a fresh A or D
 * press sends the machine to intermediate. Leaving calls the healing script's OnStateLeave.
 */
using UnityEngine;

namespace alice 
{
    public class healing : alice_states
    {
        FSM manager;
        Parameter parameter;
        Static_Parameter static_parameter;

        public healing(FSM in_manager)
        {
            manager = in_manager;
            parameter = in_manager.parameter;
            static_parameter = in_manager.static_parameter;
        }
        public int GetPriority()
        {
            return 30;
        }

        public void OnEnter()
        {
            manager.rig.velocity = Vector2.zero;
        }

        public void OnUpdate()
        {
            // GetKeyDown fires only in the frame of the press, so A or D pressed while the right
            // button is held is not seen later.
            if (!Input.GetMouseButton(1))
            {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
                {
                    manager.TransitionState_strong(StateType.intermediate);
                }
            }
        }
        public void OnFixedUpdate()
        {
        }
        public void OnExit()
        {
            static_parameter.healing_script.OnStateLeave();
        }
    }
}
