/*
 * Transient state with priority 0 whose only work is calling manager.check_for_transistion on
 * entry, leaving the choice of the next state to the FSM.
 */
using UnityEngine;

namespace alice
{
    public class intermediate : alice_states
    {
        FSM manager;

        public intermediate(FSM in_manager)
        {
            manager = in_manager;
        }

        public int GetPriority()
        {
            return 0;
        }

        public void OnEnter()
        {
            manager.check_for_transistion();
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
