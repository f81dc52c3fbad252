/*
 * Trigger view that counts overlapping colliders tagged "player" and runs its command only when
 * the count goes from 0 to 1; leaving only lowers the count. playerFound answers for states such
 * as SimpleState_intermediate.
 */
using UnityEngine;

public class simpleEnemyView : MonoBehaviour
{
    public Transform command;
    [SerializeField]
    private int player_found;

    private void OnEnable()
    {
        player_found = 0;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "player")
        {
            player_found++;
            if(player_found ==1)
            {
                command.GetComponent<command>().execute();

            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {

            player_found--;

        }
    }

    public bool playerFound()
    {
        return (player_found != 0);
    }

}
