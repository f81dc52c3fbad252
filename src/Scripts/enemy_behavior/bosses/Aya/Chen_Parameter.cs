/*
 * Serializable tuning values for a boss based on base_Parameter: timings, speeds, hit thresholds,
 * indicator sizes and flags. Only the two mask heights have defaults in code, and values set in
 * the inspector override them when serialized.
 */
using UnityEngine;
[System.Serializable]
public class Chen_Parameter : base_Parameter
{
    /// <summary>
    /// Default lower bound -0.547 lies below the upper bound -0.152, keeping the pair ordered as
    /// the names imply.
    /// </summary>
    public float mask_lowest_height = -0.547f;
    public float mask_highest_height = -0.152f;
    public float cat_vel;
    public int pause_frame;
    /// <summary>
    /// Start and end are delays in seconds, the end counted from the same origin as the start.
    /// </summary>
    public float mask_start_time;
    public float mask_end_time;
    public float card_speed;
    public int random_move_count;
    public float dis_to_start_long_range_attack;
    public float hit_speed;
    public float charge_speed;
    public float chase_speed;
    public float attack_total_time;
    public float attack_range;
    public float block_time;
    public int max_hit_in_block;
    public int max_hit_in_hit_state;
    public int hit_time_to_enter_hit_state;
    public int sliding_window_time_hit_in_hit_state;
    public int random_move_speed;
    public int random_move_min_time;         
    public int random_move_max_time; 
    public bool ignore_player_bullet;   
    public int max_random_shoot; 
    public float max_angle;
    public float charge_attack_part0_jump_time;
    public float charge_attack_aim_time;
    public float charge_attack_blink_time;
    public float indicator_move_speed;
    public float line_indicator_height_close;
    public float line_indicator_height_far;
    public float line_indicator_por_close;
    public float line_indicator_por_far;
    public float charge_attack_dash_speed;
    public float charge_attack2_pause1_time;
    public float charge_attack2_jump_time;
    public float charge_attack2_attack_time;
    public float charge_attack2_pause2_time;
    public float blink_interval;
    public float charge_attack_predict_accuracy;
    public bool face_left;
    public float break_down_time;
}
