/*
 * Serializable holder for Aya's scene references and mutable runtime state. Aya_AI fills some
 * fields in assgin_paramters and reads others as set in the inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Aya_static_Parameter : base_static_Parameter
{
    public List<float> hit_record;//记录hit状态被打击的时间
    public Vector3 target_pos_for_state_move_to_point;
    public GameObject wind_blow_pool;
    //新定制(0)攻击状态
    public List<Transform> target_pos_ls;
    public List<Transform> ground_pos_ls;
    public List<Transform> camera_pos_ls;
    //attack1
    public Vector3 target_pos;
    public Vector3 charge_dir;
    //attack2
    public Vector2 attack2_jump_dir;
    //attack3
    public GameObject camera;
    //attack4
    //marisa skill 1-4
    public Transform ground_check1;
    public Transform ground_check2;
    public LayerMask ground_layer_mask;
    public string next_state;
    //后跳参数
    public Vector2 back_flip_dir;
    public float back_flip_speed;
    //Hit
    public wind_field wind_field_script;
    /// <summary>
    /// Its direct children are the skill-name objects that Aya_AI shows, hides and flips.
    /// </summary>
    public Transform skill_name_ls;

    //由于attack2图片被反向设计，遮罩需要修正
    public Material mat;
    /// <summary>
    /// Counts the overlapping mask coroutines. The mask shows at 1 and hides again at 0.
    /// </summary>
    public int show_mask;//-1,1

    //==修改全局列表技术
    public Vector3 blow_dir;
    public Vector3 blow_dir_2;

    //阻挡标记
    public bool attack5_blocked;
    //帧数提前读取campos script，精确捕获视角移动的帧数
    public GameObject cam_obj;
}
