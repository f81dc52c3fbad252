/*
 * State with priority 50 whose enter, update, fixed-update and exit hooks are all empty, so it
 * changes no physics or animation itself.
 */
using UnityEngine;

namespace alice
{
    public class hiding : alice_states
    {
        FSM manager;

        public hiding(FSM in_manager)
        {
            manager = in_manager;
        }

        public int GetPriority()
        {
            return 50;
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
