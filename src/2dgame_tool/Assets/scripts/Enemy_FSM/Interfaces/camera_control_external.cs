/*
 * Contract for camera control that receives a new camera and resets on enter.
 */
using UnityEngine;

public interface camera_control_external
{
    void new_camera_update(GameObject camera, simple_follow camera_scripts);
    void reset_for_enter();
}
