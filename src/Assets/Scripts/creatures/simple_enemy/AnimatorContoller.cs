/*
 * Passes string parameters on to the enemy: call_command forwards a name to the command list, and
 * TransitionState parses "state-bool", where the bool picks a strong or a soft transition.
 */
using UnityEngine;

public class AnimatorContoller : MonoBehaviour
{
    public EnemyAI enemyAI;
    public CommandCaller_list command_caller;

    public void call_command(string command_name)
    {

        command_caller.callByName(command_name);

    }

    public void TransitionState(string command_content)
    {
        string[] passed_contents = command_content.Split(new char[] { '-' });

        string next_state = passed_contents[0];

        bool is_strong;

        // "idle-true" goes strongly to idle and "idle-false" softly, while "idle" or "idle-yes"
        // only logs. Any segments after the second are ignored.
        if (passed_contents.Length > 1 && bool.TryParse(passed_contents[1],out is_strong))
        {

            if (is_strong)
            {
                enemyAI.TransitionState_strong(next_state);

            }
            else
            {
                enemyAI.TransitionState(next_state);

            }
        }

        else
        {
            Debug.Log("transition failed, due to invalid param, command_content needs to be (next_state_name-contents)");

        }
        
    }

}
