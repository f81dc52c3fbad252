/*
 * Drives a fresh game from World.new_game through the host with scripted input and checks Alice's
 * states, physics, minions and bars: Host.Hold, Release and Press work the keys, Host.Run and
 * Host.Step advance time, and Host.Build adds objects to the running scene. The helpers read her
 * the same way in every test: playing asks her animator, minions_out counts active children of
 * minion3_pool, highest_jump records a jump's peak. Each test ends with no_exception, because an
 * exception thrown inside a coroutine is logged, not thrown into the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = alice.StateType;

// Alice: moving, attacking, taking damage, switching, and the states other scripts put her in
public class AliceTests
{
    /// <summary>
    /// Looks at layer 0 of the animator held in static_parameter; the tests pass names both with
    /// and without the "Base Layer." prefix.
    /// </summary>
    static bool playing(alice.FSM alice, string state) => alice.static_parameter.animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>
    /// The first log line mentioning Exception becomes the failure message, so a failing test shows
    /// which exception was logged.
    /// </summary>
    static void no_exception() { var e = Host.log.FirstOrDefault(line => line.Contains("Exception")); Assert.True(e == null, e); }

    /// <summary>
    /// Moves her and clears her velocity, then gives 0.2 s for her to settle and for anything at
    /// the new place to touch her before the caller asserts.
    /// </summary>
    static void put(alice.FSM alice, float x, float y)
    {
        alice.transform.position = new Vector3(x, y, 0);
        alice.rig.velocity = Vector2.zero;
        Host.Run(0.2f);
    }

    // the basic attacks' minions that are out of their pool
    static List<GameObject> minions_out()
        => GameObject.Find("minion3_pool").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();

    /// <summary>
    /// Holds W for the given seconds, then steps until she is grounded and not rising, but never
    /// stops in the first six steps, where she may still be on the ground at takeoff; gives up
    /// after 150 steps. Returns the highest y seen, which is her start height if she never rose.
    /// </summary>
    static float highest_jump(alice.FSM alice, float hold)
    {
        float top = alice.transform.position.y;
        Host.Hold(KeyCode.W);
        Host.Run(hold);
        Host.Release(KeyCode.W);
        for (int i = 0; i < 150 && !(alice.ground() && alice.rig.velocity.y <= 0 && i > 5); i++)
        {
            Host.Step();
            top = Math.Max(top, alice.transform.position.y);
            // While she rises the jump animation must be playing.
            if (alice.rig.velocity.y > 0) Assert.True(playing(alice, "Base Layer.jump"));
        }
        // One more step after landing, so the state machine has left the jump before the caller
        // checks her state.
        Host.Step();
        return top;
    }

    // Aya as her scene holds her, standing before the fight, her hitbox told of player bullets
    static Aya_AI aya(float x)
    {
        // Host.Build runs the lambda before returning, so ai is set by the time it is returned.
        Aya_AI ai = null;
        Host.Build(() =>
        {
            var body = Scenes.child(null, "Aya", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator)).at(x, 1);
            body.tag = "enemy";
            Scenes.box(body, 0.6f, 2);
            ai = body.AddComponent<Aya_AI>();
            ai.parameter.health = ai.parameter.max_health = 100;
            ai.parameter.idle_time = 100;
            ai.parameter.hit_time_to_enter_hit_state = 10;
            ai.static_parameter.animator = body.GetComponent<Animator>();
            ai.static_parameter.playerBulletLayer = LayerMask.GetMask("player_bullet");
            ai.static_parameter.player_bullet_ls = new List<string>();
            ai.static_parameter.camera = Scenes.child(null, "Aya_camera", typeof(Rigidbody2D));
            // Her hurtbox is a Chen_HitBox whose state_manager is Aya's AI, so hits on it reach
            // Aya.
            var hitbox = Scenes.child(body, "hitbox", typeof(Chen_HitBox));
            Scenes.box(hitbox, 0.6f, 2, true);
            hitbox.GetComponent<Chen_HitBox>().state_manager = ai;
        });
        return ai;
    }

    // a skill unlocked as an event's command does it
    internal static void unlock(string skill)
    {
        GameObject g = null;
        Host.Build(() => g = Scenes.child(null, "unlock_" + skill, typeof(command_unlockSkill)));
        g.GetComponent<command_unlockSkill>().new_skill_name = skill;
        // Called directly, with no event around it.
        g.GetComponent<command_unlockSkill>().execute();
    }

    [Fact]
    public void she_walks_turns_jumps_crouches_and_drops_through_a_one_way_platform()
    {
        // World.new_game gives Alice's state machine, standing at x 0.
        var alice = World.new_game();
        Host.Hold(KeyCode.D);
        Host.Run(0.6f);
        Assert.True(alice.transform.position.x > 1);
        // capped at walk_speed in FixedUpdate, before the step adds that update's push
        Assert.InRange(alice.rig.velocity.x, 4.5f, alice.parameter.walk_speed + 60 * Time.fixedDeltaTime);
        Assert.True(playing(alice, "Base Layer.run"));
        // localScale.x shows which way she faces: 3 to the right, -3 to the left.
        Assert.Equal(3, alice.transform.localScale.x);

        Host.Release(KeyCode.D);
        Host.Hold(KeyCode.A);
        Host.Run(0.6f);
        Host.Release(KeyCode.A);
        Assert.True(alice.rig.velocity.x < 0);
        Assert.Equal(-3, alice.transform.localScale.x);
        Assert.False(alice.parameter.face_right);

        // 0.75 is her height standing on the floor, as the later landing checks expect.
        put(alice, 0, 0.75f);
        float full = highest_jump(alice, 0.6f);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.Equal(0.75f, alice.transform.position.y, 1);
        float cut = highest_jump(alice, 0.05f);
        // A 0.6 s hold must peak more than 4 above the start and a 0.05 s tap at least 2 lower, so
        // the height depends on how long W is held.
        Assert.True(full > 4 && cut < full - 2, $"{full} {cut}");

        Host.Hold(KeyCode.S);
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
        // Holding S crouches her; with D held too she stays still.
        Assert.Equal(State.squad, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.squad"));
        Assert.Equal(0, alice.rig.velocity.x);
        Host.Release(KeyCode.S);
        Host.Release(KeyCode.D);
        Host.Run(0.5f);

        Host.Build(() =>
        {
            var platform = Scenes.child(null, "platform").at(8, 2.9f);
            platform.layer = LayerMask.NameToLayer("one_way_platform");
            Scenes.box(platform, 4, 0.2f);
        });
        put(alice, 8, 3.8f);
        Host.Run(0.5f);
        // The platform is 0.2 thick at y 2.9, so its top is at 3.0, and standing on it puts her at
        // 3.0 + 0.75 = 3.75.
        Assert.Equal(3.75f, alice.transform.position.y, 1);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        // Holding S on a one-way platform lets her fall through it to the floor at 0.75.
        Host.Hold(KeyCode.S);
        Host.Run(2.5f);
        Assert.Equal(0.75f, alice.transform.position.y, 1);
        Assert.True(alice.ground());
        no_exception();
    }

    [Fact]
    public void left_clicks_on_the_ground_run_the_combo_a_w_cancels_it_and_a_hit_on_aya_refills_mp()
    {
        var alice = World.new_game();
        // Aya stands at x 3, in reach of the combo's minions.
        var target = aya(3);
        // the pos minions waiting in their pool follow Alice's attacks
        var follower = UnityEngine.Object.FindObjectOfType<pos_minion_pool>().transform.GetChild(0).GetComponent<follow_attack_minion>();
        // The attacker objects of her curve-moving minions, which the first click turns on.
        var strikers = alice.GetComponentsInChildren<minion_move_by_curve>().Select(m => m.attacker).ToList();
        // MP below full, so a refill from hitting Aya can be seen.
        alice.parameter.MP = 50;
        Host.Run(0.5f);

        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.attack, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.basic_attack2"));
        Assert.Equal(2, minions_out().Count);
        // follow_attack_minion.attacked sets the next attack time to now plus attack_interval, so
        // this shows the follower joined the attack.
        Assert.True(follower.get_next_attack_time() > Time.time);
        Assert.All(strikers, s => Assert.True(s.activeSelf));

        // the second click after the first window: the next launcher, whose hit has three minions
        Host.Run(0.25f);
        Host.Press(KeyCode.Mouse0);
        // The second hit's three minions join the first hit's two still out: 2 + 3 = 5.
        Assert.Equal(5, minions_out().Count);
        float farthest = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            // The farthest x any out minion has reached so far; they must pass x 3, where Aya
            // stands, before all return to the pool.
            farthest = minions_out().Select(m => m.transform.position.x).Append(farthest).Max();
        }
        Assert.True(farthest > 3, $"{farthest}");
        Assert.Empty(minions_out());
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.True(target.parameter.health < 100);
        Assert.True(alice.parameter.MP > 50);

        // the first hit fired again and again before its minions are back: each shot sends its own out, as many
        // as the pool holds, and all come back
        var first = alice.transform.GetChild(4).GetChild(0).GetComponent<basic_attack2>();
        for (int i = 0; i < 6; i++) first.shoot(Vector3.zero, Vector3.right);
        // Six shots of two ask for 12 minions, but only 10 are out.
        Assert.Equal(10, minions_out().Count);
        Host.Run(1);
        Assert.Empty(minions_out());

        // a pause longer than attackModeResetTime starts the combo again: two minions each time
        Host.Run(1);
        Host.Press(KeyCode.Mouse0);
        Host.Run(1);
        Host.Press(KeyCode.Mouse0);
        // Each click after a 1 s pause is the first hit again, and the earlier click's minions are
        // back by then, so only two are out.
        Assert.Equal(2, minions_out().Count);
        Host.Press(KeyCode.W);
        Assert.Equal(State.jump_attack, alice.currentState_name);
        Assert.True(alice.rig.velocity.y > 0);
        // Only the jump attack's own minions are out, so the W gave the combo's two back to the
        // pool.
        Assert.Equal(alice.static_parameter.jump_attack_launcher.minion_num, minions_out().Count);
        no_exception();
    }

    [Fact]
    public void a_left_click_in_the_air_fires_the_jump_attack_until_she_lands()
    {
        var alice = World.new_game();
        // The W held for 0.2 s takes her into the first jump.
        Host.Press(KeyCode.W, 0.2f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.jump_attack, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.jump_attack"));
        Assert.Equal(3, minions_out().Count);
        Host.Run(0.1f);
        var center = alice.static_parameter.alice_center.position;
        // She faces right from the start, so after 0.1 s every minion is more than 0.5 to the
        // right of her center.
        Assert.All(minions_out(), m => Assert.True(m.transform.position.x - center.x > 0.5f));

        Host.Run(0.4f);
        Assert.Empty(minions_out());
        // The minions are all back, yet she stays in jump_attack until she lands.
        Assert.Equal(State.jump_attack, alice.currentState_name);
        for (int i = 0; i < 200 && !alice.ground(); i++) Host.Step();
        // One step after touching the ground lets the state return to idle_and_walk.
        Host.Step();
        Assert.Equal(State.idle_and_walk, alice.currentState_name);

        // quick clicks: an air attack just before landing, then the combo as fast as it goes, whose second hit
        // comes as the air minions head back: eight out at once
        Host.Run(1);
        Host.Press(KeyCode.W, 0.2f);
        // Steps until she is falling, below y 1 and not yet grounded, so the clicks come just
        // before she lands.
        for (int i = 0; i < 200 && (alice.rig.velocity.y >= 0 || alice.transform.position.y > 1 || alice.ground()); i++) Host.Step();
        for (int i = 0; i < 30; i++) Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.attack, alice.currentState_name);
        no_exception();
    }

    [Fact]
    public void an_enemy_bullet_hurts_knocks_back_and_makes_her_flash_while_the_bars_show_hp_and_mp()
    {
        var alice = World.new_game();
        Host.Build(() =>
        {
            // An enemy bullet dealing 20, standing at her height just to her right.
            var bullet = Scenes.child(null, "bullet", typeof(basic_bullet1)).at(2, 0.75f);
            bullet.layer = LayerMask.NameToLayer("enemy_bullet");
            bullet.GetComponent<basic_bullet1>().damage = 20;
            Scenes.box(bullet, 0.5f, 0.5f, true);
        });
        // Putting her at x 1.5 makes her touch the bullet.
        put(alice, 1.5f, 0.75f);

        // 100 − 20 = 80.
        Assert.Equal(80, alice.parameter.health);
        Assert.Equal(State.hit, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.hit"));
        // She is thrown left, away from the bullet on her right, while still facing it.
        Assert.True(alice.rig.velocity.x < 0);
        Assert.True(alice.parameter.face_right);
        Assert.True(alice.parameter.invincible);
        Assert.True(common_sound_reference.instance.string2music.dict["alice_hurt"].GetComponent<AudioSource>().isPlaying);
        var ui = UnityEngine.Object.FindObjectOfType<UI_reference>().transform;
        var hp = ui.Find("health_bar").GetComponent<health_bar>();
        // The bar is health over maximum: 80 / 100 = 0.8.
        Assert.Equal(0.8f, hp.hp_image.fillAmount, 3);

        var alphas = new HashSet<float>();
        for (int i = 0; i < 40; i++)
        {
            Host.Step();
            alphas.Add(alice.Sp.color.a);
        }
        // Over 40 frames of invincibility her sprite alpha takes both 0.5 and 1, so she flashes.
        Assert.Contains(0.5f, alphas);
        Assert.Contains(1f, alphas);
        Assert.True(alice.transform.position.x < 0.5f);
        Host.Run(1);
        Assert.False(alice.parameter.invincible);
        Assert.Equal(1, alice.Sp.color.a);
        // No second hit is taken.
        Assert.Equal(80, alice.parameter.health);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);

        var mp = alice.static_parameter.MP_script;
        mp.minus_MP(30);
        Host.Step();
        // MP starts full at 100, so taking 30 leaves a bar of 70 / 100 = 0.7.
        Assert.Equal(0.7f, mp.mp_image.fillAmount, 3);
        mp.add_refill_MP(20);
        Host.Step();
        // The refill mark shows where MP will reach: 70 + 20 = 90, a fill of 0.9.
        Assert.Equal(0.9f, mp.mp_refill_image.fillAmount, 2);
        Host.Run(1);
        // The refill is paid in over time: one second in, MP is between 75 and 85.
        Assert.InRange(alice.parameter.MP, 75, 85);
        Host.Run(1.5f);
        // After 2.5 s in all it stops at the mark, 90, and goes no further.
        Assert.Equal(90, alice.parameter.MP, 3);
        Assert.Equal(0.9f, mp.mp_image.fillAmount, 2);
        mp.add_MP(50);
        Host.Step();
        // 90 + 50 would be 140; MP stops at 100 and the bar at 1.
        Assert.Equal(100, alice.parameter.MP);
        Assert.Equal(1, mp.mp_image.fillAmount);
        no_exception();
    }

    [Fact]
    public void using_a_placed_pos_minion_switches_places_and_a_click_once_unlocked_makes_the_switch_attack()
    {
        var alice = World.new_game();
        // The switch attack helper, the second child of her fourth child; its pool holds the ring
        // minions checked later.
        var helper = alice.transform.GetChild(3).GetChild(1).GetComponent<switch_attack_helper>();
        static_minion_pos_minion crystal = null;
        Host.Build(() =>
        {
            // A placed pos minion at (4, 3) with no gravity, ready to be used.
            var placed = Scenes.child(null, "pos_minion", typeof(Rigidbody2D), typeof(SpriteRenderer)).at(4, 3);
            placed.GetComponent<Rigidbody2D>().gravityScale = 0;
            Scenes.box(placed, 0.3f, 0.3f, true);
            crystal = placed.AddComponent<static_minion_pos_minion>();
            crystal.alice_center = alice.static_parameter.alice_center.gameObject;
            crystal.available_for_use = true;
        });
        Host.Step();

        crystal.use_minion();
        Assert.Equal(State.switching, alice.currentState_name);
        Host.Press(KeyCode.Mouse0);
        // Before switch_attack is unlocked, a click during the switch changes nothing.
        Assert.Equal(State.switching, alice.currentState_name);
        Assert.True(alice.static_parameter.mark_adder.activeSelf);
        Assert.True(playing(alice, "Base Layer.switch"));
        for (int i = 0; i < 60 && alice.currentState_name == State.switching; i++) Host.Step();
        Assert.True((alice.transform.position - new Vector3(4, 3, 0)).magnitude < 0.6f, $"{alice.transform.position}");
        // She and the minion traded places: she is near (4, 3), and the minion near her old spot
        // at (0, 0.75).
        Assert.True((crystal.transform.position - new Vector3(0, 0.75f, 0)).magnitude < 0.6f, $"{crystal.transform.position}");
        Assert.Equal(State.fly_after_switch, alice.currentState_name);
        Assert.False(alice.static_parameter.mark_adder.activeSelf);
        Host.Step();
        // One step after the switch, fly_after_switch has set her gravity to float_portion.
        Assert.Equal(alice.parameter.float_portion, alice.rig.gravityScale);
        Host.Run(0.35f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        // 0.35 s later she is in jump_1 with normal gravity.
        Assert.Equal(1, alice.rig.gravityScale);
        for (int i = 0; i < 300 && alice.currentState_name != State.idle_and_walk; i++) Host.Step();

        // once unlocked, a click while switching is the switch attack; the minion is placed up ahead again
        Assert.False(alice.parameter.switch_attack_unlocked);
        unlock("switch_attack");
        Assert.True(alice.parameter.switch_attack_unlocked);
        // The minion is placed 4 to the right of her and 2.25 above her.
        crystal.transform.position = alice.transform.position + new Vector3(4, 2.25f, 0);
        crystal.use_minion();
        Host.Step();
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.switch_attack, alice.currentState_name);
        Assert.Equal(0, alice.rig.gravityScale);
        // No gravity, and speed no more than switch_attack_max_speed, allowing 1e-3 for float
        // error.
        Assert.True(alice.rig.velocity.magnitude <= alice.parameter.switch_attack_max_speed + 1e-3f);
        var ring = helper.pool.GetComponentsInChildren<minion5_switch_attack>().ToList();
        Assert.Equal(4, ring.Count);
        Host.Run(0.1f);
        var center = world_reference.get_player_pos();
        // After 0.1 s all four ring minions are between 1 and 2.5 from her.
        Assert.All(ring, m => Assert.InRange((m.transform.position - center).magnitude, 1, 2.5f));
        // she rides on for what was left of the switch, then for the switch attack's own time
        Host.Run(0.25f);
        Assert.Equal(State.switch_attack, alice.currentState_name);
        Host.Run(0.55f);
        Assert.Equal(State.fly_after_switch, alice.currentState_name);
        // then the ring closes back on her and into its pool
        float spread = 0;
        for (int i = 0; i < 120 && ring.Any(m => m.gameObject.activeSelf); i++)
        {
            // Measured before each step, so the last value is the ring's spread in the frame
            // before its last minion went inactive.
            spread = ring.Max(m => (m.transform.position - world_reference.get_player_pos()).magnitude);
            Host.Step();
        }
        Assert.True(spread < 0.5f, $"{spread}");
        Assert.All(ring, m => Assert.False(m.gameObject.activeSelf));
        no_exception();
    }

    [Fact]
    public void pause_wind_and_quick_cast_skills_put_her_in_their_states_and_take_her_out()
    {
        var alice = World.new_game();
        var quick = alice.static_parameter.skill_cast_script;
        // The triangle attack, the second child of the cast script's second child; the test counts
        // the active objects in its pool.
        var triangle = quick.transform.GetChild(1).GetChild(1).GetComponent<triangle_attack>();
        var heal = alice.static_parameter.healing_script;
        command_pause_player pause = null;
        wind_field wind = null;
        Host.Build(() =>
        {
            pause = Scenes.child(null, "pause_player", typeof(command_pause_player)).GetComponent<command_pause_player>();
            var room = Scenes.child(null, "wind_field", typeof(Animator)).at(0, 3);
            // A 30 by 8 room centered at (0, 3), which holds her wherever she walks in this test.
            Scenes.box(room, 30, 8, true);
            wind = room.AddComponent<wind_field>();
            wind.animator = room.GetComponent<Animator>();
            wind.umbrella_minion = Scenes.child(null, "umbrella");
            wind.special_state_for_alice = Scenes.child(room, "blown_up_Alice", typeof(Aya.blown_up_Alice)).GetComponent<Aya.blown_up_Alice>();
            wind.special_state_for_alice.block_hint = Scenes.child(null, "block_hint");
            wind.special_state_for_alice.wind_field_script = wind;
            // 0.4 s in Aya's state before she is let go.
            wind.special_state_for_alice.blown_up_tot_t = 0.4f;
        });
        Host.Step();

        // a conversation's command pauses her: the keys do nothing until it lets her go
        pause.pause = true;
        pause.execute();
        Assert.Equal(State.pause, alice.currentState_name);
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
        // Her x stays at 0 to two decimals while D is held.
        Assert.Equal(0, alice.transform.position.x, 2);
        pause.pause = false;
        pause.execute();
        Host.Run(0.3f);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.True(alice.transform.position.x > 0.1f);
        Host.Release(KeyCode.D);
        Host.Run(0.5f);

        // Aya's wind: a weak blow floats her in blown_up, a strong one in Aya's own state, then blown_up
        wind.blowPlayer(alice.gameObject, new Vector2(1, 1), 6, false);
        Assert.Equal(State.blown_up, alice.currentState_name);
        Host.Step();
        // One step later her gravity is float_portion, as after a switch.
        Assert.Equal(alice.parameter.float_portion, alice.rig.gravityScale);
        Host.Run(0.5f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        for (int i = 0; i < 300 && !alice.ground(); i++) Host.Step();
        wind.blowPlayer(alice.gameObject, new Vector2(-1, 1), 6, true);
        Assert.Equal(State.extra, alice.currentState_name);
        // The state she is in is the wind field's own blown_up_Alice object.
        Assert.Same(wind.special_state_for_alice, alice.currentState);
        Assert.True(wind.special_state_for_alice.block_hint.activeSelf);
        Host.Run(0.45f);
        // After 0.45 s, past the 0.4 s set above, she is in blown_up and the block hint is hidden.
        Assert.Equal(State.blown_up, alice.currentState_name);
        Assert.False(wind.special_state_for_alice.block_hint.activeSelf);
        for (int i = 0; i < 300 && alice.currentState_name != State.idle_and_walk; i++) Host.Step();

        // the triangle attack, cast with a right click toward the mouse: she leaps back, invincible, then falls
        unlock("triangle_attack");
        Host.Run(0.1f);
        // The mouse is put 3 to her right on screen.
        Host.mouse_position = Camera.main.WorldToScreenPoint(alice.transform.position + new Vector3(3, 0, 0));
        Host.Press(KeyCode.Mouse1);
        Assert.Equal(State.triangle_attack_state, alice.currentState_name);
        Assert.True(alice.parameter.invincible);
        // She leaps up and to the left, away from the mouse.
        Assert.True(alice.rig.velocity.x < 0 && alice.rig.velocity.y > 0);
        Assert.Equal(90, alice.parameter.MP);
        // The cast brings three objects out of the triangle's pool.
        Assert.Equal(3, triangle.pool.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Host.Run(0.6f);
        Assert.NotEqual(State.triangle_attack_state, alice.currentState_name);
        Assert.False(alice.parameter.invincible);
        for (int i = 0; i < 300 && alice.currentState_name != State.idle_and_walk; i++) Host.Step();

        // healing: A or D cancels it with no heal; left alone it heals and lets her go
        unlock("heal_magic");
        Host.Run(0.1f);
        alice.parameter.health = 50;
        Host.Press(KeyCode.Mouse1);
        Assert.Equal(State.healing, alice.currentState_name);
        Assert.True(heal.indicator.activeSelf);
        Host.Press(KeyCode.D);
        // Pressing D cancels healing at once and hides its indicator.
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.False(heal.indicator.activeSelf);
        Host.Run(0.5f);
        // The cancelled cast healed nothing.
        Assert.Equal(50, alice.parameter.health);
        // 7 MP pays its cost of 5, though it heals 10
        alice.parameter.MP = 7;
        Host.Press(KeyCode.Mouse1);
        Assert.True(playing(alice, "healing"));
        Host.Run(0.25f);
        // After 0.25 s health is 50 + 10 = 60 while she is still healing.
        Assert.Equal(60, alice.parameter.health);
        Assert.Equal(State.healing, alice.currentState_name);
        Host.Run(0.25f);
        // By 0.5 s the heal is over and she is free.
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        no_exception();
    }
}
