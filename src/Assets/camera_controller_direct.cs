/*
 * External camera controller that frames this object's BoxCollider2D. The camera eases in position
 * and orthographic size toward the box, then locks onto it. reset_for_enter records the camera's
 * current position and size as the starting values and must run before new_camera_update.
 * new_camera_update receives the camera and its simple_follow script and recomputes the target on
 * each call, so a moving box is tracked.
 */
using UnityEngine;

public class camera_controller_direct : MonoBehaviour, camera_control_external
{
    public int priority;
    public float pos_damp_t = 0.3f;
    public float size_damp_t = 0.5f;
    [SerializeField]
    protected bool entering;
    /// <summary>
    /// SmoothDamp velocities are kept between calls so the easing stays continuous; reset_for_enter
    /// zeroes them.
    /// </summary>
    protected Vector3 pos_vel;
    protected float size_vel;

    protected Vector3 cur_camera_pos;
    protected float cur_camera_size;
    protected Vector3 target_camera_pos;
    protected float target_camera_size;

    public void reset_for_enter()
    {
        entering = true;
        pos_vel = Vector3.zero;
        size_vel = 0;

        target_camera_pos = transform.position;
        target_camera_pos.z = simple_follow.instance.get_cam_default_z();
        target_camera_size = compute_cam_size_by_wid(GetComponent<BoxCollider2D>().size.x);

        cur_camera_pos = camera_reference.instance.transform.position;
        cur_camera_size = camera_reference.instance.GetComponent<Camera>().orthographicSize;
    }

    public void new_camera_update(GameObject camera, simple_follow camera_scripts)
    {
        target_camera_pos = transform.position;
        target_camera_size = compute_cam_size_by_wid(GetComponent<BoxCollider2D>().size.x);
        target_camera_pos.z = simple_follow.instance.get_cam_default_z();

        if (entering)
        {
            cur_camera_size = Mathf.SmoothDamp(cur_camera_size, target_camera_size, ref size_vel, size_damp_t);
            camera_scripts.set_camera_size(cur_camera_size);

            cur_camera_pos = Vector3.SmoothDamp(cur_camera_pos, target_camera_pos, ref pos_vel, pos_damp_t);
            cur_camera_pos.z = simple_follow.instance.get_cam_default_z();
            camera.transform.position = cur_camera_pos;

            // Easing ends once size and position are both within 0.1 of the target; after that the
            // camera is set straight to the target.
            if (Mathf.Abs(cur_camera_size - target_camera_size) < 0.1f)
            {
                if ((target_camera_pos - cur_camera_pos).magnitude < 0.1f)
                {
                    entering = false;
                }
            }
        }
        else
        {
            camera_scripts.set_camera_size(target_camera_size);
            camera.transform.position = target_camera_pos;
        }
    }

    protected float compute_cam_size_by_wid(float target_wid)
    {
        // Orthographic size is half the visible height, so a visible width w needs size
        // w·height/(2·width); on a 1920×1080 screen a box 16 wide gives 4.5.
        return (((float)Screen.height) * target_wid) / (((float)Screen.width) * 2);
    }
}
