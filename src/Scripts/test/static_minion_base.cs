/*
 * Runs the life of a placeable minion around the player center. After the pool pops it, put_minion
 * lets the player aim with the mouse until E is released, then flies it from the center to the
 * aimed spot. Retrieval pulls it back to the center and hands it to its parent pool. Three flags
 * gate these steps: a pop allows put, a finished put allows use and retrieval, and a retrieval
 * clears all three. Subclasses fill in the Start_ and End_ hooks and use_minion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

abstract public class static_minion_base : MonoBehaviour
{
    [HideInInspector]
    public bool available_for_put;
    [HideInInspector]
    public bool available_for_retreive;
    [HideInInspector]
    public bool available_for_use;
    [HideInInspector]
    public GameObject alice_center;
    [HideInInspector]
    public GameObject pool;

    /// <summary>
    /// initialize replaces these defaults with the pool's values.
    /// </summary>
    public float put_time = 0.5f;
    public float retrieve_time = 0.5f;
    public float max_magnitude;

    abstract public void use_minion();
    virtual public void put_minion()
    {
        if (available_for_put == false)
        {
            Debug.Log("Sorry, not available for put");
            return;
        }
        available_for_put = false;
        StartCoroutine(putting_this_minion());
    }

    virtual public void Start_of_put_minion()
    {

    }

    virtual public void Start_of_retrieve_minion()
    {

    }

    virtual public void End_of_put_minion()
    {

    }

    virtual public void End_of_retrieve_minion()
    {

    }

    public IEnumerator putting_this_minion()
    {
        // The preview moves the minion only after 0.1 seconds, so a tap shorter than that shows no
        // preview.
        float show_press = Time.time + 0.1f;
        Vector3 place_pos = place_position_to_mouse();
        // The collider is off while aiming and turns back on at launch.
        GetComponent<Collider2D>().enabled = false;
        // Aiming lasts until the first frame in which E is released.
        while (!Input.GetKeyUp(KeyCode.E))
        {
            place_pos = place_position_to_mouse();
            if(Time.time>show_press)
            {
                transform.position = place_pos;
            }
            
            yield return null;
        }
        Start_of_put_minion();
        GetComponent<Collider2D>().enabled = true;
        transform.position = alice_center.transform.position;
        // A steady speed over put_time covers the distance in about that time; e.g. a target 3
        // units away with a put_time of 0.5 gives 6 units per second.
        Vector3 vel_3d = (place_position_to_mouse() - alice_center.transform.position) / put_time;
        Vector2 velocity = new Vector2(vel_3d.x, vel_3d.y);
        float t = 0;
        GetComponent<Rigidbody2D>().drag = 0;
        while (t <= put_time)
        {
            GetComponent<Rigidbody2D>().velocity = velocity;
            t += Time.deltaTime;
            yield return null;
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        // Drag is 0 during the flight so the speed holds, and 5 after landing so any leftover
        // motion dies out.
        GetComponent<Rigidbody2D>().drag = 5;
        available_for_put = false;
        available_for_use = true;
        available_for_retreive = true;
        End_of_put_minion();
    }

    public Vector3 place_position_to_mouse()
    {
        Vector3 mouse_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mouse_position.z = 0;
        Vector3 dir = mouse_position - alice_center.transform.position;
        Vector3 dir_normalized = dir.normalized;
        // The aim is clamped to a circle of max_magnitude around the center; e.g. a max of 4 with
        // the cursor 10 units away gives a point 4 units along that direction.
        if (dir.magnitude > max_magnitude)
        {
            return alice_center.transform.position + dir_normalized * max_magnitude;
        }
        else
        {
            return mouse_position;
        }
    }

    virtual public void retreive_this_minion()
    {
        if (available_for_retreive == false)
        {
            Debug.Log("Sorry, not available for put");
            return;
        }

        available_for_use = false;
        available_for_retreive = false;
        available_for_put = false;
        StartCoroutine(retreiving_this_minion());
    }

    IEnumerator retreiving_this_minion()
    {
        float t = 0f;
        Vector3 minion_start_pos = transform.position;
        Start_of_retrieve_minion();

        while (t <= 1)
        {
            transform.position = Vector3.Lerp(minion_start_pos, alice_center.transform.position, t);
            // Each frame, t advances by that frame's share of retrieve_time, so the pull takes
            // about retrieve_time seconds.
            t += Time.deltaTime / retrieve_time;
            yield return Time.deltaTime;
        }
        
        available_for_use = false;
        available_for_retreive = false;
        available_for_put = false;
        End_of_retrieve_minion();
        // Returning to the pool deactivates this object, which also stops its coroutines, so this
        // must be the last step.
        push_back_to_pool();

    }


    virtual public void initialize(float in_put_time, float in_retreive_time,float in_max_magnitude)
    {
        // Needs alice_reference and a parent pool when called; the pool calls this right after
        // setting itself as the parent.
        alice_center = alice_reference.instance.transform.GetChild(0).gameObject;
        pool = transform.parent.gameObject;
        put_time = in_put_time;
        retrieve_time = in_retreive_time;
        max_magnitude = in_max_magnitude;
    }

    //reset some properties
    virtual public void initialize_when_poped()
    {
        // Every pop starts the minion at the center with only put allowed.
        available_for_use = false;
        available_for_retreive = false;
        available_for_put = true;
        transform.position = alice_center.transform.position;
    }

    public void push_back_to_pool()
    {
        pool.GetComponent<static_minion_pool_base>().push_minion(gameObject);
    }
}
