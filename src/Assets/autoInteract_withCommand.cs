/*
 * When the player enters, runs the command on each direct child in hierarchy order; leaving does
 * nothing.
 */
using UnityEngine;

public class autoInteract_withCommand : auto_interactiable
{
    public override void start_interact(GameObject alice_ref)
    {
        Debug.Log("interact start");
        foreach (Transform i in transform)
        {
            i.gameObject.GetComponent<command>().execute();
        }
    }

    public override void end_interact(GameObject alice_ref)
    {

    }
}
