/*
 * Switch touched by the player that unlocks the door's locks component through manually_unlock and
 * shows unlock_sprite; leaving does nothing.
 */
using UnityEngine;

public class door_holder : auto_interactiable
{
    public GameObject door;
    public Sprite unlock_sprite;
    public Sprite locked_sprite;

    private void Start()
    {
        // Starts with locked_sprite.
        GetComponent<SpriteRenderer>().sprite = locked_sprite;
    }

    public override void start_interact(GameObject alice_ref)
    {
        door.GetComponent<locks>().manually_unlock();
        GetComponent<SpriteRenderer>().sprite = unlock_sprite;
    }

    public override void end_interact(GameObject alice_ref)
    {
        
    }
}
