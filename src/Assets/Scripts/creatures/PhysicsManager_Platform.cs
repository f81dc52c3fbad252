/*
 * Moves a ground-walking enemy by position rather than by velocity: MoveAt only latches a
 * direction and a speed, and each FixedUpdate computes a target x and y and applies them with
 * MovePosition. Downward raycasts from a front and a back check point keep the body floating_dis
 * above the nearest ground. Horizontal motion halts when the front point finds no ground that
 * close.
 */
using UnityEngine;



public class PhysicsManager_Platform : simplePhysicsManager
{

    public float floating_dis;
    public Transform ground_check_point_front;
    public Transform ground_check_point_back;

    public LayerMask ground_LayerMask;

    public Vector3 latched_dir;
    public float latched_speed;

    public float getDisToGround(Transform ground_check_point)
    {

        RaycastHit2D hit = Physics2D.Raycast(ground_check_point.position, Vector3.down, Mathf.Infinity, ground_LayerMask);
        float to_ground_dis = hit ? Mathf.Abs(hit.point.y - this.transform.position.y) : Mathf.Infinity;     // no ground below: it falls

        return to_ground_dis;
    }


    public float getTargetY()
    {
        float front_dis = getDisToGround(ground_check_point_front);
        float back_dis = getDisToGround(ground_check_point_back);

        float min = Mathf.Min(front_dis, back_dis);


        // Example: floating_dis 1 and ground 3 below give will_drop_dis 2. With gravity -9.81,
        // gravityScale 1 and a 0.02 s step, the one-step drop is about 0.196, so Max keeps y -
        // 0.196 and the body never sinks past hover height.
        if (min > floating_dis)
        {
            float will_drop_dis = min - floating_dis;
            Vector3 will_drop_dis_in_one_frame = Physics2D.gravity * rig.gravityScale * Time.fixedDeltaTime;
            return Mathf.Max(this.transform.position.y + will_drop_dis_in_one_frame.y, this.transform.position.y - will_drop_dis);
        }
        else if (min < floating_dis)
        {
            // When the body is too close, for example 0.6 with floating_dis 1, it is lifted 0.4 in
            // one step.
            float distance_to_push = floating_dis - min;

            return this.transform.position.y + distance_to_push;


        }


        return this.transform.position.y;
    }

    public float getTargetX()
    {

        float min = getDisToGround(ground_check_point_front);
        if (min > floating_dis)
        {
            return this.transform.position.x;
        }

        // Only the x part of the normalized direction is used: dir (3, 4) moves at 0.6 of
        // latched_speed.
        return this.transform.position.x + (latched_dir.normalized.x) * latched_speed * Time.fixedDeltaTime;

        

    }

    public bool frontPlatformEdgeDetect()
    {
        return false;
    }

    public override void MoveAt(Vector3 dir, float speed)
    {
        this.latched_dir = dir;
        this.latched_speed = speed;
    }

    private void FixedUpdate()
    {

        float new_pos_x = getTargetX();
        float new_pos_y = getTargetY();

        rig.MovePosition(new Vector2(new_pos_x, new_pos_y));

    }


}
