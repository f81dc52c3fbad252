/*
 * Parallax background that follows the camera by parallelEffect of its movement and drifts at
 * self_move_speed. When the camera passes one sprite width beyond the tile origin, it moves
 * start_pos by that width in the same direction so the image wraps.
 */
using UnityEngine;


public class rolling_background : MonoBehaviour
{
    float length, start_pos;
    public GameObject cam;
    public float parallelEffect;
    public float self_move_speed;
    float self_moved_dis;
    // Start is called before the first frame update
    void Start()
    {
        start_pos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
        reload();
    }

    // Update is called once per frame
    void Update()
    {
        // Drift is measured from game start via Time.time, not from when this object was enabled.
        self_moved_dis = Time.time * self_move_speed;
        // Camera position relative to the background; example: parallelEffect 0.5, camera at 10,
        // no drift gives temp 5 and dist 5, so with length 4 and start_pos 0 the origin shifts to
        // 4.
        float temp = cam.transform.position.x * (1 - parallelEffect) - self_moved_dis;
        float dist = cam.transform.position.x * parallelEffect;
        transform.position = new Vector3(start_pos + dist + self_moved_dis, transform.position.y, transform.position.z);
        if(temp > start_pos + length) {
            start_pos += length;
            // move rolling towards right
        }
        else {
            if (temp < start_pos - length) {
                start_pos -= length;
                // move rolling towards left
            }
        }
    }

    void reload() {
        transform.position = new Vector3(cam.transform.position.x, transform.position.y, transform.position.z);
    }
}
