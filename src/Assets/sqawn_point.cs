/*
 * Records itself as the linked pit's respawn point when a player-tagged collider enters.
 */
using UnityEngine;

public class sqawn_point : MonoBehaviour
{
    public GameObject pit;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            pit.GetComponent<pit>().set_last_respawn_point(transform);
        }
    }
}
