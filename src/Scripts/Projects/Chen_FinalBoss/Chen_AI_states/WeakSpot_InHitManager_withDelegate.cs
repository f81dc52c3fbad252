/*
 * Weak spot driven by a hit manager's event rather than its own trigger, subscribed only while
 * enabled. Each hit whose collider provides an attack direction within max_angle_from_center of
 * angle_target is recorded in a sliding window. Each such hit also runs the command on
 * weak_spot_break_handler. check_break separately compares the windowed count with
 * hit_times_required.
 */
using UnityEngine;

public class WeakSpot_InHitManager_withDelegate : MonoBehaviour
{
    public HitManager_withHitDelegate hitManager;
    public int hit_times_required;
    bullet_recorder2 bullet_counter;
    public float record_time;

    public scale_affected_vector angle_target;
    public float max_angle_from_center;

    public float check_interval = 0.07f;
    float current_check_time;
    float last_check_time;
    public GameObject weak_spot_break_handler;

    void OnEnable() {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled spot from
        // receiving hits and avoids double subscription after re-enabling.
        hitManager.hitPublisher += hitListener;
    }

    void OnDisable() {
        hitManager.hitPublisher -= hitListener;
    }

    void Start()
    {
        bullet_counter = new bullet_recorder2(record_time);
    }
        
    public void hitListener(Collider2D col) {
        attack_with_dir attack_direciton_provider = col.gameObject.GetComponent<attack_with_dir>();
        if(attack_direciton_provider != null) {
            if(check_dir(attack_direciton_provider.get_attack_dir())) {
                Debug.Log("ah you got weak spot");
                bullet_counter.addNewHit();
                // The break command runs on every hit with a valid direction, whatever the count.
                publish_break_signal();
            }
        }
    }
    bool check_dir(Vector2 dir) {
        // A zero direction is rejected before the angle test.
        if(dir.magnitude == 0) {
            return false;
        }
        Vector3 angle_to_compare_3 = angle_target.get();
        Vector2 angle_to_compare = new Vector2(angle_to_compare_3.x, angle_to_compare_3.y);
        // Example: with a limit of 45°, direction (1,1) against target (1,0) is exactly 45° and
        // counts.
        if (!(Vector2.Angle(dir, angle_to_compare) <= max_angle_from_center)) {
            return false;
        }
        return true;
    }

    public virtual void publish_break_signal() {
        weak_spot_break_handler.GetComponent<command>().execute();
    }
    public bool check_break() {
        if(bullet_counter.Count() < hit_times_required) {
            return false;
        }
        return true;
    }
}
