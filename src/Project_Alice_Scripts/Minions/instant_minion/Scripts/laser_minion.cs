/*
 * Laser minion that the player places and that then fights on its own. Its children must keep a
 * fixed order: child 1 holds the laser_minion_eye, child 2 the shoot_point_2 and child 4 the
 * laser_ver2 lasers, and its parent must hold the laser_minion_pool. Once it is put and usable
 * with auto_shoot on, Update steps shooting through wait, wind-up, fire and cool-down states.
 * cast_laser_swing_skill sweeps two idle lasers in mirrored arcs, and the availability flags come
 * from static_minion_base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class laser_minion : static_minion_base
{    

    [SerializeField] public GameObject selected_enemy; // after knowing the which enermy is in detection area, then select one to aim.

    /*
     *  mode of laser minion:
     *  0: ready to shoot
     *  1: pre shoot
     *  2: shooting
     *  3: shoot cool down.
     */
    [SerializeField] public int shooting; // what is the shooting state inside of the derived class
    
    // Acquire my components
    private PolygonCollider2D my_col;
    private laser_minion_eye eye_script;
    
    /// <summary>
    /// Time stamps for the state machine: fire_start ends the wind-up, fire_end ends firing and
    /// next_fire ends the cool-down.
    /// </summary>
    private float fire_start;
    private float fire_end;
    private float next_fire;
    public float time_before_fire;
    public float time_during_fire;
    public float cooldown_time_after_fire;
    public float laser_swing_time;
    public float laser_swing_angel;

    public bool auto_shoot;
  

    /// <summary>
    /// Start clears auto_shoot, so the shooting loop and the mouse-aimed put path stay off until
    /// another script sets it after Start.
    /// </summary>
    void Start()
    {
        my_col = GetComponent<PolygonCollider2D>();
        eye_script = transform.GetChild(1).gameObject.GetComponent<laser_minion_eye>(); // use this to get enemy in shooting area
        shooting = 0;
        next_fire = Time.time;
        selected_enemy = null;

        auto_shoot = false;
    }

    private void Awake()
    {
        shooting = 0; // set defalut shooting mode to 0
    }

    void Update()
    {        
        if (auto_shoot && available_for_use)
        {
            // Example with time_before_fire 0.5, time_during_fire 2 and cooldown_time_after_fire
            // 1: a target found at 10 s is fired at from the first frame after 10.5 s. Firing
            // stops after 12.5 s, and the minion looks for a new target after 13.5 s.
            switch (shooting)
            {
                case 0: // waiting for target.
                    selected_enemy = eye_script.get_next_target();
                    if (selected_enemy != null)
                    {
                        shooting = 1;
                        fire_start = Time.time + time_before_fire; // delay pre_shooting time. 
                    }

                    break;
                case 1:// waiting to fire.
                    if (Time.time > fire_start)
                    {
                        shooting = 2;
                        fire_end = Time.time + time_during_fire;
                    }
                    break;

                case 2: // fire.
                    // Unity's overloaded == also reports a destroyed target as null, so a
                    // destroyed target drops the state back to 0 here.
                    if (selected_enemy != null)
                    {
                        Attack(selected_enemy);
                        if (Time.time > fire_end) // has been fire for enough time.
                        {
                            // stop_attack resets shooting to 0, so state 3 must be set after it.
                            stop_attack(); // shoot time is up. stop.
                            shooting = 3;
                            next_fire = Time.time + cooldown_time_after_fire;
                        }
                    }
                    else // the enemy in detection area has been killed
                    {
                        shooting = 0;
                        stop_attack();
                    }
                    break;

                case 3: // cool down
                    if (Time.time > next_fire)
                    {
                        shooting = 0; // this wait is for the rest between two shoots.
                    }
                    break;
                default:
                    break;
            }
        }
        
    }

    /// <summary>
    /// Using this minion does nothing; it acts only through its Update loop and the swing skill.
    /// </summary>
    public override void use_minion()
    {
        return;
    }

    public override void put_minion()
    {
        // Clearing available_for_put right away refuses repeat calls while a put is in progress.
        if (!available_for_put)
        {
            Debug.Log("Sorry, not available for put");
            return;
        }
        available_for_put = false;

        if(auto_shoot)
        {
            // With auto_shoot on, the player drags and aims the minion; otherwise
            // putting_this_minion, defined outside this class, runs.
            StartCoroutine(putting_this_minion_with_auto_shoot());
        }
        else
        {
            StartCoroutine(putting_this_minion());
        }
    }

    /// <summary>
    /// Placement happens in two steps. While E is held, the minion follows the mouse. Once E is
    /// released, the eye is shown and turned toward the mouse until a left-button release fixes its
    /// direction. The minion then jumps to alice_center and flies at constant velocity to the
    /// chosen spot over put_time, after which it becomes usable and retrievable.
    /// </summary>
    IEnumerator putting_this_minion_with_auto_shoot()
    {
        Vector3 final_position = place_position_to_mouse();
        
        // at firsttime the mouse won't be in any of the emeny fire detection area
        // prevent it from being pushed by shooting point attracting power.
        GetComponent<Collider2D>().enabled = false;

        transform.parent.gameObject.GetComponent<laser_minion_pool>().putting_out = true; // set the putting out to true so no other minion can be put out.
        transform.GetChild(1).gameObject.GetComponent<laser_minion_eye>().hide_view(); // hide the view so it is invisible.

        bool pressing_E = true;
        bool havent_clicked_direction = true;


        // The non-short-circuit | reads both flags. The loop ends only through the break after a
        // click, and pressing E again after release resumes dragging.
        while (pressing_E | havent_clicked_direction)
        {
            pressing_E = Input.GetKey(KeyCode.E);

            if (pressing_E)
            {
                final_position = place_position_to_mouse(); // keep moving with mouse    
                transform.position = final_position;
            }
            else
            {
                transform.GetChild(1).gameObject.GetComponent<laser_minion_eye>().show_view();
                transform.GetChild(1).gameObject.GetComponent<laser_minion_eye>().point_at_mouse();

                if (Input.GetMouseButtonUp(0)) // clicked
                {
                    transform.GetChild(1).gameObject.GetComponent<laser_minion_eye>().hide_view();
                    havent_clicked_direction = false;
                    break;
                }
            }
            yield return null;
        }
        GetComponent<Collider2D>().enabled = true;
        
        transform.parent.gameObject.GetComponent<laser_minion_pool>().putting_out = false;
        
        transform.position = alice_center.transform.position;


        // Constant velocity that covers the offset in put_time: an offset of (6, 0) with put_time
        // 0.3 gives 20 units per second along x.
        Vector3 v = (final_position - alice_center.transform.position) / put_time;
        Vector2 velocity = new Vector2(v.x, v.y);
        float t = 0;
        // Zero drag keeps the velocity from decaying mid-flight; drag 5 is restored once the
        // minion stops.
        GetComponent<Rigidbody2D>().drag = 0;

        while (t <= put_time)
        {
            GetComponent<Rigidbody2D>().velocity = velocity;
            t += Time.deltaTime;
            yield return null;
        }
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().drag = 5;
        available_for_put = false;
        available_for_use = true;
        available_for_retreive = true;
    }

    public override void retreive_this_minion()
    {
        stop_attack();
        base.retreive_this_minion(); // call parent function.

    }

    
    /// <summary>
    /// Passes the target's world x and y, not a normalized direction, to new_Fire on every call.
    /// </summary>
    private void Attack(GameObject enemy)
    {
        Vector2 shoot_dir;
        shoot_dir.x = enemy.transform.position.x;
        shoot_dir.y = enemy.transform.position.y;

        transform.GetChild(2).gameObject.GetComponent<shoot_point_2>().new_Fire(shoot_dir);
    }

    public void stop_attack()
    {
        shooting = 0; 
        transform.GetChild(2).gameObject.GetComponent<shoot_point_2>().Stop_fire();
    }
    /// <summary>
    /// laser_minion_pool calls this after instantiation to copy its timing settings onto this
    /// minion.
    /// </summary>
    public void initialize(float in_put_time, float in_retreive_time, float in_max_magnitude, float in_time_before_fire,
        float in_time_during_fire, float in_cooldown_time_after_fire)
    {
        base.initialize(in_put_time, in_retreive_time, in_max_magnitude);
        time_before_fire = in_time_before_fire;
        time_during_fire = in_time_during_fire;
        cooldown_time_after_fire = in_cooldown_time_after_fire;
    }
    /// <summary>
    /// dir is a world point; its z is flattened, and the aim is the vector from the minion to that
    /// point. Both lasers sweep the same arc in opposite senses, so nothing fires unless two lasers
    /// are idle.
    /// </summary>
    public void cast_laser_swing_skill(Vector3 dir) // function that call both lasers
    {
        dir.z = 0;
        Vector3 cenper_shoot_dir = dir - transform.position;

        (laser_ver2 laser1, laser_ver2 laser2) = getInActiveLaserSript();
        if (laser2 == null)
        {
            Debug.Log("laser script not enough");
            return;
        }
        StartCoroutine(
         laser_swing_process(laser1, cenper_shoot_dir, false)    
        );
        StartCoroutine(
            laser_swing_process(laser2, cenper_shoot_dir, true)        
        ); 
    }
    /// <summary>
    /// A laser counts as idle when its child 1 is inactive. The first idle laser is returned first
    /// and the last idle one second; with fewer than two idle lasers, the second slot is null.
    /// </summary>
    private (laser_ver2,laser_ver2) getInActiveLaserSript()
    {
        laser_ver2 ret_laser1 = null ;
        laser_ver2 ret_laser2 = null;
        bool get_first_non_active = false;

        foreach(Transform laser in transform.GetChild(4))
        {
            if (!laser.GetChild(1).gameObject.activeSelf)  //this one is not active
            {
                if (!get_first_non_active)
                {
                    get_first_non_active = true;
                    ret_laser1 = laser.GetComponent<laser_ver2>();
                }
                else
                {
                    ret_laser2 = laser.GetComponent<laser_ver2>();
                }
            }
        }
        return (ret_laser1, ret_laser2);
    }
    /// <summary>
    /// Runs three phases, each cut short once available_for_use turns false: hold 0.1 s at the
    /// starting edge, sweep linearly across laser_swing_angel over laser_swing_time, then hold the
    /// last direction for 0.3 s before stop_shooting. With angle 60 and swing time 1, a laser with
    /// swing_up false starts at +30 degrees, reaches 0 at 0.5 s and ends at -30; the swing_up laser
    /// mirrors it.
    /// </summary>
    IEnumerator laser_swing_process(laser_ver2 laser_script , Vector3 center_dir, bool swing_up)
    {
        float timer = 0.0f;
        laser_script.start_shooting();
        Vector3 shoot_dir = center_dir;
        timer = 0.0f;
        float cur_angle;
        while (available_for_use && timer < 0.1f)
        {
            if (swing_up)
                cur_angle =  -1 * laser_swing_angel / 2;
            else
                cur_angle = 1 * laser_swing_angel / 2;

            shoot_dir = Quaternion.Euler(0, 0, cur_angle) * center_dir;
            laser_script.Fire(shoot_dir);
            timer += Time.deltaTime;
            yield return null;
        }
            timer = 0.0f;
        while (available_for_use && timer <= laser_swing_time)
        {
            if (swing_up)
                cur_angle = -1 * laser_swing_angel / 2 + laser_swing_angel * (timer / laser_swing_time);
            else
                cur_angle = 1 * laser_swing_angel / 2 - laser_swing_angel * (timer / laser_swing_time);

            shoot_dir = Quaternion.Euler(0, 0, cur_angle) * center_dir;
            laser_script.Fire(shoot_dir);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0.0f;
        while (available_for_use && timer < 0.3f) // to fill the laser time
        {
            laser_script.Fire(shoot_dir);
            timer += Time.deltaTime;
            yield return null;
        }
        laser_script.stop_shooting();
        yield return null;
    }
    
}
