/*
 * Declares a weak_spot interface for setting the accepted hit angle, plus a trigger-based weak
 * spot that implements it. weak_spot_lv0 checks colliders staying in its trigger at most once per
 * check_interval, with all colliders in the checking frame examined. A collider on a hittable
 * layer with an active direction provider inside the angle limit calls the owner's
 * weak_spot_break. Here angle_center is itself the reference direction, and there is no
 * player-distance check.
 */
using UnityEngine;

partial interface weak_spot
{
    public void set_angle(Vector2 new_angle_center, float new_max_angle_from_center);
    public void set_angle(Vector2 new_angle_center);
}
public class weak_spot_lv0 : MonoBehaviour , weak_spot
{
    public enemy_AI weak_spot_owner;
    public bullet_recorder bullet_counter;
    public float record_time;

    public Vector2 angle_center;
    public float max_angle_from_center;

    public int hit_times_required;
    [SerializeField, Tooltip("hit events to break weak spot occurs in less time than the interval, would only count 1 attack")]
    public float check_interval= 0.07f;
    public LayerMask hittable_layer;
    float current_check_time = 0;
    float last_check_time = 0;
    float last_enter_checked_time = 0;
    // Start is called before the first frame update
    void Start()
    {
        bullet_counter = new bullet_recorder(record_time);
    }

    public void set_angle(Vector2 new_angle_center, float new_max_angle_from_center) {
        angle_center = new_angle_center;
        max_angle_from_center = new_max_angle_from_center;
    }
    public void set_angle(Vector2 new_angle_center) {
        angle_center = new_angle_center;
    }
    private void OnTriggerStay2D(Collider2D col) {
        
        // Same frame-based throttle: Time.time matches current_check_time only within the frame
        // that last checked.
        if (last_check_time + check_interval<Time.time || Time.time == current_check_time ) {
       
            // Bitmask test that the collider's layer is included in hittable_layer.
            if((hittable_layer.value & (1 << col.gameObject.layer)) > 0) {
                attack_with_dir attack_direciton_provider = col.gameObject.GetComponent<attack_with_dir>();
                // isActiveAndEnabled is read through a MonoBehaviour cast, so disabled providers
                // are ignored.
                if(attack_direciton_provider != null && ((MonoBehaviour)attack_direciton_provider).isActiveAndEnabled && check_dir(attack_direciton_provider.get_attack_dir())) {
                        publish_break_signal();
                    
                }
            }
            last_check_time = Time.time;
            current_check_time = Time.time;
            
         }
    }
    bool check_dir(Vector2 dir) {
        if(dir.magnitude == 0) {
            return false;
        }
        // angle_center is compared as a direction, not a point; example: angle_center (0,1) with a
        // 30° limit accepts (0.5,1), about 26.6°, and rejects (1,1), 45°.
        if (!(Vector2.Angle(dir, angle_center) <= max_angle_from_center)) {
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
}
