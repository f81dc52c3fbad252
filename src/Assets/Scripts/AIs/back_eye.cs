/*
 * Trigger behind the enemy: a collider tagged "player" entering it sends the manager to "turning",
 * unless the manager is already turning, and TransitionState's priority rule still applies.
 */
using UnityEngine;

public class back_eye : MonoBehaviour
{
    public enemy_AI manager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag== "player")
        {
            if(manager.current_state_name != "turning")
            {
                manager.TransitionState("turning");
            }
        }
    }


}
