/*
 * Drives the Aya boss as a string-keyed state machine and carries the shared actions its states
 * and animation events call. assign_states registers every state object with a priority and starts
 * in idle, and assgin_paramters caches components and hands this class's parameter objects to the
 * base class. Animation events reach into particular states by key to move the attack logic
 * forward, and also move Aya, launch wind bullets and blow the player through the wind field.
 * was_hit is the damage entry point: it filters repeat or blocked hits, lowers health, plays hit
 * feedback, records the hit time, and picks the next state from health and recent hit count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aya_AI : enemy_AI
{
    public Aya_Parameter parameter = new Aya_Parameter();
    public Aya_static_Parameter static_parameter = new Aya_static_Parameter();
    public Collider2D col;
    public override void assign_states()
    {
        {
            // Each key gets both a priority here and a state object below, and TransitionState
            // calls elsewhere name these same strings. A duplicate key would make Dictionary.Add
            // throw.
            priority_list = new Dictionary<string, int>();
            priority_list.Add("idle", 10);
            priority_list.Add("attack_root", 30);
            priority_list.Add("move_to_shoot_point", 31);
            priority_list.Add("shoot_in_air", 32);
            priority_list.Add("kick", 32);
            priority_list.Add("attack", 33);
            priority_list.Add("attack2_start", 31);
            priority_list.Add("attack2_jump", 32);
            priority_list.Add("attack2_kick", 33);
            priority_list.Add("attack2_kick_end", 34);
            priority_list.Add("attack3_move_to_point", 31);
            priority_list.Add("attack3_kick_start", 31);
            priority_list.Add("attack3_kicking", 31);
            priority_list.Add("attack3_kick_end", 31);
            priority_list.Add("attack4_move_to_point", 31);
            priority_list.Add("attack4_adjust_camera", 31);
            priority_list.Add("attack4_move_camera", 31);
            priority_list.Add("attack4_take_picture_start", 31);
            priority_list.Add("attack4_take_picture", 31);
            priority_list.Add("attack4_take_picture_end", 31);
            priority_list.Add("attack5_move_to_point", 31);
            priority_list.Add("Aya_attack5_charge", 31);
            priority_list.Add("Aya_attack5_blow", 31);
            priority_list.Add("Aya_attack5_cam_shoot", 31);
            priority_list.Add("wind_blow", 34);
            priority_list.Add("hit", 40);
            priority_list.Add("hit_and_fall", 40);
            priority_list.Add("counter_back_flip", 41);
            priority_list.Add("back_flip", 31);
            priority_list.Add("death", 50);
            priority_list.Add("intermediate", 0);
            states.Add("idle", new Aya.idle(this));
            states.Add("attack_root", new Aya.attack_root(this));
            states.Add("move_to_shoot_point", new Aya.move_to_shoot_point(this));
            states.Add("shoot_in_air", new Aya.shoot_in_air(this));
            states.Add("kick", new Aya.kick(this));
            states.Add("attack", new Aya.attack(this));
            states.Add("attack2_start", new Aya.attack2_start(this));
            states.Add("attack2_jump", new Aya.attack2_jump(this));
            states.Add("attack2_kick", new Aya.attack2_kick(this));
            states.Add("attack2_kick_end", new Aya.attack2_kick_end(this));
            states.Add("attack3_move_to_point", new Aya.attack3_move_to_point(this));
            states.Add("attack3_kick_start", new Aya.attack3_kick_start(this));
            states.Add("attack3_kicking", new Aya.attack3_kicking(this));
            states.Add("attack3_kick_end", new Aya.attack3_kick_end(this));
            states.Add("attack4_move_to_point", new Aya.attack4_move_to_point(this));
            states.Add("attack4_adjust_camera", new Aya.attack4_adjust_camera(this));
            states.Add("attack4_move_camera", new Aya.attack4_move_camera(this));
            states.Add("attack4_take_picture_start", new Aya.attack4_take_picture_start(this));
            states.Add("attack4_take_picture", new Aya.attack4_take_picture(this));
            states.Add("attack4_take_picture_end", new Aya.attack4_take_picture_end(this));
            states.Add("attack5_move_to_point", new Aya.attack5_move_to_point(this));
            states.Add("Aya_attack5_charge", new Aya.Aya_attack5_charge(this));
            states.Add("Aya_attack5_blow", new Aya.Aya_attack5_blow(this));
            states.Add("Aya_attack5_cam_shoot", new Aya.Aya_attack5_cam_shoot(this));
            states.Add("wind_blow", new Aya.wind_blow(this));
            states.Add("hit", new Aya.hit(this));
            states.Add("hit_and_fall", new Aya.hit_and_fall(this));
            states.Add("counter_back_flip", new Aya.counter_back_flip(this));
            states.Add("back_flip", new Aya.back_flip(this));
            states.Add("death", new Aya.death(this));
            states.Add("intermediate", new Aya.intermediate(this));
            // Starts in idle. Fighting begins only when startBoss forces a move to attack_root.
            currentState = states["idle"];
        }
    }
    /// <summary>
    /// Must run before any hit or animation event, because those read col, rig, mat and hit_record.
    /// It also points the base-class parameter references at this class's own objects, so base code
    /// and this class share one instance.
    /// </summary>
    public override void assgin_paramters()
    {
        col = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        // Resets the mask counter that show_mask_1_frame counts up and down.
        static_parameter.show_mask = 0;
        parameter.ignore_player_bullet = false;
        static_parameter.hit_record = new List<float>();
        superclass_base_parameter = parameter;
        // Renderer.material gives this renderer its own material instance, so the mask float set
        // later affects only this sprite.
        static_parameter.mat = GetComponent<SpriteRenderer>().material;
        superclass_base_static_parameter = static_parameter;
    }
    /// <summary>
    /// Reports true when any collider on ground_layer_mask crosses the segment between the two
    /// check points. was_hit uses it to choose between hit and hit_and_fall.
    /// </summary>
    public bool on_ground()
    {
        return Physics2D.Linecast(
            static_parameter.ground_check1.position,
            static_parameter.ground_check2.position,
            static_parameter.ground_layer_mask);
    }
    public void ignore_play_bullet()
    {
        parameter.ignore_player_bullet = true;
    }
    /// <summary>
    /// Takes an inactive bullet from the pool and activates it before calling shoot, so the
    /// bullet's Awake has already cached its Rigidbody2D. It then fires from Aya's position at
    /// wind_blow_speed.
    /// </summary>
    public void Shoot_wind(Vector3 dir)
    {
        GameObject temp = static_parameter.wind_blow_pool.GetComponent<bullet_pool_base>().pop_inactive();
        temp.SetActive(true);
        temp.GetComponent<bullet_wind_blow>().shoot(transform.position, dir, parameter.wind_blow_speed);
    }
    /// <summary>
    /// Fires a fan of five bullets, 30 degrees apart, around dir. (wind_num - 1) / 2 is integer
    /// division, giving 2, so i = 0..4 gives angles -60, -30, 0, 30 and 60 about the z axis.
    /// </summary>
    public void Shoot_wind_3(Vector3 dir)
    {
        int wind_num = 5;
        for (int i = 0; i < wind_num; i++)
        {
            Vector3 temp_dir = dir;
            float cur_angle = 30 * (i - (wind_num - 1) / 2);
            temp_dir = Quaternion.AngleAxis(cur_angle, new Vector3(0f, 0f, 1f)) * temp_dir;
            Shoot_wind(temp_dir);
        }
    }
    public void Create_wind_field(Vector3 dir)
    {
    }
    /// <summary>
    /// Iterating a Transform walks its direct children. Every child of skill_name_ls needs a
    /// block_mark component, or GetComponent returns null and the call throws.
    /// </summary>
    public override void flip_pub(bool left)
    {
        foreach (Transform i in static_parameter.skill_name_ls)
        {
            i.gameObject.GetComponent<block_mark>().flip_sub(left);
        }
    }
    /// <summary>
    /// Shows only the child whose GameObject name equals name and hides the rest. A name with no
    /// match hides all of them.
    /// </summary>
    public void show_skill_name(string name)
    {
        foreach (Transform i in static_parameter.skill_name_ls)
        {
            if (name == i.gameObject.name)
            {
                i.gameObject.SetActive(true);
            }
            else
            {
                i.gameObject.SetActive(false);
            }
        }
    }
    public void hide_all_skill_name()
    {
        foreach (Transform i in static_parameter.skill_name_ls)
        {
            i.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Linear extrapolation: player position plus time times the full 2D velocity.
    /// </summary>
    public Vector2 predict_player_pos_2d(float time)
    {
        Vector2 player_vel = world_reference.get_player().GetComponent<Rigidbody2D>().velocity;
        Vector3 player_pos = world_reference.get_player_pos();
        return new Vector2(player_pos.x, player_pos.y) + time * player_vel;
    }
    /// <summary>
    /// Estimates travel time as current distance over charge_speed and aims at the player's
    /// predicted position then, in the z = 0 plane. Example: distance 10 and charge_speed 5 give
    /// time 2; with player x velocity 3 and predict_acc 0.5 the aim point lies 3 units ahead in x.
    /// </summary>
    public Vector3 get_charge_dir(float predict_acc)
    {
        float time = distance_to_target2D(world_reference.get_player_pos()) / parameter.charge_speed;
        Vector3 result = predict_player_pos_3d(time, predict_acc);
        result.z = 0;
        Vector3 aya_pos = transform.position;
        aya_pos.z = 0;
        return (result - aya_pos).normalized;
    }

    /// <summary>
    /// Unlike the 2D version, only horizontal velocity is extrapolated, scaled by
    /// parameter.predict_acc. The y and z of the result are the player's current ones.
    /// </summary>
    public Vector3 predict_player_pos_3d(float time)
    {
        Vector2 player_vel = world_reference.get_player().GetComponent<Rigidbody2D>().velocity;
        Vector3 player_pos = world_reference.get_player_pos();
        Vector3 player_pos_3d = new Vector3(player_vel.x, 0, 0);
        return player_pos + time * player_pos_3d * parameter.predict_acc;
    }
    
    /// <summary>
    /// Same as the overload above, but the caller supplies the accuracy factor instead of
    /// parameter.predict_acc.
    /// </summary>
    public Vector3 predict_player_pos_3d(float time,float predict_acc)
    {
        Vector2 player_vel = world_reference.get_player().GetComponent<Rigidbody2D>().velocity;
        Vector3 player_pos = world_reference.get_player_pos();
        Vector3 player_pos_3d = new Vector3(player_vel.x, 0, 0);
        return player_pos + time * player_pos_3d * predict_acc;
    }
    
    /// <summary>
    /// Lets attack_root choose a new action before the forced transition, so it does not simply
    /// resume the previous action.
    /// </summary>
    public void back_to_latest_attack_root()
    {
        ((Aya.attack_root)states["attack_root"]).setToNewAction();
        TransitionState_strong("attack_root");
    }
    /// <summary>
    /// The casts in these animation-event handlers depend on each key holding the state type
    /// registered in assign_states.
    /// </summary>
    public void animation_event_charge_for_ambush_next_state()
    {
        ((Aya.attack)states["attack"]).to_next_state();
    }
    public void animation_event_shoot_in_air()
    {
        ((Aya.shoot_in_air)states["shoot_in_air"]).shoot();
    }
    public void animation_event_end_of_shoot_in_air()
    {
        ((Aya.shoot_in_air)states["shoot_in_air"]).end_of_state();
    }


    public void animation_event_set_charge_for_ambush_state(int state)
    {
        ((Aya.kick)states["kick"]).set_kick_state(state);
    }

    public void animation_event_set_charge_dir()
    {
        ((Aya.kick)states["kick"]).set_charge_dir();
    }

    public void animation_event_back_to_attack_root()
    {
        TransitionState_strong("attack_root");
    }
    public void animation_event_go_to_state(string state)
    {
        TransitionState(state);
    }
    public void animation_event_go_to_state_strong(string state)
    {
        TransitionState_strong(state);
    }
    public void change_blow_dir(Vector2 dir)
    {
        static_parameter.blow_dir = dir;
    }

    /// <summary>
    /// Animation-event handler that moves Aya relative to target_pos_ls[2]. "3" is action "1" at
    /// speed 2 instead of 10. "1" moves toward that point's x. "2" (speed 20) and "4" (speed 4)
    /// move away from it and may also blow the player. Any other string does nothing.
    /// </summary>
    public void animation_event_blow_player(string action)
    {
        float move_speed;
        if (action == "3")
        {
            move_speed = 2;
            action = "1";
        }
        else
        {
            move_speed = 10;

        }
        // Aya right of the reference point moves left, and left of it moves right, so she heads
        // toward its x.
        if (action == "1")
        {
            if (transform.position.x > static_parameter.target_pos_ls[2].position.x)
            {
                FlipDir(true);
                MoveAt(Vector2.left, move_speed);
            }
            else
            {
                FlipDir(false);
                MoveAt(Vector2.right, move_speed);
            }
        }
        else if (action == "2")
        {
            move_speed = 20;
            Debug.Log(distance_to_target2D(world_reference.get_player_pos()));
            // The player is blown only when within attack2_dis_to_blow_player at the moment of
            // this event.
            bool blow_player = distance_to_target2D(world_reference.get_player_pos()) < parameter.attack2_dis_to_blow_player;
            // Here Aya moves away from the reference point. The blow's x component is negated when
            // she is on its right, so blow_dir (1, 1) becomes (-1, 1) there and stays (1, 1) on
            // the left.
            if (transform.position.x > static_parameter.target_pos_ls[2].position.x)
            {
                FlipDir(true);
                MoveAt(Vector2.right, move_speed);
                if (blow_player)
                {
                    // Weak blow: strength 10 is added to the player's velocity through the generic
                    // blown-up state.
                    static_parameter.wind_field_script.blowPlayer(alice_reference.instance, new Vector2(-1 * static_parameter.blow_dir.x, static_parameter.blow_dir.y), 10f, false);
                }
            }
            else
            {
                FlipDir(false);
                MoveAt(Vector2.left, move_speed);
                if (blow_player)
                {
                    static_parameter.wind_field_script.blowPlayer(alice_reference.instance, new Vector2(static_parameter.blow_dir.x, static_parameter.blow_dir.y), 10f, false);
                }
            }
        }
        else if (action == "4")
        {
            move_speed = 4;
            bool blow_player = distance_to_target2D(world_reference.get_player_pos()) < parameter.attack2_dis_to_blow_player;
            if (transform.position.x > static_parameter.target_pos_ls[2].position.x)
            {
                FlipDir(true);
                MoveAt(Vector2.right, move_speed);
                if (blow_player)
                {
                    // Strong blow: uses blow_dir_2 with strength 15 and puts the player into the
                    // wind field's special state, replacing the player's velocity.
                    static_parameter.wind_field_script.blowPlayer(alice_reference.instance, new Vector2(-1 * static_parameter.blow_dir_2.x, static_parameter.blow_dir_2.y), 15f, true);
                }
            }
            else
            {
                FlipDir(false);
                MoveAt(Vector2.left, move_speed);
                if (blow_player)
                {
                    static_parameter.wind_field_script.blowPlayer(alice_reference.instance, new Vector2(static_parameter.blow_dir_2.x, static_parameter.blow_dir_2.y), 15f, true);
                }
            }

        }

    }
    public void attack5_blocked()
    {
        static_parameter.attack5_blocked = true;
    }
    /// <summary>
    /// Puts the camera object on background_obj when attack5 was blocked and on enemy_bullet
    /// otherwise. The layer chosen decides what the object collides with.
    /// </summary>
    public void animation_event_check_if_cam_has_damge()
    {
        if (static_parameter.attack5_blocked)
        {
            static_parameter.cam_obj.layer = LayerMask.NameToLayer("background_obj");
        }
        else
        {
            static_parameter.cam_obj.layer = LayerMask.NameToLayer("enemy_bullet");

        }
    }
    /// <summary>
    /// The wind field's first child must carry the blown_up_Alice component.
    /// </summary>
    public void animation_event_cam_taken()
    {
        static_parameter.wind_field_script.gameObject.transform.GetChild(0).GetComponent<Aya.blown_up_Alice>().cam_taken();
    }


    /// <summary>
    /// Clears the invincibility that was_hit checks, then forces the start of the attack loop.
    /// </summary>
    public override void startBoss()
    {
        parameter.invinciable = false;
        TransitionState_strong("attack_root");
    }
    /// <summary>
    /// Overlapping hits share one counter. The mask is shown only when the count first reaches 1
    /// and hidden only when the last running coroutine takes it back to 0. Example: two hits 0.1 s
    /// apart keep the mask on until the second one's end time.
    /// </summary>
    IEnumerator show_mask_1_frame()
    {
        yield return new WaitForSeconds(parameter.mask_start_time);
        static_parameter.show_mask++;
        if (static_parameter.show_mask == 1)
        {
            show_mask();
        }
        yield return new WaitForSeconds(parameter.mask_end_time - parameter.mask_start_time);
        static_parameter.show_mask--;
        if (static_parameter.show_mask == 0)
        {
            hide_mask();
        }
    }
    /// <summary>
    /// show_mask writes 0 and hide_mask writes 1 to the material's _float_as_bool property.
    /// </summary>
    void show_mask()
    {
        static_parameter.mat.SetFloat("_float_as_bool", 0f);
    }
    void hide_mask()
    {
        static_parameter.mat.SetFloat("_float_as_bool", 1f);
    }
    public override void was_hit(one_time_damage_return damage_info, Collider2D col)
    {
        Debug.Log(damage_info.bullet_name);
        // A bullet whose name is already in player_bullet_ls is ignored, so one projectile deals
        // damage only once while its name stays listed. Invincibility and the ignore flag block
        // all damage.
        if (superclass_base_static_parameter.player_bullet_ls.Exists(x => x == damage_info.bullet_name) || parameter.invinciable || parameter.ignore_player_bullet)
        {
            return;
        }
        parameter.health -= damage_info.damage;
        // The name is recorded right after damage so a second contact from the same bullet stops
        // at the check above.
        superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);
        StartCoroutine(player_bullet_ls_bullet(damage_info));
        hit_manager.instance.hit_listen(col.gameObject, gameObject);
        effect_after_hit(col);

        // The hit time is recorded before the next state is chosen, so the count checked includes
        // this hit.
        handle_hit_record(col);
        string next_state = was_hit_check_next_state();
        Debug.Log(next_state);
        if (next_state != null)
        {
            // hit is entered even when already in it, and it adds knockback. Other results
            // transition only when they differ from the current state.
            if (next_state == "hit")
            {
                TransitionState("hit");
                backoff_after_hit(col);
            }
            else
            {
                Debug.Log(next_state);
                Debug.Log(states[next_state]);
                if (states[next_state] != currentState)
                {
                    TransitionState(next_state);
                }
            }
        }
    }

    /// <summary>
    /// Keeps a sliding window: times older than sliding_window_time_hit seconds are dropped before
    /// the current time is added.
    /// </summary>
    private void handle_hit_record(Collider2D col)
    {
        remove_obselete_hit_record();
        static_parameter.hit_record.Add(Time.time);
    }
    private void remove_obselete_hit_record()
    {
        static_parameter.hit_record.RemoveAll(ele => ele < Time.time - parameter.sliding_window_time_hit);

    }


    private void effect_after_hit(Collider2D col)
    {
        hit_effect1(col);
        StartCoroutine(show_mask_1_frame());
    }
    /// <summary>
    /// Chooses the mirrored effect from the shot side and Aya's facing. Aya_hit_effect2 plays when
    /// shoot_from_left() and is_face_right() agree, Aya_hit_effect otherwise. Layer -1 with
    /// normalized time 0 restarts the clip from its start.
    /// </summary>
    private void hit_effect1(Collider2D col)
    {
        if (col.gameObject.GetComponent<player_attack>().shoot_from_left())
        {
            if (is_face_right())
            {
                static_parameter.animator.Play("hit_effects.Aya_hit_effect2", -1, 0f);
            }
            else
            {
                static_parameter.animator.Play("hit_effects.Aya_hit_effect", -1, 0f);
            }
        }
        else
        {
            if (is_face_right())
            {
                static_parameter.animator.Play("hit_effects.Aya_hit_effect", -1, 0f);
            }
            else
            {
                static_parameter.animator.Play("hit_effects.Aya_hit_effect2", -1, 0f);
            }
        }
    }
    /// <summary>
    /// Adds to the current velocity rather than replacing it. A shot from the left pushes Aya
    /// right.
    /// </summary>
    private void backoff_after_hit(Collider2D col)
    {
        if (col.gameObject.GetComponent<player_attack>().shoot_from_left())
        {
            rig.velocity += Vector2.right * parameter.hit_speed;
        }
        else
        {
            rig.velocity += Vector2.left * parameter.hit_speed;
        }
    }
    /// <summary>
    /// Death takes precedence over everything. Example with a threshold of 3 and an extra 2 for
    /// counters: 3 or 4 hits in the window give hit or hit_and_fall depending on ground contact, 5
    /// or more give counter_back_flip, and fewer give null, meaning no transition.
    /// </summary>
    private string was_hit_check_next_state()
    {
        if (parameter.health <= 0)
        {
            return "death";
        }
        Debug.Log(static_parameter.hit_record.Count);
        if (static_parameter.hit_record.Count >= parameter.hit_time_to_enter_hit_state + parameter.hit_time_in_to_enter_counter_hit)
        {
            return "counter_back_flip";
        }
        else if (static_parameter.hit_record.Count >= parameter.hit_time_to_enter_hit_state)
        {
            if (on_ground())
            {
                return "hit";
            }
            else
            {
                return "hit_and_fall";
            }
        }
        return null;
    }

}
