/*
 * Launches a ring of pooled minions around the player, at most once per interval. Each minion gets
 * a start offset on the ring and an end offset shifted forward along the player's velocity by
 * forward_dis.
 */
using UnityEngine;

public class switch_attack_helper : MonoBehaviour
{
    public GameObject pool;
    public minion_pool pool_script;

    public int attack_num;
    public float attack_time;
    public float individual_dis;
    public float forward_dis;
    public float next_attack_time;
    public float interval;

    public void attack(Vector2 player_speed, float tot_attack_time)
    {
        if (Time.time > next_attack_time)
        {
            next_attack_time = Time.time + interval;
            Vector2 forward = player_speed * attack_time;
            Vector3 forward_3d = new Vector3(forward.x, forward.y, 0);
            Vector3 dir = Vector3.up;
            for (int i = 0; i < attack_num; i++)
            {
                // Directions step counterclockwise from up by 360/attack_num degrees, e.g.
                // attack_num 4 gives left, down, right, up; a null pop skips that minion.
                dir = get_rotation_for_dir() * dir;
                pool_script.pop_minion()?.GetComponent<minion5_switch_attack>().attack(
                    dir * individual_dis, forward_3d.normalized * forward_dis + dir * individual_dis, tot_attack_time);
            }
        }
    }


    private Quaternion get_rotation_for_dir()
    {
        float per_angle = 360f / attack_num;
        return Quaternion.Euler(0, 0, per_angle);
    }
}
