/*
 * A pooled wind projectile. shoot places it, sets its velocity and starts a lifetime check. Update
 * turns the sprite to face its motion, and it goes back to its parent pool on timeout, on entering
 * a trigger with anything not tagged player or enemy_detector, or when hit_player is called.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class bullet_wind_blow : MonoBehaviour, enemy_attack
{
    public float damage;
    public float damage_cooldown;
    private float start_time;
    public float destroy_time;
    private Rigidbody2D rig;
    public bool activated;

    /// <summary>
    /// one_time_damage_return is a struct, so each field is assigned before return. The bullet's
    /// GameObject name serves as its identity for the hit's once-only check.
    /// </summary>
    public one_time_damage_return get_bullet_info()
    {
        one_time_damage_return result;
        result.bullet_name = gameObject.name;
        result.damage = damage;
        result.cooldown = damage_cooldown;
        return result;
    }
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Caching in Awake means rig is set as soon as a pooled instance is first activated, before
    /// shoot uses it.
    /// </summary>
    private void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        set_rotation_by_vel(rig.velocity);
    }

    /// <summary>
    /// Velocity is normalized first, so speed alone sets the magnitude whatever dir's length.
    /// </summary>
    public void shoot(Vector3 start_pos, Vector2 dir, float speed)
    {
        transform.position = start_pos;
        activated = true;
        start_time = Time.time;
        rig.velocity = dir.normalized * speed;

        StartCoroutine(trajatory(dir, speed));
    }
    /// <summary>
    /// Makes the sign of the x scale follow the direction of travel. Zero x speed forces a positive
    /// scale.
    /// </summary>
    private void Flip_by_speed(Vector2 speed)
    {
        if ((speed.x > 0 && transform.localScale.x < 0) || (speed.x < 0 && transform.localScale.x > 0))
        {
            Vector3 new_scale = transform.localScale;
            transform.localScale = new Vector3(-1f * new_scale.x, new_scale.y, new_scale.z);
        }
        if (speed.x == 0)
        {
            Vector3 new_scale = transform.localScale;
            transform.localScale = new Vector3(Mathf.Abs(new_scale.x), new_scale.y, new_scale.z);
        }
    }
    /// <summary>
    /// Works with the scale flip: for velocity (1, 1) the angle from right is 45 and rotation is
    /// 45; for (-1, 1) the angle from left is 45 and rotation is -45, which the negative x scale
    /// mirrors to point up-left. Pure vertical motion gives ±90, and zero velocity gives -90.
    /// </summary>
    private void set_rotation_by_vel(Vector2 speed)
    {
        Flip_by_speed(speed);
        if (speed.x == 0)
        {
            if (speed.y > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            return;
        }
        else if (speed.x > 0)
        {
            float angle = Vector2.Angle(Vector2.right, speed);
            transform.rotation = Quaternion.Euler(0, 0, speed.y > 0 ? angle : -1f * angle);
        }
        else
        {
            float angle = Vector2.Angle(Vector2.left, speed);
            transform.rotation = Quaternion.Euler(0, 0, speed.y > 0 ? -1f * angle : angle);
        }
    }
    /// <summary>
    /// Checked once per frame. Once hit_obstacle clears activated, the loop exits on its next
    /// check.
    /// </summary>
    IEnumerator trajatory(Vector2 dir, float speed)
    {
        while (activated)
        {
            if (Time.time >= start_time + destroy_time)
            {
                hit_obstacle();

            }
            yield return null;
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag != "player" && col.gameObject.tag != "enemy_detector")
        {
            hit_obstacle();
        }

    }
    IEnumerator hit_player_coroutine(GameObject player)
    {
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// Like hit_obstacle, it stops the bullet and returns it to the bullet_pool_base on its parent,
    /// and it also re-enables the sprite renderer.
    /// </summary>
    public void hit_player(GameObject player)
    {
        activated = false;
        rig.velocity = Vector2.zero;
        transform.parent.gameObject.GetComponent<bullet_pool_base>().push(gameObject);
        GetComponent<SpriteRenderer>().enabled = true;
    }
    private void hit_obstacle()
    {
        activated = false;
        rig.velocity = Vector2.zero;
        transform.parent.gameObject.GetComponent<bullet_pool_base>().push(gameObject);
    }


}
