using UnityEngine;

public class follow_attack_minion : MonoBehaviour
{
    public float attack_interval = 1f;
    private float next_attack_time = 0;

    // called by minion_follow_attack_manager when this minion joins a follow attack
    public void attacked(){
        next_attack_time = Time.time + attack_interval;
    }

    public float get_next_attack_time(){
        return next_attack_time;
    }
}
