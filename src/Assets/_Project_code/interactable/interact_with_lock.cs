/*
 * Runs unlocked_interact only while the lock counter is zero. add_lock and remove_lock must be
 * called in pairs, and any nonzero count, negative included, blocks the interaction.
 */
using UnityEngine;

public abstract class interact_with_lock : interactable
{
    [SerializeField]
    int locks;
    public void add_lock() {
        locks ++;
    }
    public void remove_lock() {
        locks --;
    }
    public override void interact(GameObject alice_ref) {
        if (locks == 0) {
            unlocked_interact(alice_ref);
        }
        else {
            Debug.Log("the interact is locked");
        }
    }
    public abstract void unlocked_interact(GameObject alice_ref);
}
