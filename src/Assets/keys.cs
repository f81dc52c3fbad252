/*
 * Key that is active while at least one object with a tag from unlockable_tags overlaps it. It
 * swaps its sprite and asks the parent's locks component to re-evaluate on every trigger enter and
 * exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class keys : MonoBehaviour
{
    public List<string> unlockable_tags = new List<string>();
    /// <summary>
    /// Counts tagged overlaps, so with two such objects on the key it stays active until both have
    /// left.
    /// </summary>
    protected int collided; //how many objects with unlockable tags are in this missle's command
    public bool activated;
    protected SpriteRenderer Sp;

    
    public Sprite activated_image;
    public Sprite unactivated_image;


    private void Start()
    {
        activated = false;
        Sp = GetComponent<SpriteRenderer>();
        Sp.sprite = unactivated_image;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (check_in_unlock_tags(collision.gameObject.tag))
        {
            collided++;
        }
        if (collided > 0)
        {
            activated = true;
            Sp.sprite = activated_image;

        }
        // Runs even for untagged colliders; locks.check starts a coroutine only when the lock
        // state must change.
        transform.parent.gameObject.GetComponent<locks>().check();
    }
    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (check_in_unlock_tags(collision.gameObject.tag))
        {
            collided--;
        }
        if (collided <= 0)
        {
            activated = false;
            Sp.sprite = unactivated_image;
        }
        transform.parent.gameObject.GetComponent<locks>().check();
    }

    protected bool check_in_unlock_tags(string tag)
    {
        return unlockable_tags.Contains(tag);
    }
}
