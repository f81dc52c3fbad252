/*
 * Moves a pooled bullet in a straight line and then returns it to its pool. The coroutine places
 * the bullet at start, sets a constant Rigidbody2D velocity toward end, and deactivates it after
 * exist_time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bullet1 : MonoBehaviour
{
    private Rigidbody2D rig;
    // Start is called before the first frame update
    void Start() {
        rig = GetComponent<Rigidbody2D>();
    }

    IEnumerator move_straight_line_cor(Vector3 start, Vector3 end, float speed, float exist_time)
    {
        transform.position = start;
        // rig is fetched again because the pools activate a bullet and call move_straight_line in
        // the same frame, before Start has set rig.
        rig = GetComponent<Rigidbody2D>();
        // If end equals start, the normalized vector is zero, so the bullet stays where it is
        // until it is deactivated.
        Vector3 velocity_helper = ( end - start ) . normalized * speed;
        Vector2 velocity = new Vector2(velocity_helper.x, velocity_helper.y);
        rig.velocity = velocity;
        yield return new WaitForSeconds(exist_time);
        gameObject.SetActive(false);
    }
    public void move_straight_line(Vector3 start, Vector3 end, float speed, float exist_time){
        StartCoroutine(move_straight_line_cor(start, end, speed, exist_time));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
