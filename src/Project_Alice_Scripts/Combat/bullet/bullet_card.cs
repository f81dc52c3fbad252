/*
 * Pooled enemy projectile. shoot places it, marks it activated and starts a coroutine that
 * reapplies a fixed velocity every frame. The flight ends when destroy_time seconds have passed,
 * when a trigger meets a collider on obstacle_layer, or when another script calls hit_player. Each
 * ending stops the body and hands the object back to the bullet_pool_base on its parent, which
 * deactivates it. get_bullet_info packs the bullet's name, damage and cooldown for whatever it
 * hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bullet_card : MonoBehaviour,enemy_attack
{
    public float damage;
    public float damage_cooldown;

    protected float start_time;
    public float destroy_time;
    protected Rigidbody2D rig;
    public bool activated;
    public LayerMask obstacle_layer;
    public one_time_damage_return get_bullet_info()
    {
        // The fields are assigned without new, which C# permits only for a struct.
        one_time_damage_return info;
        info.bullet_name = gameObject.name;
        info.damage = damage;
        info.cooldown = damage_cooldown;
        return info;
    }
    void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
    }

    public virtual void shoot(Vector3 start_pos,Vector2 dir,float speed)
    {
        transform.position = start_pos;
        activated = true;
        start_time = Time.time;
        StartCoroutine(trajatory(dir, speed));

    }
    public virtual IEnumerator trajatory(Vector2 dir, float speed)
    {

        while (activated)
        {
            rig.velocity = dir.normalized * speed;
            // Lifetime check: with start_time 3 and destroy_time 2, the bullet returns to the pool
            // on the first frame at or after 5.
            if (Time.time >= start_time + destroy_time)
            {
                hit_obstacle();
            }
            yield return null;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "player" || col.gameObject.tag == "enemy_detector")
        {
            // nothing is going to happen
        }
        else if((obstacle_layer.value & (1 << col.transform.gameObject.layer)) > 0)
        {
            hit_obstacle();
        }

    }
    IEnumerator hit_player_coroutine(GameObject player)
    {
        activated = false;
        rig.velocity = Vector2.zero;
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(.1f);
        transform.parent.gameObject.GetComponent<bullet_pool_base>().push(gameObject);
        GetComponent<SpriteRenderer>().enabled = true;
    }
    public void hit_player(GameObject player)
    {
        StartCoroutine(hit_player_coroutine(player));
    }
    protected void hit_obstacle()
    {
        activated = false;
        rig.velocity = Vector2.zero;
        transform.parent.gameObject.GetComponent<bullet_pool_base>().push(gameObject);
    }
}
