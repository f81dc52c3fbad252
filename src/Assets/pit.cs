/*
 * Pit trigger that acts when a player-tagged collider falls in and its parent has an alice.FSM
 * that is not in the death state. It shows the black screen effect, applies the pit's collider as
 * a hit and moves the parent to the last respawn point at z 0. sqawn_point sets that point, so the
 * player must have entered one first.
 */
using UnityEngine;

//fall_into_pit
public class pit : MonoBehaviour
{
    Transform last_respawn_point;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "player")
        {
            var script = col.transform.parent.gameObject.GetComponent<alice.FSM>();
            if (script != null && script.currentState_name != alice.StateType.death)
            {
                world_reference.instance.GetComponent<world_reference>().displayEffect("black_screen");
                col.transform.parent.GetComponent<alice.FSM>().hit_by_collider_force(this.GetComponent<Collider2D>());
                col.transform.parent.transform.position = new Vector3(last_respawn_point.position.x, last_respawn_point.position.y, 0);
            }
        }
    }

    public void set_last_respawn_point(Transform sqawn_point)
    {
        last_respawn_point = sqawn_point;
    }
}
