/*
 * Shows the hit animation on the chosen side by flipping its helper before playing animation_name.
 */
using UnityEngine;

public class playHitAnim : MonoBehaviour
{
    public Animator animator;
    public flip_helper flip_script;
    public string animation_name;

    public void Play(bool display_on_left)
    {
        flip_script.flip(display_on_left);
        animator.Play(animation_name);
    }
}
