/*
 * Plays the Animator state animation_name on animator when executed.
 */
using UnityEngine;

public class command_play_anim : MonoBehaviour, command
{
    public Animator animator;
    public string animation_name;

    public void execute(){
        animator.Play(animation_name);
    }
}
