/*
 * Plain tuning data that extends base_Parameter, grouped by attack; it holds no logic, so each
 * field's effect depends on the code that reads it.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save these fields when an instance is held as a field of a
/// serialized component.
/// </summary>
[Serializable]
public class Aya_Parameter : base_Parameter
{
    //（-1）新转职定制m
    public bool ignore_player_bullet;
    public float shoot_in_air_attack_times;
    public float shoot_in_air_tot_time;
    public float shoot_in_air_prepare_t;

    public float wind_blow_speed;
    public float time_before_charge;//charge之前的准备
    public float charge_speed;
    public float still_time_after_charge;
    //attack2
    public float attack2_dis_to_jump;
    public float wind_blow_t;
    public float fly_speed;
    //attack3
    public bool in_range;
    public float predict_acc;
    //attack2 kick player
    public float attack2_kick_speed;
    //attack2 move
    public float attack2_move_end_down_time;
    public float attack2_move_end_down_speed;
    //attack 3
    public float attack3_move_t;
    public float attack3_predict_acc;
    //attack4
    public float attack4_adjust_camera_time;
    public float attack4_dis_to_take_picture;//这个数字将影响aya的移动速度
    public float attack4_take_picture_start_time;
    public float attack4_take_picture_end_time;
    //hit stop time
    public float sliding_window_time_hit;
    public float hit_speed;
    /// <summary>
    /// Hit thresholds are whole numbers, kept as int, unlike the float timings around them.
    /// </summary>
    public int hit_time_to_enter_hit_state;
    public int hit_time_in_to_enter_counter_hit;
    //需要让aya不被打中
    public bool invinciable;
    //supporting mask change
    public float mask_start_time;
    public float mask_end_time;
    
    
    //2只攻击的距离
    public float attack2_dis_to_blow_player;
    //5
    public float attack5_adjust_camera_time;
    public float attack5_move_camera_time;
    public float attack5_hold_after_move_time;
    public float attack5_take_camera_time;
    public float attack5_end_camera_time;
    
}
