/*
 * Scene references and per-instance state for the takana minion; assign_states resets
 * next_patrol_point_idx to 0.
 */
using UnityEngine;

[System.Serializable]
public class enemy_minion_takana_static_Parameter : base_static_Parameter
{
    public GameObject target;
    public Transform[] chase_area_range;
    public int next_patrol_point_idx;
    public int patrol_points_count;
    public Transform[] patrol_points;
    public Transform defaultPosition;

    public float attackArea;

    public Collider2D patrol_area;
}
