/*
 * Abstract interaction base; Reset marks the BoxCollider2D as a trigger.
 */
using UnityEngine;

public abstract class interactable : MonoBehaviour
{
    public abstract void interact(GameObject alice_ref);
	
    public void Reset() {
        GetComponent<BoxCollider2D>().isTrigger = true;
    }
}
