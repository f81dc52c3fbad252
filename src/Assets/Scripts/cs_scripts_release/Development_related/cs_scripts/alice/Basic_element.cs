/*
 * Two serializable data holders for Alice's controller. Parameter carries tunable numbers and
 * flags that other scripts read and change at runtime, such as health, MP, speeds, gravity factors
 * and invincibility timing. Static_Parameter carries scene references: ground checks, the
 * animator, rigidbody and collider, attack objects and skill scripts. Marked
 * [System.Serializable], both appear as editable groups in the Unity inspector when used as fields
 * of a component.
 */
using UnityEngine;

namespace alice{
    [System.Serializable]
    public class Parameter{//可以固定的参数，经常被其他scripts访问/改变
        public float max_health;
        public float health;
        public float max_MP;
        public float MP;
        public float walk_speed;
        public float jump_height;
        public bool face_right;//早期可以用来调整方向
        public bool ground;

        public float jump_add_g;
        public float fall_add_g;
        /// <summary>
        /// Baseline gravity scale. blown_up_Alice multiplies it by float_portion while Alice floats
        /// and restores it on exit.
        /// </summary>
        public float initial_gravity;

        //attacking related
        public float last_attack_time;      //便于检查距离上一次屠戮过去了多久
        public float min_attack_interval;   //与上一次屠戮之间的最小间隔
        public float attack_move_speed;
        public float attack_fall_speed;
        public float attackModeResetTime;

        public float last_skill_cast_time;
        public float min_skill_cast_interval;

        public float overspeed_add_force;
        public float overspeed_reduce_force;
        public float float_portion;

        //switch related
        public float switch_min_hold_time;

        public float switch_attack_time;
        public float switch_attack_max_speed;
        public float max_vel_after_switch;
        public float float_time_after_switch;
        public float gra_float;

        //backward speed after hit
        public float back_speed_after_hit;

        //invincible
        public bool invincible;
        //invincible time, 无敌阶段的计时器
        public float invincible_time;
        public float invincible_flash_interval;//表现上的闪烁的时间间隔
        public float invincible_next_flash_time;//表现上的闪烁的计时器
        public float invincible_end_time;

        public bool hit_on_right;//被击中的时候是哪边


        //被击中的一些参数
        public float still_time;//被击中的时候的待机时间
        public float blow_up_time;//被击中的时候会受到的冲击时间
        
        public float triangle_attack_time;

        //switch_attack
        public bool switch_attack_unlocked;

        //jump_attack_related
        public float jump_attack_time;
    }

    [System.Serializable]
    public class Static_Parameter{
        public LayerMask ground_layer_mask;
        public Transform ground_check1;
        public Transform ground_check2;
        public Transform alice_center;
        //for attacking purpose
        public GameObject shoot1_point;
        public GameObject shoot1_pool;
        public GameObject basic_attack1;
        public GameObject basic_attack2;
        public GameObject basic_attack3;
        //skill related
        public skill_pack minion_cast_script;
        public quick_cast_pack skill_cast_script;
        //switch related
        public GameObject switch_helper;
        public GameObject mark_adder;
        public GameObject switching_minion;
        public LayerMask enemy_bullet_layer;

        public Animator animator;
        public Rigidbody2D rig;
        public Collider2D col;
        public input_left_right input1;
        public input_up_down input2;

        public GameObject one_way_platform_check;

        public MP_bar MP_script;
        
        //jump attack related
        public JumpAttackLauncher jump_attack_launcher;

        public skill_retreive_minion retrieve_minion_script;//夜雀
        public heal_skill_use_ver2 healing_script;
    }

}
