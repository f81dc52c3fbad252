using UnityEngine;

 
 

[System.Serializable]
public class Elf_lv1_katana_Parameter : base_Parameter{
    //parameter for attack
    public int pause_frame;
    public float mask_start_time;
    public float mask_end_time;
    public float card_speed;
    public int random_move_count;
    //parameter for state changes
    public float dis_to_start_long_range_attack;

    //parameter for state changes
    public float hit_speed;


    //parameter for velocity
    public float charge_speed;
    public float chase_speed;

    
    //attack time parameter
    public float attack_total_time;
    public float attack_range;
    public float block_time;

    //other
    public int max_hit_in_block;
    /// <summary>
    /// Must exceed hit_time_to_enter_hit_state, or reaching the entry count goes straight to block.
    /// </summary>
    public int max_hit_in_hit_state;
    //when the elf can start hit and hit
    public int hit_time_to_enter_hit_state;
    /// <summary>
    /// Seconds, and whole seconds only since it is an int.
    /// </summary>
    public int sliding_window_time_hit_in_hit_state;
    //random move
    public int random_move_speed;
    public int random_move_min_time;
    public int random_move_max_time;


    
    
}

//apply to all elf enemy lv1
[System.Serializable]
public class Elf_lv1_katana_static_Parameter :base_static_Parameter{

    public GameObject target ;
    public GameObject card_pool;
    public Material mat;
    /// <summary>
    /// Number of mask coroutines currently running; the mask shows while it is above zero.
    /// </summary>
    public int show_mask;
    public scene_sound sound_player;



}
