/*
 * Sight trigger: a collider tagged "player" entering it calls the manager's found_enemy, and one
 * leaving it calls lost_enemy, both of which subclasses override.
 */
using UnityEngine;

public class enemy_eye : MonoBehaviour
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
            manager.found_enemy(col);
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            manager.lost_enemy();
        }
    }
}
