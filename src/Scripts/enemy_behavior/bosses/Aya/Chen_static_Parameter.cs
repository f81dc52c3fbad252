/*
 * Serializable set of scene references for a boss based on base_static_Parameter: pools, marks,
 * ground checks, indicator transforms and colors, and sound and command helpers.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Chen_static_Parameter : base_static_Parameter
{
    public GameObject target;
    /// <summary>
    /// Initialised to an empty list, so it is non-null before the inspector assigns any entries.
    /// </summary>
    public List<Transform> marks = new List<Transform>();
    public GameObject card_pool;
    public Material mat;
    /// <summary>
    /// An int counter next to mat.
    /// </summary>
    public int show_mask;
    public scene_sound sound_player;
    public Vector2 jump_force;
    public Vector2 vel_turn_to_cat;
    public Vector2 vel_turn_to_human;
    public Transform ground_check1;
    public Transform ground_check2;
    public Transform mark1;
    public Transform mark2;
    public LayerMask ground_layer_mask;
    public Vector3 target_pos;
    public block_mark block_mark_sub;
    public block_mark block_mark_sub1;
    public block_mark block_mark_sub2;
    public Transform charge_attack_indicator_root;

    public Vector2 char_attack_jump_dir;
    public Transform edge_indicator;
    public Transform indicator_mask;
    public Color indicator_color_red;
    public Color indicator_color_yellow;
    public Vector2 charge_attack_follow_vel;
    public GameObject dizzy_marker;
    public GameObject execute_mark;
    public GameObject weak_spot;
    public CommandCaller_list command_caller;
}
