/*
 * Trigger-based sight for a laser minion. Enemy-tagged objects are listed in the order they enter,
 * and get_next_target returns the earliest one still inside, or null. When the current target
 * leaves, the eye clears it on the parent laser_minion and stops the beam. The eye also shows,
 * hides and aims its own sprite during placement.
 */
using System.Collections.Generic;
using UnityEngine;

public class laser_minion_eye : MonoBehaviour
{
    [SerializeField] public List<GameObject> enemy_in_sight;

    private SpriteRenderer sr;
    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }
    public GameObject get_next_target()
    {
        if (enemy_in_sight.Count > 0)
        {
            return enemy_in_sight[0];
        }
        return null;
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "enemy")
        {
            enemy_in_sight.Add(col.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "enemy")
        {
            laser_minion parent_script = transform.parent.GetComponent<laser_minion>();
            // List.Remove drops only the first matching entry, so an object added twice stays
            // listed once.
            enemy_in_sight.Remove(col.gameObject);
            if (parent_script.selected_enemy == col.gameObject)
            {
                parent_script.selected_enemy = null;
                parent_script.shooting = 0;
                transform.parent.gameObject.GetComponent<laser_minion>().stop_attack(); // stop attacking 
            }
        }
    }

    public void point_at_mouse()
    {
        Vector3 to_mouse = Input.mousePosition;
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position); // this is center of projection
        to_mouse.x -= pos.x;
        to_mouse.y -= pos.y;
        float angle;
        
        // A zero horizontal offset is handled by hand: an upward offset gives 90 degrees, and a
        // downward or zero offset gives -90.
        if (to_mouse.x == 0){
            if (to_mouse.y > 0){ angle = 90; }
            else{ angle = -90; }
        }
        else { angle = Mathf.Atan2(to_mouse.y, to_mouse.x) * Mathf.Rad2Deg; }
        
        transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
    }
    public void show_view()
    {
        sr.enabled = true;
    }

    public void hide_view()
    {
        sr.enabled = false;
    }
}
