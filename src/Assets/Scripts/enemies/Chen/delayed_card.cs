/*
 * shoot places the card, stamps start_time, initializes RotateBySpeed once per instance, orients
 * the card, then starts the trajectory coroutine. Each frame the coroutine sets velocity and
 * colour for the current phase, and calls hit_obstacle once destroy_time has passed.
 */
using System.Collections;
using UnityEngine;

/* delayed_card is an alternation for bullet_card. 
 * In trajatory method, it first move slow with delayed_speed for delayed_time. 
 * After delayed_time, it move with boost_speed for remaining time.
 * no acceleration exists in both phase.
 */
public class delayed_card : bullet_card
{
    public float delayed_time;
    public float delayed_speed;
    public Color delayed_color;
    public float boost_speed;
    public Color boost_color;
    SpriteRenderer sp;
    public bool RotateBySpeed_initialized;
    public override void shoot(Vector3 start_pos, Vector2 dir, float speed)
    {
        transform.position = start_pos;
        activated = true;
        start_time = Time.time;
        if (!RotateBySpeed_initialized)
        {
            GetComponent<RotateBySpeed>().manualInitialize();
            RotateBySpeed_initialized = true;
        }
        GetComponent<RotateBySpeed>().rotateBySpeed(dir);
        StartCoroutine(trajatory(dir, speed));
    }


    /// <summary>
    /// The speed argument is unused, and the direction is normalized, so its length does not
    /// matter.
    /// </summary>
    public override IEnumerator trajatory(Vector2 dir, float speed)
    {
        while (activated)
        {
            if (Time.time <= start_time + delayed_time)
            {
                sp.color = delayed_color;
                rig.velocity = dir.normalized * delayed_speed;
                yield return null;
            }
            else if (Time.time <= start_time + destroy_time)
            {
                sp.color = boost_color;
                rig.velocity = dir.normalized * boost_speed;
                yield return null;
            }
            else
            {
                // Past destroy_time, hit_obstacle is called every frame for as long as activated
                // stays true.
                if (Time.time >= start_time + destroy_time)
                {
                    hit_obstacle();
                }
                yield return null;
            }
        }
    }




    /// <summary>
    /// Caches rig and sp, which the trajectory coroutine uses every frame.
    /// </summary>
    void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        sp = GetComponent<SpriteRenderer>();
    }


}
