/*
 * Command that asks enemyAI to switch to next_state, strongly or softly. It does nothing when the
 * current state is listed in ignored_current_states (a null list skips this filter). It also does
 * nothing when avoid_circle_transit is set and the enemy is already in next_state, which would
 * otherwise exit and re-enter that state.
 */
using System.Collections.Generic;
using UnityEngine;

public class command_transitState : MonoBehaviour,command
{

    public EnemyAI enemyAI;
    public string event_name = "back_to_idle";
    public string next_state = "idle";
    public bool strong;
    public bool avoid_circle_transit;

    public List<string> ignored_current_states;
    public void execute()
    {
        if(ignored_current_states != null)
        {
            if (ignored_current_states.Contains(enemyAI.current_state_name))
            {
                return;
            }
        }
        if (!avoid_circle_transit)
        {
            enemyAI.TransitionState_byEventCall(event_name, next_state, strong);
        }
        else
        {
            if(enemyAI.current_state_name != next_state)
            {
                enemyAI.TransitionState_byEventCall(event_name, next_state, strong);

            }
        }
    }


}
