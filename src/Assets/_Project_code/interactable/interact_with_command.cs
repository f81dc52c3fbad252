/*
 * On interaction, runs the command on each direct child in hierarchy order.
 */
using UnityEngine;

public class interact_with_command : interactable
{
    public override void interact(GameObject alice_ref) {
        foreach (Transform cmd in transform) {
            cmd.gameObject.GetComponent<command>().execute();
        }
    }
}
