/*
 * Puzzle-room variant in which the camera eases toward the room's position while its height
 * follows the character's height from simple_follow. Each of the two uses its own velocity.
 */
using UnityEngine;

public class camera_controller_puzzel_room2_following_y : camera_controller_puzzel_room
{
    /// <summary>
    /// Velocity for the separate height SmoothDamp; reset_for_enter clears it together with the
    /// base velocity.
    /// </summary>
    float y_vel;

    public override void reset_for_enter()
    {
        base.reset_for_enter();
        y_vel = 0;
    }

    public override void new_camera_update(GameObject camera, simple_follow camera_scripts)
    {
        Vector3 target_position = Vector3.SmoothDamp(camera.transform.position, new_update_target_position, ref cam_vel, damp_t);
        float target_y = Mathf.SmoothDamp(camera.transform.position.y, camera_scripts.get_y_follow_character_consider_cam().y, ref y_vel, damp_t);
        target_position.y = target_y;
        target_position.z = camera.transform.position.z;
        
        camera.transform.position = target_position;
    }
}
