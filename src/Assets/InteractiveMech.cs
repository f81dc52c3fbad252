/*
 * Trigger that counts overlapping objects whose tag is in unlockable_tags. It runs the command on
 * activating_commands when the first such object enters and the command on deactivating_commands
 * when the last one leaves. Subclasses can override the trigger handlers or the two calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveMech : MonoBehaviour
{
    public List<string> unlockable_tags = new List<string>();
    protected int collided; //how many objects with unlockable tags are in this missle's command
    public bool activated;
    protected SpriteRenderer Sp;

    public Transform activating_commands;
    public Transform deactivating_commands;

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (check_in_unlock_tags(collision.gameObject.tag))
        {
            // Example: two tagged boxes enter and collided is 2; one leaves, the count drops to 1
            // and the mechanism stays active.
            collided++;
        }
        //was not activated, is now wakes up
        if (collided > 0 && !activated)
        {
            activationCall(collision);
        }
    }

    protected virtual void activationCall(Collider2D collision)
    {
        activated = true;
        // activating_commands must carry a command component.
        activating_commands.GetComponent<command>().execute();
    }

    protected virtual void deactivationCall(Collider2D collision)
    {
        activated = false;
        deactivating_commands.GetComponent<command>().execute();
    }


    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (check_in_unlock_tags(collision.gameObject.tag))
        {
            collided--;
        }
        //was activated, is now not
        if (collided <= 0 && activated)
        {
            deactivationCall(collision);
        }
    }

    protected bool check_in_unlock_tags(string tag)
    {
        return unlockable_tags.Contains(tag);
    }

}
