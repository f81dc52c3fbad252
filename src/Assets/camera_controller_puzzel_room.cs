/*
 * Trigger room that takes the camera off character following while the player is inside. On entry
 * it registers with simple_follow as new_camera_move and as an external controller with its
 * priority. take_camera then turns following off and eases the orthographic size toward the value
 * that fits the box width. new_camera_update eases the camera position toward
 * new_update_target_position, which take_camera sets to this object's position. Leaving removes
 * the controller, and give_camera_back blends the camera back toward the character and the default
 * size over return_cam_time. character_entered lets each coroutine stop as soon as the player
 * crosses the boundary again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camera_controller_puzzel_room : MonoBehaviour, camera_control_external
{
    public int priority;
    public float original_size_camera;
    public bool character_entered;
    public float damp_t = 0.3f;
    public float camera_size_damp_t = 0.5f;
    public float return_cam_time = 0.6f;

    public Vector3 new_update_target_position;
    /// <summary>
    /// Velocity for the position SmoothDamp, kept across frames; reset_for_enter zeroes it.
    /// </summary>
    protected Vector3 cam_vel;

    public virtual void reset_for_enter()
    {
        cam_vel = Vector3.zero;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("player"))
        {
            character_entered = true;
            camera_reference.instance.GetComponent<simple_follow>().new_camera_move = this;
            camera_reference.instance.GetComponent<simple_follow>().add_new_external_controller(priority, this);
            StartCoroutine(take_camera());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("player"))
        {
            character_entered = false;
            camera_reference.instance.GetComponent<simple_follow>().remove_external_controller(this);
        }
    }

    public float compute_cam_size_by_wid(float target_wid)
    {
        return (((float)Screen.height) * target_wid) / (((float)Screen.width) * 2);
    }

    IEnumerator take_camera()
    {
        camera_reference.instance.GetComponent<simple_follow>().set_follow_character(false);
        float target_camera_size = compute_cam_size_by_wid(this.GetComponent<BoxCollider2D>().size.x);
        float new_size = camera_reference.instance.GetComponent<Camera>().orthographicSize;
        float vel = 0f;
        new_update_target_position = transform.position;

        // The loop ends early only when the sizes match exactly, and it also stops when the player
        // leaves. The final size is set only if the player is still inside.
        while (target_camera_size != new_size && character_entered)
        {
            new_size = Mathf.SmoothDamp(new_size, target_camera_size, ref vel, camera_size_damp_t);
            camera_reference.instance.GetComponent<simple_follow>().set_camera_size(new_size);
            yield return null;
        }
        if (character_entered)
        {
            camera_reference.instance.GetComponent<simple_follow>().set_camera_size(target_camera_size);
        }
    }

    public virtual void new_camera_update(GameObject camera, simple_follow camera_scripts)
    {
        Vector3 target_position = Vector3.SmoothDamp(camera.transform.position, new_update_target_position, ref cam_vel, damp_t);
        // The camera's own z is kept, so only x and y move.
        target_position.z = camera.transform.position.z;
        camera.transform.position = target_position;
        camera_scripts.get_y_follow_character_consider_cam();
    }

    IEnumerator give_camera_back()
    {
        float target_camera_size = camera_reference.instance.GetComponent<simple_follow>().get_camera_default_size();
        float new_size = camera_reference.instance.GetComponent<Camera>().orthographicSize;
        Vector3 old_cam_position = camera_reference.instance.transform.position;

        float timer = 0;
        while (timer <= return_cam_time && !character_entered)
        {
            new_update_target_position = camera_reference.instance.GetComponent<simple_follow>().get_target_pos_follow_character();
            // Position is lerped from the captured start toward a target recomputed every frame,
            // so a moving character is followed during the blend. Size starts each step from its
            // last value.
            camera_reference.instance.transform.position = Vector3.Lerp(old_cam_position, new_update_target_position, timer / return_cam_time);
            new_size = Mathf.Lerp(new_size, target_camera_size, timer / return_cam_time);
            camera_reference.instance.GetComponent<simple_follow>().set_camera_size(new_size);
            timer += Time.deltaTime;
            yield return null;
        }
        // Following and the default size are restored only if the player did not re-enter during
        // the blend.
        if (!character_entered)
        {
            camera_reference.instance.GetComponent<simple_follow>().set_follow_character(true);
            camera_reference.instance.GetComponent<simple_follow>().reset_camera_size();
        }
    }
}
