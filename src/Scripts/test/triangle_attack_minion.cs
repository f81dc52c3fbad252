/*
 * Runs one minion's strike. It curves from the start point to a spot short of the target along a
 * four-point Route curve, then pauses facing its attack direction. Next it lunges attack_dis
 * forward with its collider on and keeps a set velocity through the pause after the lunge. Finally
 * it lerps back to the player and deactivates. The other public methods use the stored direction
 * for animation events and direct moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class triangle_attack_minion : MonoBehaviour
{
    public float velocity;
    public Animator animator;
    public Rigidbody2D rig;
    public Collider2D col;
    public float move_time;
    public float still_time_before_attack;
    public float attack_time;
    public float still_time_after_attack;
    public float move_back_time;
    private float _timer;
    public Route route_helper;
    public float route_por;
    public float attack_dis;
    public float vel_after_attack;
    /// <summary>
    /// Control points of the approach curve, set by set_points_for_route before each approach.
    /// </summary>
    Vector3 _pos1;
    Vector3 _pos2;
    Vector3 _pos3;
    Vector3 _pos4;
    Vector3 _attack_dir = Vector3.up;
    void Start()
    {
        // The Route helper must be this object's second child.
        route_helper = transform.GetChild(1).GetComponent<Route>();
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
    }

    public virtual void attack(Vector3 start_pos, Vector3 end_pos, Vector3 attack_dir)
    {
        StartCoroutine(attack_move(start_pos, end_pos, attack_dir));
    }

    IEnumerator attack_move(Vector3 start_pos, Vector3 end_pos, Vector3 attack_dir)
    {
        attack_dir.z = 0;
        _attack_dir = attack_dir;
        animator.Play("triangle_attack");
        transform.position = start_pos;
        // Resets the rotation so the approach starts upright; it is set again once the approach
        // ends.
        transform.rotation = Quaternion.identity;
        set_points_for_route(start_pos, end_pos, attack_dir);
        // The collider stays off until the lunge, so it makes no contacts during the approach or
        // the return.
        col.enabled = false;


        _timer = 0;
        while (_timer <= move_time)
        {
            transform.position
                = Route.direct_get(_pos1, _pos2, _pos3, _pos4, _timer / move_time);
            _timer += Time.deltaTime;
            yield return null;
        }


        // E.g. an attack_dis of 2 with the direction up puts the lunge end 2 units above end_pos.
        Vector3 attack_end_pos = end_pos + attack_dis * attack_dir.normalized;
        Flip_by_dir(_attack_dir);
        rotate_by_vel();

        yield return new WaitForSeconds(still_time_before_attack);

        _timer = 0;
        col.enabled = true;
        while (_timer <= attack_time)
        {
            transform.position
                = Vector3.Lerp(end_pos, attack_end_pos, _timer / attack_time);
            _timer += Time.deltaTime;
            yield return null;
        }

        col.enabled = false;
        // Snaps to the exact lunge end, since the last Lerp fraction can stop short of 1.
        transform.position = end_pos + attack_dis * attack_dir.normalized;
        _timer = 0;
        while (_timer <= still_time_after_attack)
        {
            // The velocity is set again every frame of the pause, so drag or contacts cannot slow
            // it.
            rig.velocity = attack_dir.normalized * vel_after_attack;
            _timer += Time.deltaTime;
            yield return null;
        }



        transform.rotation = Quaternion.identity;
        Vector3 pos_back = transform.position;

        _timer = 0;
        while (_timer <= move_back_time)
        {
            transform.position
                = Vector3.Lerp(pos_back, world_reference.get_player_pos(), _timer / move_back_time);
            _timer += Time.deltaTime;
            yield return null;
        }

        gameObject.SetActive(false);
    }

    public void set_points_for_route(Vector3 start_pos,Vector3 end_pos, Vector3 attack_dir)
    {
        _pos1 = start_pos;
        // The inner points sit route_por behind both ends, against the attack direction, and that
        // bends the curve; e.g. a route_por of 1 with the direction up puts them 1 unit below the
        // start and the end.
        _pos2 = start_pos - attack_dir.normalized * route_por;
        _pos3 = end_pos - attack_dir.normalized * route_por;
        _pos4 = end_pos;
    }

    /// <summary>
    /// Turns the minion to face the stored direction, flipping it as well, the same way the strike
    /// does before its lunge.
    /// </summary>
    public void animtion_event_rotation_by_attack_dir()
    {
        Flip_by_dir(_attack_dir);
        transform.rotation = world_reference.get_rotation_by_vel(_attack_dir, true);
    }

    public void attack_at_dir(Vector3 dir, Vector3 position)
    {
        transform.position = position;
        _attack_dir = dir;
        Flip_by_dir(dir);
        animator.Play("triangle_attack");
    }

    void Flip_by_dir(Vector3 dir)
    {
        if (dir.x>=0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-1 * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }

    public void rotate_by_vel()
    {
        transform.rotation = world_reference.get_rotation_by_vel(_attack_dir, true);
    }

    public void move_at_dir()
    {
        rig.velocity = velocity * _attack_dir.normalized;
    }

    public void push_self()
    {
        gameObject.SetActive(false);
    }
}
