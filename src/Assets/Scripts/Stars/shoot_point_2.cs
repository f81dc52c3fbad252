/*
 * Draws a laser from the shooter to the first background collider along an aim, or out to full
 * range when nothing is hit, and sizes an edge collider to match. Fire starts at the center object
 * and gives the line world positions. new_Fire starts at the parent, takes a target point instead
 * of a direction, and writes line points in local units divided by scales_offset. Both end with
 * the same collider step, and Stop_fire hides the laser object again.
 */
using System.Collections.Generic;
using UnityEngine;

public class shoot_point_2 : MonoBehaviour
{
    public float interval;

    public GameObject center;


    public Vector2 mousePos;
    public Vector2 direction;

    public LayerMask background;
    public LayerMask enemy;
    private float timer;


    public GameObject laser_gameobject;
    private LineRenderer laser;
    private EdgeCollider2D laser_col;

    public Animator animator;
    private bool isShooting;

    public float laser_range;
    public float scales_offset;

    public void Start()
    {
        // Replaces any mask set in the inspector with a mask holding one layer's bit, e.g. layer 8
        // gives the value 256.
        enemy = 1 << LayerMask.NameToLayer("enemy");
        laser = laser_gameobject.GetComponent<LineRenderer>();
        laser_col = laser_gameobject.GetComponent<EdgeCollider2D>();
    }

    public void Fire(Vector2 direction)
    {
        transform.position = center.transform.position;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, laser_range, background);
        Vector3 pos = new Vector3(0, 0, 0);
        Vector2 pos1 = new Vector2(transform.position.x, transform.position.y);

        // When the ray hits nothing, hit.point is the zero vector, so the null check on
        // hit.transform is what rules out a false end point.
        Vector2 temp = pos1 - hit.point;
        if (hit.transform != null && temp.magnitude <= laser_range)
        {
            laser.SetPosition(0, transform.position);
            laser.SetPosition(1, hit.point);
            pos = hit.point;
        }
        else
        {
            Vector3 dir = new Vector3(direction.x, direction.y, 0);
            laser.SetPosition(0, transform.position);
            // The end lies laser_range times the given vector away, so only a unit direction
            // reaches exactly laser_range.
            laser.SetPosition(1, transform.position + dir * laser_range);
            pos = transform.position + dir * laser_range;
        }

        laser_gameobject.SetActive(true);
        List<Vector2> temp_col = new List<Vector2>();

        // A negative parent x scale mirrors local space, so the x offset is negated to keep the
        // edge on the drawn beam; e.g. end (4,3) from shooter (1,1) with scales_offset 2 gives
        // (1.5,1), or (-1.5,1) when mirrored.
        if (transform.parent.transform.localScale.x < 0)
        {
            temp_col.Add(new Vector2(transform.position.x - pos.x, pos.y - transform.position.y) / scales_offset);
        }
        else
        {
            temp_col.Add(new Vector2(pos.x - transform.position.x, pos.y - transform.position.y) / scales_offset);
        }
        // The edge runs from the beam end back to the local origin, where the shooter sits.
        temp_col.Add(new Vector2(0, 0));
        laser_col.SetPoints(temp_col);


    }


    public float damp_t = 0.3f;
    private Vector2 vel = Vector2.zero;

    public void new_Fire(Vector2 direction) 
    {
        //set all local position, not global
        transform.position = transform.parent.transform.position;
        Vector2 transform_pos = new Vector2(transform.position.x, transform.position.y);

        // Here direction is a world target point; subtracting the shooter position turns it into
        // the aim vector.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction - transform_pos, laser_range, background);
        
        Vector3 pos = new Vector3(0, 0, 0);
        Vector2 pos1 = new Vector2(transform.position.x, transform.position.y);

        Vector2 temp = pos1 - hit.point;
        if (hit.transform != null && temp.magnitude <= laser_range)
        {
            laser.SetPosition(0, Vector3.zero);
            // Line points are local offsets scaled down by scales_offset, with the start at the
            // local origin.
            laser.SetPosition(1, (hit.point - transform_pos) / scales_offset);
            pos = hit.point;
        }
        else
        {
            Vector3 dir = (direction - transform_pos).normalized;
            laser.SetPosition(0, Vector3.zero);
            laser.SetPosition(1, Vector3.zero + dir * laser_range / scales_offset);
            pos = transform.position + dir * laser_range;
        }

        laser_gameobject.SetActive(true);
        List<Vector2> temp_col = new List<Vector2>();

        if (transform.parent.transform.localScale.x < 0)
        {
            temp_col.Add(new Vector2(transform.position.x - pos.x, pos.y - transform.position.y) / scales_offset);
        }
        else
        {
            temp_col.Add(new Vector2(pos.x - transform.position.x, pos.y - transform.position.y) / scales_offset);
        }
        temp_col.Add(new Vector2(0, 0));
        laser_col.SetPoints(temp_col);


    }

    public void Stop_fire() 
    {
        laser_gameobject.SetActive(false);
    }
}
