/*
 * Trigger-based weak spot. While colliders stay inside it, checks run at most once per
 * check_interval, though all colliders in the same frame as a check are examined. A collider
 * counts when it is in hittable_layer and has an active, enabled attack_with_dir component. Its
 * direction must lie within max_angle_from_center of the line from this spot to angle_center, and
 * the player must be farther than player_safe_dis from center. Each counting collider calls the
 * owner's weak_spot_break.
 */
using UnityEngine;

public class weak_spot_lv0_ver2 : MonoBehaviour
{
    public enemy_AI weak_spot_owner;
    public bullet_recorder bullet_counter;
    public float record_time;

    public Transform angle_center;
    public float max_angle_from_center;

    public int hit_times_required;
    [SerializeField, Tooltip("hit events to break weak spot occurs in less time than the interval, would only count 1 attack")]
    public float check_interval= 0.07f;
    public LayerMask hittable_layer;
    float current_check_time = 0;
    float last_check_time = 0;
    float last_enter_checked_time = 0;
    public float player_safe_dis;
    public Transform center;
    void Start()
    {
        bullet_counter = new bullet_recorder(record_time);
    }

    public void set_angle(Vector3 new_position, float new_max_angle_from_center) {
        // The offset is relative to this spot, with z forced to 0 so the angle stays in the 2D
        // plane.
        new_position = transform.position +  new_position;
        new_position.z = 0;
        angle_center.position = new_position;
        max_angle_from_center = new_max_angle_from_center;
    }
    public void set_angle(Vector3 new_position) {
        new_position = transform.position +  new_position;
        new_position.z = 0;
        angle_center.position = new_position;
    }
    private void OnTriggerStay2D(Collider2D col) {
        
        // Time.time is constant within a frame, so the second clause lets every collider in the
        // checking frame through. Example: interval 0.07 and last check at 1.00: a frame at 1.05
        // is skipped, one at 1.08 checks.
        if (last_check_time + check_interval<Time.time || Time.time == current_check_time ) {
       
            // Bitmask test that the collider's layer is included in hittable_layer.
            if((hittable_layer.value & (1 << col.gameObject.layer)) > 0) {
                attack_with_dir attack_direciton_provider = col.gameObject.GetComponent<attack_with_dir>();
                // The provider is cast to MonoBehaviour to read isActiveAndEnabled, so disabled
                // direction components do not count.
                if(attack_direciton_provider != null && ((MonoBehaviour)attack_direciton_provider).isActiveAndEnabled && check_dir(attack_direciton_provider.get_attack_dir()) && !playerTooClose()) {
                        publish_break_signal();
                    
                }
            }
            // Stamped even when no break happens, so any collider inside restarts the interval.
            last_check_time = Time.time;
            current_check_time = Time.time;
            
         }
    }
    bool check_dir(Vector2 dir) {
        if(dir.magnitude == 0) { // odd condition
            return false;
        }
        // Reference direction goes from this spot toward angle_center, so moving angle_center
        // rotates the accepted cone.
        Vector3 delta_dir = angle_center.position - transform.position;
        Vector2 delta_dir2 = new Vector2(delta_dir.x, delta_dir.y);
        if (!(Vector2.Angle(dir, delta_dir2) <= max_angle_from_center)) {
            return false;
        }
        return true;
    }

    public virtual void publish_break_signal() {
        weak_spot_owner.weak_spot_break();
    }
    public bool check_break() {
        if(bullet_counter.Count() < hit_times_required) {
            return false;
        }
        return true;
    }
    public bool playerTooClose(){
        // A distance equal to player_safe_dis already counts as too close.
        return world_reference.dis_of_two(center.position,world_reference.get_player_pos()) <= player_safe_dis;
    }
}
