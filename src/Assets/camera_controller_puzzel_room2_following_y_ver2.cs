/*
 * Variant of camera_controller_puzzel_room_ver2 whose target height follows the character through
 * simple_follow, while x comes from this room. reset_for_enter sets the target and starting
 * values. Each update refreshes the target y and resumes easing whenever it differs from the
 * camera's current y.
 */
using UnityEngine;

public class camera_controller_puzzel_room2_following_y_ver2 : camera_controller_puzzel_room_ver2
{
    public override void reset_for_enter()
    {
        entering = true;
        pos_vel = Vector3.zero;
        size_vel = 0;

        target_camera_pos = transform.position;
        target_camera_pos.y = camera_reference.instance.GetComponent<simple_follow>().get_y_follow_character_consider_cam().y;
        target_camera_size = compute_cam_size_by_wid(GetComponent<BoxCollider2D>().size.x);

        cur_camera_pos = camera_reference.instance.transform.position;
        cur_camera_size = camera_reference.instance.GetComponent<Camera>().orthographicSize;
    }

    public override void new_camera_update(GameObject camera, simple_follow camera_scripts)
    {
        target_camera_pos.y = camera_scripts.get_y_follow_character_consider_cam().y;
        entering |= target_camera_pos.y != cur_camera_pos.y;     // the height to follow moved after settling: ease after it again

        if (entering)
        {
            cur_camera_size = Mathf.SmoothDamp(cur_camera_size, target_camera_size, ref size_vel, size_damp_t);
            camera_scripts.set_camera_size(cur_camera_size);

            cur_camera_pos = Vector3.SmoothDamp(cur_camera_pos, target_camera_pos, ref pos_vel, pos_damp_t);
            // The eased z is replaced with the camera's z each frame, so only x, y and size move.
            cur_camera_pos.z = camera.transform.position.z;
            camera.transform.position = cur_camera_pos;

            // Settling requires the size and all three position components to match exactly.
            if (cur_camera_size == target_camera_size)
            {
                if (target_camera_pos == cur_camera_pos)
                {
                    entering = false;
                }
            }
        }
    }
}
