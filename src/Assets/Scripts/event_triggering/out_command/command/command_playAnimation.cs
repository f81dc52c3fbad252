/*
 * Plays the Animator state named animator_name on in_animator when executed.
 */
using UnityEngine;

public class command_playAnimation : MonoBehaviour, command
{
    public Animator in_animator;
    public string animator_name;

    public void execute()
    {
        in_animator.Play(animator_name);
    }
}
