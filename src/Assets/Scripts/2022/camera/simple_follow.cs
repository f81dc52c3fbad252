/*
 * Drives the camera each LateUpdate. It either follows the player itself or hands control to the
 * external controller at the end of a priority-sorted list. Adding or removing a controller calls
 * update_cur_controller, which picks the last list entry or, when the list is empty, goes back to
 * following. Each return to following starts a blend: reset_simulation records the camera's
 * current position and orthographic size, and default_cam_update lerps from them to the follow
 * target by a SmoothDamp-driven fraction, then switches to plain vertical smoothing. The follow
 * target's height comes from a downward linecast from the player to the ground.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class simple_follow : MonoBehaviour
{
    private Vector3 target_position;
    public float damp_t=0.2f;
    private Vector3 override_vel;
    private float vel;
    public Transform player;
    public float max_jump_height;
    public float camera_offset;
    public LayerMask ground;
    public bool follow_character;
    /// <summary>
    /// Kept sorted ascending by priority, and the last entry is the active controller. Equal
    /// priorities keep insertion order, so a later add at the same priority takes over.
    /// </summary>
    private List<System.Tuple<int, camera_control_external>> external_controller_list = new List<System.Tuple<int, camera_control_external>>();
    /// <summary>
    /// Mirrors the list's members, so a duplicate add, or a remove of a controller that is not
    /// registered, returns without touching the list.
    /// </summary>
    private HashSet<camera_control_external> controller_recorder = new HashSet<camera_control_external>();

    public camera_control_external new_camera_move;
    public static simple_follow instance = null;
    /// <summary>
    /// True while blending back from the recorded entry position and size. It is set again by every
    /// reset_simulation.
    /// </summary>
    private bool entering = true;
    private Vector3 entering_cam_position = Vector3.zero;
    private float entering_cam_size;
    /// <summary>
    /// current runs from 0 toward this target of 1 through SmoothDamp, with simulate_vel as its
    /// velocity. reset_simulation zeroes both current and simulate_vel.
    /// </summary>
    private float target = 1;
    private float simulate_vel = 0;
    public float cam_return_damp_t=0.5f;
    float current;
    /// <summary>
    /// The first instance becomes the shared one, and any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		else
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
		}
	}
    void Start(){
        // Stores the layer index, not a mask; the linecasts turn it into a mask with 1 << ground.
        ground = LayerMask.NameToLayer ("ground");
        follow_character = true;
        reset_simulation();
    }

    public void set_to_default(){
        follow_character = true;
    }
    public void add_new_external_controller(int priority, camera_control_external new_update){
        if (controller_recorder.Contains(new_update)) return;
        
        controller_recorder.Add(new_update);

        System.Tuple<int, camera_control_external> new_controller = new System.Tuple<int, camera_control_external>(priority, new_update);
        // Finds the last entry whose priority is less than or equal to the new one and inserts
        // after it. For example, priorities [1,3,3,5] with a new 3 give index 2, so it goes in at
        // 3: [1,3,3,3,5]. A result of -1 means every entry is higher, so the new one goes first.
        int target_index = external_controller_list.FindLastIndex(
            delegate(System.Tuple<int, camera_control_external> x){
                return x.Item1 <= priority;
            });


        if (target_index == -1){
            external_controller_list.Insert(0, new_controller);
        } else{
            external_controller_list.Insert(target_index + 1, new_controller);
        }
        update_cur_controller();
    }

    public void remove_external_controller(camera_control_external new_update){
        if (!controller_recorder.Contains(new_update)) return;
        controller_recorder.Remove(new_update);

        int target_index = external_controller_list.FindIndex(
            delegate(System.Tuple<int, camera_control_external> x){
                return x.Item2 == new_update;
            });
        
        if (target_index != -1)
            external_controller_list.RemoveAt(target_index);

        update_cur_controller();
    }

    /// <summary>
    /// Runs after every list change, so the top controller gets reset_for_enter again even when it
    /// was already active.
    /// </summary>
    public void update_cur_controller(){
        if (external_controller_list.Count == 0){
            follow_character = true;
            // Leaving external control starts a fresh blend from wherever the camera is at that
            // moment.
            reset_simulation();
        }
        else {
            new_camera_move = external_controller_list[external_controller_list.Count - 1].Item2;
            new_camera_move.reset_for_enter();
            follow_character = false;
        }
    }
    public void clear_controller(){
        controller_recorder.Clear();
        external_controller_list.Clear();
        update_cur_controller();

    }
    public bool check_current_external_controller(camera_control_external controller){
        return controller == new_camera_move;
    }

    public void set_follow_character(bool new_follow_character){
        follow_character = new_follow_character;
    }

    void LateUpdate(){
        if (follow_character){
            default_cam_update();
        }

        else{
            // The external controller positions the camera itself and receives this GameObject and
            // the follower so it can use the follower's helpers.
            new_camera_move.new_camera_update(gameObject, this);
        }
    }

    private void default_cam_update(){
        if (entering) // reset to normal camera
        {
            // Each frame blends the position and size from the entry values toward the live follow
            // target, so the blend tracks a moving player.
            float partial_val = get_portion_from_simulation();
            target_position = get_target_pos_follow_character();
            target_position.z = get_cam_default_z();
            transform.position = Vector3.Lerp(entering_cam_position, target_position, partial_val);
            set_camera_size(Mathf.Lerp(entering_cam_size, get_camera_default_size(), partial_val));
            // get_portion_from_simulation returns exactly 1 once current passes 99.9% of target,
            // which ends the blend.
            if (partial_val == 1)
            {
                entering = false;
            }
        }
        else
        {
            target_position = get_target_pos_follow_character();
            // Only y is smoothed, while x and z snap to the target each frame.
            target_position.y = Mathf.SmoothDamp(transform.position.y, target_position.y, ref vel, damp_t);
            transform.position = target_position;
        }
    }
    private float get_portion_from_simulation(){
        // With target 1, current climbs over roughly cam_return_damp_t seconds. At 0.9995 it
        // exceeds 0.999 and 1 is returned; below that, current/target is returned.
        current = Mathf.SmoothDamp(current,target,ref simulate_vel, cam_return_damp_t);

        if (current > 0.999 * target)
        {
            return 1;
        }
        return current / target;
    }
    private void reset_simulation(){
        entering = true;
        entering_cam_position = camera_reference.instance.transform.position;
        entering_cam_size = camera_reference.instance.GetComponent<Camera>().orthographicSize;
        current = 0; 
        simulate_vel = 0;
    }

    public Vector3 get_target_pos_follow_character(){
        float target_y = check_dis_to_ground();
        // The -20 z here is replaced by get_cam_default_z on the next line.
        Vector3 target_pos = player.position + new Vector3(0, target_y, -20);

        target_pos.z = get_cam_default_z();
        
        return target_pos;
    }

    public Vector3 get_y_follow_character_consider_cam(){
        float target_y = check_dis_to_ground_consider_cam();
        Vector3 target_pos = player.position + new Vector3(0, target_y, -20);

        target_pos.z = get_cam_default_z();
        
        return target_pos;    
    }

    /// <summary>
    /// default_cam_update overwrites target_position on every following frame, so this value lasts
    /// only until then.
    /// </summary>
    public void set_target_position(Vector3 new_target_pos){
        target_position = new_target_pos;
        target_position.z = -20;
    }

    public void reset_camera_size(){
        camera_reference.instance.GetComponent<Camera>().orthographicSize = 5;
    }
    public float get_camera_default_size(){
        return 5;
    }

    public float get_cam_default_z(){
        return -20;
    }
    public void set_camera_size(float new_size){
        camera_reference.instance.GetComponent<Camera>().orthographicSize = new_size;
    }

    private float check_dis_to_ground(){
        Vector2 start_pos = new Vector2(player.position.x, player.position.y);
        Vector2 end_pos = new Vector2(player.position.x, player.position.y - max_jump_height);

        RaycastHit2D hit = Physics2D.Linecast(start_pos, end_pos, 1 << ground);
        // Linecast gives distance 0 when nothing is hit, and the camera then keeps the player's
        // height.
        if (hit.distance == 0){
            return 0;
        }
        else{
            // For example, ground 1.5 below with camera_offset 3 gives +1.5, which puts the camera
            // 3 above the ground.
            return -1 * hit.distance + camera_offset;
        }

    }
    private float check_dis_to_ground_consider_cam(){
        Vector2 start_pos = new Vector2(player.position.x, player.position.y);
        Vector2 end_pos = new Vector2(player.position.x, player.position.y - max_jump_height);

        RaycastHit2D hit = Physics2D.Linecast(start_pos, end_pos, 1 << ground);
        if (hit.distance == 0){
            return 0;
        }
        else{
            // Scales camera_offset by the current orthographic size relative to the default 5, so
            // at size 10 the offset doubles.
            return -1 * hit.distance + camera_offset * camera_reference.instance.GetComponent<Camera>().orthographicSize/5;
        }

    }
}
