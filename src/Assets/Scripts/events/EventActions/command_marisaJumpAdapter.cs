/*
 * Runs as a command that drives the shared Marisa jump script. jump_out calls jumpOut with
 * jump_out_dir and lets it pick the final facing when auto_flip is set, or forces flip_to_left
 * otherwise; jump_in calls jumpBack.
 */
using UnityEngine;


public class command_marisaJumpAdapter : MonoBehaviour, command
{
    public enum state
    {
        jump_out = 0, 
        jump_in = 1
    }

    public state jump_state;
    public int jump_out_dir;
    public bool auto_flip;
    public bool flip_to_left;

    public void execute()
    {
        if(jump_state == state.jump_out)
        {
            if (auto_flip)
            {
                marisa_conversation_starter.instance.marisa_jump_script.jumpOut(jump_out_dir);
            }
            else
            {
                marisa_conversation_starter.instance.marisa_jump_script.jumpOut(jump_out_dir, flip_to_left);

            }
        }
        else
        {
            Debug.Log("jumping back");
            marisa_conversation_starter.instance.marisa_jump_script.jumpBack();
        }
    }
}
