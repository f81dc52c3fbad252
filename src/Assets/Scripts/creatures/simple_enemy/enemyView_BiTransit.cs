/*
 * Trigger view that counts overlapping colliders tagged "player". It runs entering_command when
 * the count goes from 0 to 1 and exiting_command when the count returns to 0, so a player with
 * several colliders fires each command once per visit. OnEnable resets the count.
 */
using UnityEngine;

public class enemyView_BiTransit : MonoBehaviour
{
    public Transform entering_command;
    public Transform exiting_command;
    [SerializeField]
    private int player_found;


    private void OnEnable()
    {
        player_found = 0;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            player_found++;
            if (player_found == 1)
            {
                entering_command.GetComponent<command>().execute();

            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {

            player_found--;
            if (player_found == 0)
            {
                exiting_command.GetComponent<command>().execute();

            }
        }
    }

    public bool playerFound()
    {
        return (player_found != 0);
    }
}
