/*
 * Pooled enemy arrow that reports its damage through get_bullet_info and flies in a straight line
 * until destroy_time runs out. shoot places it, flips the sprite and starts trajatory, which
 * rewrites the velocity every frame while the arrow is flying. A trigger with a blockable tag pins
 * the arrow to that obstacle until time expires. Expiry or hit_player calls close, which pushes
 * the object back to arrow_pool and deactivates it. OnEnable then restores the flying state and
 * collider for the next reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Arrow : MonoBehaviour, enemy_attack
{
    public float destroy_time;          // flying time
    // play related
    public float damage;
    public float damage_cooldown;
    public one_time_damage_return get_bullet_info(){
        one_time_damage_return return_;
        return_.bullet_name = gameObject.name;
        return_.damage = damage;
        return_.cooldown = damage_cooldown;
        return return_;
    }
    
    /// <summary>
    /// Only these tags stop the arrow; a "player" tag is skipped here and handled through
    /// hit_player instead.
    /// </summary>
    [SerializeField] string[] blockable_tags = {"wall", "ground"};
    public pool arrow_pool;
    // hit controller
    private float start_time;         // not assigned at first. while launcher instantiate it, it will call shoot at det dir.

    public AutoFlipHelper flip_script;
    Rigidbody2D rig;

    // states
    enum states{flying, hit_player, hit_obstacle};
    [SerializeField] states currentState;
    GameObject obstacle;
    Vector3 obstacle_relative_pos;


    void Start(){
        if(arrow_pool == null){
            // Falls back to a pool component on the parent, so pooled arrows are expected to sit
            // under their pool.
            arrow_pool = transform.parent.GetComponent<pool>();
        }
        rig = GetComponent<Rigidbody2D>();
    }
    void Awake(){
        // Also fetched here because shoot can run straight after the pool hands the arrow out,
        // before Start has run, and trajatory needs rig.
        rig = GetComponent<Rigidbody2D>();
    }


    void Update(){
        if(currentState == states.hit_obstacle){
            // Reapplies the offset saved at impact, so the arrow rides along if the obstacle
            // moves.
            transform.position = obstacle.transform.position + obstacle_relative_pos;
        }
    }



    public void shoot(Vector3 start_pos, Vector2 dir, float speed){
        transform.position = start_pos;
        flip_script?.forced_initialization();
        flip_script?.flip( dir.x < 0);
        
        currentState = states.flying;
        start_time = Time.time;

        StartCoroutine(trajatory(dir, speed));
    }

    IEnumerator trajatory(Vector2 dir, float speed){
        // Example: dir (3,4) and speed 2 give (1.2,1.6), so speed does not depend on the length of
        // dir.
        Vector2 fly_speed = dir.normalized * speed;
        while(currentState == states.flying && timeWithinLimit()){
            rig.velocity = fly_speed;
            yield return null;
        }

        // Reached after an obstacle hit; the arrow stays pinned until the same lifetime limit,
        // then falls through to close.
        while(currentState == states.hit_obstacle && timeWithinLimit()){
            rig.velocity = Vector2.zero;
            yield return null;
        }

        close();
    }

    bool timeWithinLimit(){
        // Example: start_time 10 and destroy_time 3 keep the arrow alive while Time.time is at
        // most 13.
        return Time.time <= start_time + destroy_time;
    }

    private void close(){
        arrow_pool.GetComponent<pool>().push(gameObject);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag != "player"){
            if(blockable_tags.Contains(col.gameObject.tag)){
                hit_obstacle(col.gameObject);
            }
        }

    }

    public void hit_player(GameObject player){
        currentState = states.hit_player;
        close();
    }
    private void hit_obstacle(GameObject obstacle){
        currentState = states.hit_obstacle;
        rig.velocity = Vector2.zero;
        // Disabling the collider stops further triggers from the pinned arrow.
        GetComponent<Collider2D>().enabled = false;
        this.obstacle = obstacle;
        // Example: arrow at (5,2) and wall at (4,0) store (1,2), which Update adds back each
        // frame.
        obstacle_relative_pos = transform.position - obstacle.transform.position;
    }

    private void reset(){
        GetComponent<Collider2D>().enabled = true;
        currentState = states.flying;
    }

    void OnEnable(){
        // Runs each time the pool reactivates the arrow, so a previously pinned arrow can fly and
        // collide again.
        reset();
    }
    void OnDisable(){
        // Stops the trajatory loop when close deactivates the object, so it does not call close a
        // second time.
        StopAllCoroutines();
    }
}
