/*
 * Drives the boss enemy through a table of named states. assign_states registers the built-in
 * states, adds any state components found under the mounting-point children, gives each state a
 * priority and starts in "idle". TransitionState switches only to a state whose priority is at
 * least the current one's, while TransitionState_strong always switches. Animation events call the
 * public anim_event_ methods to move, jump, shoot or force a transition. was_hit skips bullets it
 * has already handled, counts recent hits in a time window to choose between the hit and block
 * states, then applies damage, knockback and visual feedback. Mounted state components share this
 * object's parameter and static_parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Chen_AI : enemy_AI, executable_target, default_executable_target
{
    public Collider2D col;
    public int hit_times_when_blocking;
    public int hit_times_before_break;
    public bool in_range;
    public Chen_Parameter parameter = new Chen_Parameter();
    public Chen_static_Parameter static_parameter = new Chen_static_Parameter();
    public List<Transform> additional_state_mounting_points;
    /// <summary>
    /// Time.time stamps of recent hits that passed the bullet and block filters in was_hit. Entries
    /// older than the sliding window are pruned there on each new hit.
    /// </summary>
    List<float> time_hit = new List<float>();
   
    public override void assign_states()
    {
        // A TransitionState request is refused when the current state's priority is higher. For
        // example, from "hit" (40) a "chase" request (20) is ignored, but "block" (41) is taken.
        // Equal priorities may replace each other.
        priority_list = new Dictionary<string, int>();
        priority_list.Add("idle", 10);
        priority_list.Add("pause_then_attack", 10);
        priority_list.Add("hit", 40);
        priority_list.Add("chase", 20);
        priority_list.Add("attack", 30);
        priority_list.Add("follow_attack", 31);
        priority_list.Add("card_attack", 31);
        priority_list.Add("attack_after_block", 42);
        priority_list.Add("death", 50);
        priority_list.Add("block", 41);
        priority_list.Add("intermediate", 0);
        priority_list.Add("random_move", 15);
        priority_list.Add("attack_root", 35);
        priority_list.Add("turn_to_cat", 45);
        priority_list.Add("cat_run", 46);
        priority_list.Add("turn_to_human_and_attack_1", 32);
        priority_list.Add("turn_to_human_and_attack_2", 32);
        priority_list.Add("charge_attack_part0", 31);
        priority_list.Add("charge_attack_part1", 31);
        priority_list.Add("charge_attack_part2", 32);
        priority_list.Add("charge_attack_part3", 33);
        priority_list.Add("break_donw", 45);


        states.Add("idle", new Chen.idle(this));
        states.Add("pause_then_attack", new Chen.pause_then_attack(this));
        states.Add("hit", new Chen.hit(this));
        states.Add("chase", new Chen.chase(this));
        states.Add("attack", new Chen.attack(this));
        states.Add("follow_attack", new Chen.follow_attack(this));
        states.Add("card_attack", new Chen.card_attack(this));
        states.Add("attack_after_block", new Chen.attack_after_block(this));
        states.Add("death", new Chen.death(this));
        states.Add("block", new Chen.block(this));
        states.Add("intermediate", new intermediate(this));
        states.Add("random_move", new Chen.random_move(this));
        states.Add("attack_root", new Chen.attack_root(this));
        states.Add("turn_to_cat", new Chen.turn_to_cat(this));
        states.Add("cat_run", new Chen.cat_run(this));
        states.Add("turn_to_human_and_attack_1", new Chen.turn_to_human_and_attack_1(this));
        states.Add("turn_to_human_and_attack_2", new Chen.turn_to_human_and_attack_2(this));
        states.Add("charge_attack_part0", new Chen.charge_attack_part0(this));
        states.Add("charge_attack_part1", new Chen.charge_attack_part1(this));
        states.Add("charge_attack_part2", new Chen.charge_attack_part2(this));
        states.Add("charge_attack_part3", new Chen.charge_attack_part3(this));
        states.Add("break_donw", new Chen.break_donw(this));

        // Only direct children of each mounting point are scanned. A child with a Chen_states
        // component must also carry MountableEnemyStates, which supplies its dictionary key and
        // priority. A name already registered above makes Dictionary.Add throw.
        foreach (Transform child1 in additional_state_mounting_points)
        {
            foreach(Transform child2 in child1)
            {
                Chen.Chen_states states_gameobject = child2.GetComponent<Chen.Chen_states>();
                MountableEnemyStates props_holder = child2.GetComponent<MountableEnemyStates>();
                if (states_gameobject != null)
                {
                    priority_list.Add(props_holder.getName(), props_holder.GetPriority());
                    states.Add(props_holder.getName(), states_gameobject);
                }
            }
        }
        // The initial state is assigned directly, so its OnEnter is not called and
        // current_state_name is not set here.
        currentState = states["idle"];
    }

    public override void assgin_paramters()
    {
        col = this.gameObject.GetComponent<Collider2D>();
        // Bitmask with only the player_bullet layer's bit set. Chen_HitBox ANDs it with the bit of
        // a touching collider's layer.
        static_parameter.playerBulletLayer = 1 << LayerMask.NameToLayer("player_bullet");
        static_parameter.animator = GetComponent<Animator>();
        static_parameter.mat = GetComponent<SpriteRenderer>().material;
        // Counts overlapping flash coroutines. The mask is hidden only when the count falls back
        // to 0.
        static_parameter.show_mask = 0;
        parameter.ignore_player_bullet = false;

        // Exposes both parameter objects to the base class, which was_hit reads through the
        // superclass_base_ fields.
        superclass_base_parameter = parameter;
        superclass_base_static_parameter = static_parameter;
    }


    void Awake()
    {
     
    }

    /// <summary>
    /// Mirrors the three block marks and sets scale_unaffected's x scale to +1 when facing left and
    /// -1 otherwise, then records the facing.
    /// </summary>
    public override void flip_pub(bool left)
    {
        static_parameter.block_mark_sub.flip_sub(left);
        static_parameter.block_mark_sub1.flip_sub(left);
        static_parameter.block_mark_sub2.flip_sub(left);
        static_parameter.scale_unaffected.localScale = left ? new Vector3(1.0f, 1.0f, 1.0f) : new Vector3(-1f,1f,1f);
        parameter.face_left = left;
        
    }


    /// <summary>
    /// The chase request only succeeds while the current priority is at most 20, that is from idle,
    /// pause_then_attack, random_move, intermediate or chase.
    /// </summary>
    public override void check_for_transistion()
    {
        TransitionState("chase");
    }

    public override void TransitionState(string type)
    {
        // Refuses a lower-priority target, and refuses a repeat "attack" request while already
        // attacking so the attack is not restarted. Other same-state requests exit and re-enter
        // the state. An unknown name throws KeyNotFoundException.
        if (( (currentState.GetPriority() > states[type].GetPriority()) || ( (currentState == states["attack"])&&(type=="attack") ) ))
        {
            return;
        }

       
        if (currentState != null) currentState.OnExit();
        currentState = states[type];
        current_state_name = type;
        currentState.OnEnter();
    }

    /// <summary>
    /// Ignores priority; animation events and break-down recovery use it to force a state.
    /// </summary>
    public override void TransitionState_strong(string type)
    {
        if (currentState != null) currentState.OnExit();
        currentState = states[type];
        current_state_name = type;
        currentState.OnEnter();
    }


    public void setPosition( Vector3 pos)
    {
        this.transform.position = pos;
    }


    public Vector3 get_center()
    {
        return this.transform.position;
    }


    /// <summary>
    /// Replaces the whole velocity, vertical part included, with charge_speed in the facing
    /// direction.
    /// </summary>
    public void anim_event_charge()
    {
        if (is_face_right())
        {
            rig.velocity = Vector2.right * parameter.charge_speed;
        }
        else
        {
            rig.velocity = Vector2.left * parameter.charge_speed;
        }
    }

    public void anim_event_stop_charge()
    {
        rig.velocity = Vector2.zero;
    }

    public void anim_event_to_idle()
    {
        TransitionState_strong("idle");
    }

    public void anim_event_to_attack_root()
    {
        TransitionState_strong("attack_root");
    }

    public void anim_event_flip_to_player()
    {
        FlipTo(alice_reference.instance.transform.position);
    }
    public void anim_event_jump_in_attack()
    {
        // jump_force is given for facing right, so its x is mirrored when facing left. The attack
        // state's jumped flag is set either way.
        Vector2 jump_vel = static_parameter.jump_force;
        if (is_face_right())
        {
            rig.velocity = jump_vel;
        }
        else
        {
            jump_vel.x = -1.0f * jump_vel.x;
            rig.velocity = jump_vel;
        }
        ((Chen.attack)states["attack"]).jumped = true;
    }

    public void anim_event_shoot_card_complete()
    {
        ((Chen.turn_to_human_and_attack_2) states["turn_to_human_and_attack_2"]).complete_shoot();
    }

    /// <summary>
    /// Attack (priority 30) is only requested and is refused during higher states such as hit or
    /// block, but in_range is set regardless.
    /// </summary>
    public override void found_enemy(Collider2D col)
    {
        TransitionState("attack");
        in_range = true;
    }

    public override void lost_enemy()
    {
        in_range = false;
    }

    public void reset_settings()
    {
        reset_ignore_play_bullet();
    }


    public override void was_hit(one_time_damage_return damage_info, Collider2D col) {
        // Each bullet counts once, because its name is added to player_bullet_ls when handled and
        // later overlaps of the same bullet return here. While ignore_player_bullet is set, every
        // hit returns here.
        if (superclass_base_static_parameter.player_bullet_ls.Exists(x => x == damage_info.bullet_name) || parameter.ignore_player_bullet)
        {
            return;
        }

        // Blocking states take no damage, count no hit and show no flash. Only "block" plays the
        // child-4 sound and tells the block state about the hit. The bullet is still recorded so
        // the same bullet is not handled again.
        if (currentState == states["block"] || currentState == states["attack_after_block"])
        {
            if (currentState == states["block"])
            {
                this.transform.GetChild(4).gameObject.GetComponent<sound>().Play_music();
                ((Chen.block)states["block"]).hit();
            }

            superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);
            StartCoroutine(player_bullet_ls_bullet(damage_info));
            return;
        }

        // Drops timestamps older than sliding_window_time_hit_in_hit_state. The i-- keeps the loop
        // from skipping the element that shifts into the removed slot.
        for (int i = 0; i < time_hit.Count; i++)
        {

            if (time_hit[i] < Time.time - parameter.sliding_window_time_hit_in_hit_state)
            {
                time_hit.RemoveAt(i);
                i--;
            }
        }

        time_hit.Add(Time.time);

        // Example: with hit_time_to_enter_hit_state 3 and max_hit_in_hit_state 6, the 3rd to 5th
        // hits inside the window request "hit". The 6th hit clears the history, requests "block"
        // and returns before any damage is applied or the bullet is recorded.
        if (time_hit.Count >= parameter.hit_time_to_enter_hit_state)
        {
            if (time_hit.Count < parameter.max_hit_in_hit_state)
            {
                TransitionState("hit");
            }
            else
            {
                time_hit.Clear();
                TransitionState("block");
                return;
            }
        }

        // Feedback for a landed hit: a sound on child 3, a delayed flash, a hit pause and an
        // effect animation.
        this.transform.GetChild(3).gameObject.GetComponent<sound>().Play_music();
        StartCoroutine(show_mask_1_frame());
        attack_scene.instance.HitPause(parameter.pause_frame);
        // A shot from the left strikes the back when facing right and the front when facing left.
        // Shots from the right are the mirror case.
        if (col.gameObject.GetComponent<player_attack>().shoot_from_left())
        {
            if (is_face_right())
            {
                static_parameter.animator.Play("sound_and_effect.Chen_hit_effect1_back", -1, 0.0f);
            }
            else
            {
                static_parameter.animator.Play("sound_and_effect.Chen_hit_effect1_front", -1, 0.0f);
            }
        }
        else
        {
            if (is_face_right())
            {
                static_parameter.animator.Play("sound_and_effect.Chen_hit_effect1_front", -1, 0.0f);
            }
            else
            {
                static_parameter.animator.Play("sound_and_effect.Chen_hit_effect1_back", -1, 0.0f);
            }

        }


        superclass_base_parameter.health -= damage_info.damage;
        superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);

        // Knockback applies only if the enemy is now in the hit state. It adds hit_speed away from
        // the shooter to the current velocity.
        if (currentState == states["hit"])
        {
            if (col.gameObject.GetComponent<player_attack>().shoot_from_left())
            {
                rig.velocity = rig.velocity + Vector2.right * parameter.hit_speed;
            }
            else
            {
                rig.velocity = rig.velocity + Vector2.left * parameter.hit_speed;
            }
        }
        // Death has the highest built-in priority. On death, the player_bullet_ls_bullet coroutine
        // is not started for this bullet.
        if (superclass_base_parameter.health <= 0.0f)
        {
            TransitionState("death");
        }
        else
        {
            StartCoroutine(player_bullet_ls_bullet(damage_info));
        }
    }

    public void resotreHealth()
    {
        parameter.health = parameter.max_health;
    }

    public void shoot_card_at_player()
    {
        GameObject temp_card = static_parameter.card_pool.GetComponent<bullet_pool_base>().pop_inactive();
        temp_card.SetActive(true);
        // Aims at the position of the player's first child and sends the card along that unit
        // vector at card_speed.
        Vector2 temp_direction = (Vector2)(alice_reference.instance.transform.GetChild(0).position - transform.position).normalized;
        temp_card.GetComponent<bullet_card>().shoot(transform.position, temp_direction, parameter.card_speed);
    }


    /// <summary>
    /// Overlapping hits share one flash. For example, with two hits close together the counter goes
    /// 1 then 2; the first coroutine's end drops it to 1 so the mask stays, and the second drops it
    /// to 0 and hides it.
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

    void show_mask()
    {
        // The shader flag is 0 to show the mask and 1 to hide it.
        static_parameter.mat.SetFloat("_float_as_bool", 0);
    }

    void hide_mask()
    {
        static_parameter.mat.SetFloat("_float_as_bool", 1);
    }

    void play_sound(string name)
    {
        static_parameter.sound_player.play_music(name);
    }

    public void MoveTowards_horizontal(GameObject target, float speed)
    {
        Vector3 temp_direction = target.transform.position - transform.position;
        // Zeroing y and z makes the velocity purely horizontal with magnitude speed. A target
        // straight above or below normalizes to zero, so the enemy stops.
        temp_direction.y = 0;
        temp_direction.z = 0;
        rig.velocity = (Vector2)(temp_direction.normalized * speed);
    }

    public void MoveTowards_horizontal(Vector3 target, float speed)
    {
        Vector3 temp_direction = target - transform.position;
        temp_direction.y = 0;
        temp_direction.z = 0;
        rig.velocity = (Vector2)(temp_direction.normalized * speed);
    }

    public bool on_ground()
    {
        // True when the segment between the two ground checks touches anything on
        // ground_layer_mask.
        return Physics2D.Linecast(static_parameter.ground_check1.position, static_parameter.ground_check2.position,static_parameter.ground_layer_mask);
    }

    public void set_target_pos()
    {
        // Picks whichever mark is farther from the player; a tie picks mark1.
        if (compute_dis_2D(alice_reference.instance.transform.position, static_parameter.mark1.position) >= compute_dis_2D(alice_reference.instance.transform.position, static_parameter.mark2.position))
        {
            static_parameter.target_pos = static_parameter.mark1.position;
        }
        else
        {
            static_parameter.target_pos = static_parameter.mark2.position;
        }
    }

    public void set_target_pos(Vector3 pos)
    {
        static_parameter.target_pos = pos;
    }

    public float compute_dis_2D(Vector3 target1, Vector3 target2)
    {
        // Distance in the x-y plane, ignoring depth.
        target1.z = 0;
        target2.z = 0;
        return (target1 - target2).magnitude;
    }

    public void send_msg(string msg)
    {
        Debug.Log(msg);
    }

    public void ignore_play_bullet()
    {
        parameter.ignore_player_bullet = true;
    }
    public void reset_ignore_play_bullet()
    {
        parameter.ignore_player_bullet = false;
    }


    public void shoot_randomly()
    {
        // Fires max_random_shoot cards in the same frame. Each is rotated about z from the player
        // direction by a random angle between -max_angle and max_angle degrees.
        for (int i = 0; i < parameter.max_random_shoot; i++)
        {
            GameObject temp_card = static_parameter.card_pool.GetComponent<bullet_pool_base>().pop_inactive();
            temp_card.SetActive(true);
            Vector3 temp_direction = (alice_reference.instance.transform.GetChild(0).position - transform.position).normalized;
           
            temp_direction = Quaternion.AngleAxis(Random.Range(-1.0f * parameter.max_angle, parameter.max_angle), new Vector3(0f, 0f, 1f)) * temp_direction;
            temp_card.GetComponent<bullet_card>().shoot(transform.position, temp_direction, parameter.card_speed);
        }
    }

    public void shoot_randomly_plus_direct()
    {

        StartCoroutine(shoot_randomly_plus_direct_coroutine());
    }


    /// <summary>
    /// One card goes straight at the player, then max_random_shoot-1 spread cards follow, each
    /// after a random 0 to 0.2 s pause, for max_random_shoot cards in total. The aim is recomputed
    /// before every card, so the spread follows a moving player.
    /// </summary>
    IEnumerator shoot_randomly_plus_direct_coroutine()
    {
        GameObject temp_card1 = static_parameter.card_pool.GetComponent<bullet_pool_base>().pop_inactive();
        temp_card1.SetActive(true);
        Vector3 temp_direction1 = (alice_reference.instance.transform.GetChild(0).position - this.transform.position).normalized;
        temp_card1.GetComponent<bullet_card>().shoot(this.transform.position, temp_direction1, parameter.card_speed);
        for (int i = 0; i < parameter.max_random_shoot-1; i++)
        {
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            GameObject temp_card = static_parameter.card_pool.GetComponent<bullet_pool_base>().pop_inactive();
            temp_card.SetActive(true);
            Vector3 temp_direction = (alice_reference.instance.transform.GetChild(0).position - this.transform.position).normalized;

            temp_direction = Quaternion.AngleAxis(Random.Range(-1.0f * parameter.max_angle, parameter.max_angle), new Vector3(0f, 0f, 1f)) * temp_direction;
            temp_card.GetComponent<bullet_card>().shoot(this.transform.position, temp_direction, parameter.card_speed);
        }
    }

    public void playAnimation(string animation_name)
    {
        static_parameter.animator.Play(animation_name);
    }

    public override void weak_spot_break()
    {
        // The request goes through the priority check, so it is refused during death (50) or
        // cat_run (46).
        TransitionState("break_donw");
    }

   public bool checkExecutable()
    {
        // The enemy can be executed only while it is in the break-down state.
        return in_break_down();
    }

    public bool checkAlive()
    {
        return parameter.health > 0.0f;
    }

    public void startExecute_Pub()
    {
        ((Chen.break_donw)states["break_donw"]).inform_on_executeEnd();
        Debug.Log("no action for startExecute_Pub()");
    }

    public void endExecute_Pub()
    {
        end_weak_spot_break();
    }

    public override void end_weak_spot_break()
    {
        // After a break or an execution, forces pause_then_attack unless the enemy is dead, idle
        // or out of health.
        if ((currentState != states["death"]) && (currentState != states["idle"]) && (checkAlive()))
        {
            TransitionState_strong("pause_then_attack");
        }
    }

    public override bool in_break_down()
    {
        return currentState == states["break_donw"];
    }

   

    public void resetAttackRoot()
    {
        ((Chen.attack_root)states["attack_root"]).resetAttackRoot();
    }




}
