/*
 * Base for objects that react to contact: trigger enter and exit from a collider tagged "player"
 * are forwarded to start_interact and end_interact with that collider's GameObject.
 */
using UnityEngine;

public abstract class auto_interactiable : MonoBehaviour
{
    public abstract void start_interact(GameObject alice_ref);
    public abstract void end_interact(GameObject alice_ref);
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("player"))
        {
            Debug.Log(collision.gameObject.name);
            start_interact(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("player"))
        {
            end_interact(collision.gameObject);
        }
    }
}
