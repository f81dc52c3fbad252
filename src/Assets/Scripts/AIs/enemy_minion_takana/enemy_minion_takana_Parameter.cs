/*
 * Takana tuning values on top of base_Parameter; show_attack waits attack_presist_time in seconds.
 */
using UnityEngine;

[System.Serializable]
public class enemy_minion_takana_Parameter  : base_Parameter
{
    public float turning_time;
    public float chase_speed;

    public float attack_start_time;
    public float attack_presist_time;
    public float attack_time;
    public float attack_area;

    public float patrol_speed;
}
