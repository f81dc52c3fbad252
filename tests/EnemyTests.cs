/*
 * Runs enemies through Host's simulated frames and checks their state names, animator states,
 * health, positions and pooled objects. Each test starts from World.new_game or World.reset and
 * builds enemies with the statically imported Enemies helpers. It then moves Alice, calls
 * animation-event methods by hand, or applies slashes, and checks the state machine after each
 * step. Calling the events by hand lets a test fix the exact order of transitions. Time passes
 * only through Host.Run and Host.Step, so every timing check is in simulated seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Enemies;

// the other enemies: the katana elf and minion, the mounted-state enemies and their damage, arrows, the old shooter, helpers
public class EnemyTests
{
    /// <summary>
    /// Reads layer 0 of the component's own Animator. IsName matches either a full path such as
    /// "Base Layer.lv1_katana" or a bare state name such as "walk", so both forms appear below.
    /// </summary>
    static bool playing(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]
    public void elf_sees_alice_and_runs_its_sequence_of_slash_chase_block_and_cards_at_her()
    {
        // The elf starts at x 4. With Alice not placed near it, half a second must leave it where
        // it was, to two decimals.
        var alice = World.new_game();
        var elf = Enemies.elf(4);
        Host.Run(0.5f);
        Assert.Equal(4, elf.transform.position.x, 2);

        // With Alice at 3, one unit to its left, it goes straight to attack with the katana clip.
        // Calling the charge event by hand gives it a negative x velocity, toward her, and
        // stop_charge is called before the test moves on.
        put(alice, 3);
        Assert.Equal("attack", elf.current_state_name);
        Assert.True(playing(elf, "Base Layer.lv1_katana"));
        elf.anim_event_charge();
        Assert.True(elf.rig.velocity.x < 0);
        elf.anim_event_stop_charge();

        // Alice is moved to -4, out of reach, before the clip returns to the attack root, so that
        // return picks chase. Half a second of chasing brings the elf left of 3.5.
        put(alice, -4);
        elf.anim_event_to_attack_root();
        Host.Run(0.5f);
        Assert.Equal("chase", elf.current_state_name);
        Assert.True(elf.transform.position.x < 3.5f);

        // With Alice back within one unit, the next five returns to the attack root must give
        // exactly this order. Each state is read right after the call and before the frame step,
        // so the list shows what each return chose.
        put(alice, elf.transform.position.x - 1);
        Assert.Equal("attack", elf.current_state_name);
        var seen = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            elf.anim_event_to_attack_root();
            seen.Add(elf.current_state_name);
            Host.Step();
        }
        Assert.Equal(new[] { "chase", "block", "chase", "card_attack", "card_attack" }, seen);

        // The card is the first child of the pool held in the static parameters. After 0.5 s Alice
        // is at 90 health and the card object is inactive again.
        elf.shoot_card_at_player();
        var card = elf.static_parameter.card_pool.transform.GetChild(0).gameObject;
        Host.Run(0.5f);
        Assert.Equal(90, alice.parameter.health);
        Assert.False(card.activeSelf);
    }

    [Fact]
    public void elf_hits_flash_pause_and_push_it_into_hit_then_block_a_counter_and_death()
    {
        World.new_game();
        var elf = Enemies.elf(6);
        Host.Step();
        // The material is fetched after one frame and kept. In these checks, _float_as_bool on it
        // reads 0 during the hit flash and 1 outside it.
        var mat = elf.GetComponent<SpriteRenderer>().material;

        // A first 10-damage slash leaves health at 90, sets Time.timeScale to 0 for the hit pause
        // and starts the sound on child 3. After 0.1 s the time scale is 1 while the flash still
        // reads 0; 0.3 s later it reads 1.
        slash(elf.transform.position, 10);
        Assert.Equal(90, elf.parameter.health);
        Assert.Equal(0, Time.timeScale);
        Assert.True(elf.transform.GetChild(3).GetComponent<AudioSource>().isPlaying);
        Host.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, mat.GetFloat("_float_as_bool"));
        Host.Run(0.3f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));

        // The second slash inside the window sends it into hit with x velocity 3. Two more slashes
        // 0.1 s apart follow. Four slashes of 10 leave 70, so the one that turned it to block cost
        // nothing.
        slash(elf.transform.position, 10);
        Assert.Equal("hit", elf.current_state_name);
        Assert.Equal(3, elf.rig.velocity.x, 2);
        Host.Run(0.1f);
        slash(elf.transform.position, 10);
        Host.Run(0.1f);
        slash(elf.transform.position, 10);
        Assert.Equal("block", elf.current_state_name);
        Assert.Equal(70, elf.parameter.health);

        // While it blocks, two slashes play the sound on child 4. One frame later it counters with
        // the counter-attack clip, and health is still 70.
        Host.Run(0.1f);
        slash(elf.transform.position, 10);
        slash(elf.transform.position, 10);
        Assert.True(elf.transform.GetChild(4).GetComponent<AudioSource>().isPlaying);
        Host.Step();
        Assert.Equal("attack_after_block", elf.current_state_name);
        Assert.True(playing(elf, "Base Layer.lv1_katana_counter_attack"));
        Assert.Equal(70, elf.parameter.health);

        // The idle event ends the counter, so the hit window is tested from idle.
        elf.anim_event_to_idle();
        Host.Run(0.1f);
        // two hits push it into hit; once both are out of the window, a third counts alone
        slash(elf.transform.position, 10);
        Host.Run(0.1f);
        slash(elf.transform.position, 10);
        Assert.Equal("hit", elf.current_state_name);
        Host.Run(2.5f);
        slash(elf.transform.position, 10);
        Assert.NotEqual("hit", elf.current_state_name);
        Host.Run(0.1f);
        // A 100-damage slash takes it to death from whatever health is left. Child 1 comes on at
        // once and the object is inactive 0.6 s later.
        slash(elf.transform.position, 100);
        Assert.Equal("death", elf.current_state_name);
        Assert.True(elf.transform.GetChild(1).gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.False(elf.gameObject.activeSelf);
    }

    [Fact]
    public void takana_patrols_turns_to_the_back_eye_chases_and_slashes()
    {
        var alice = World.new_game();
        put(alice, -10);
        // Alice is put at -10 first, out of its way. Built at 4 with the other arguments 2 and 6,
        // it is at x 2 after 1.5 s. Two seconds later it faces right beyond 3, so it turned at 2
        // and walked back.
        var t = takana(4, 2, 6);
        Host.Run(1.5f);
        Assert.Equal(2, t.transform.position.x, 1);
        Host.Run(2);
        Assert.True(t.is_face_right());
        Assert.True(t.transform.position.x > 3);

        // Alice 1.5 units behind it, while it faces right, starts its turning state. 0.4 s later
        // it faces left and chases.
        put(alice, t.transform.position.x - 1.5f);
        Assert.Equal("turning", t.current_state_name);
        Host.Run(0.4f);
        Assert.False(t.is_face_right());
        Assert.Equal("chase", t.current_state_name);
        // Up to 60 frames of chase run, and the loop ends as soon as the state changes. That
        // change must be attack, with child 3's first child switched on at once, child 0 on 0.15 s
        // in and off again 0.25 s later.
        for (int i = 0; i < 60 && t.current_state_name == "chase"; i++) Host.Step();
        Assert.Equal("attack", t.current_state_name);
        Assert.True(playing(t, "Base Layer.katana_attack"));
        Assert.True(t.transform.GetChild(3).GetChild(0).gameObject.activeSelf);
        Host.Run(0.15f);
        Assert.True(t.transform.GetChild(0).gameObject.activeSelf);
        Host.Run(0.25f);
        Assert.False(t.transform.GetChild(0).gameObject.activeSelf);

        // Once Alice is moved to -4, it has stopped chasing after 1.5 s and stays right of 0.
        put(alice, -4);
        Host.Run(1.5f);
        Assert.NotEqual("chase", t.current_state_name);
        Assert.True(t.transform.position.x > 0);
    }

    [Fact]
    public void takana_is_knocked_back_when_hit_and_dies_at_zero()
    {
        World.new_game();
        var t = takana(4, 2, 6);
        // A long idle_time keeps it standing, so only the knockback moves it.
        t.parameter.idle_time = 100;
        Host.Step();
        // Slashed for 10 at 0.3 left of its centre, it drops to 20 and enters hit while the
        // animator plays the state named death. 0.3 s later it has been pushed right past 4.3,
        // away from the slash.
        slash(t.transform.position - Vector3.right * 0.3f, 10);
        Assert.Equal(20, t.parameter.health);
        Assert.Equal("hit", t.current_state_name);
        Assert.True(playing(t, "Base Layer.death"));
        Host.Run(0.3f);
        Assert.True(t.transform.position.x > 4.3f);

        // 30 damage from 20 reaches zero: it goes to death, child 1 is shown and the object is
        // inactive 0.6 s later.
        slash(t.transform.position, 30);
        Assert.Equal("death", t.current_state_name);
        Assert.True(t.transform.GetChild(1).gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.False(t.gameObject.activeSelf);
    }

    [Fact]
    public void walker_idles_walks_at_alice_attacks_and_fades_out_backing_away()
    {
        var alice = World.new_game();
        var w = walker(6);
        // Its AnimatorContoller child lets the test fire the "slash" command and the
        // "attack_root-true" transition itself.
        var clip = w.GetComponentInChildren<AnimatorContoller>();
        var slash_box = w.transform.Find("slash_box").gameObject;
        // It stays idle at 6 for a full second without moving.
        Host.Run(1);
        Assert.Equal("idle", w.current_state_name);
        Assert.Equal(6, w.transform.position.x, 2);

        // Alice at 3 sets it walking, and up to 120 frames pass until it leaves move. It must then
        // attack from under x 4.5 with its height kept at 0.5.
        put(alice, 3);
        Assert.Equal("move", w.current_state_name);
        Assert.True(playing(w, "walk"));
        for (int i = 0; i < 120 && w.current_state_name == "move"; i++) Host.Step();
        Assert.Equal("attack", w.current_state_name);
        Assert.True(w.transform.position.x < 4.5f);
        Assert.Equal(0.5f, w.transform.position.y, 2);
        // The slash command shows slash_box, and the attack-root transition leaves it in attack.
        clip.call_command("slash");
        Assert.True(slash_box.activeSelf);
        clip.TransitionState("attack_root-true");
        Assert.Equal("attack", w.current_state_name);

        // One 10-damage slash kills it. 0.4 s into death its sprite alpha is between 0.1 and 0.9,
        // and it has backed more than 0.2 right of where it was hit. After 0.8 s more, w == null
        // holds through Unity's equality for destroyed objects.
        float x = w.transform.position.x;
        slash(w.transform.position, 10);
        Assert.Equal("death", w.current_state_name);
        Host.Run(0.4f);
        float alpha = w.GetComponent<SpriteRenderer>().color.a;
        Assert.InRange(alpha, 0.1f, 0.9f);
        Assert.True(w.transform.position.x > x + 0.2f);
        Host.Run(0.8f);
        Assert.True(w == null);
    }

    [Fact]
    public void player_bullet_takes_hp_once_flashes_shows_the_hit_on_its_side_and_goes_to_hit_then_death()
    {
        World.new_game();
        // A generic Lv1Katana_AI is built at 4 with the simple physics and hit managers. The last
        // argument is its health, 30, since the first hit leaves 20.
        var e = enemy<Lv1Katana_AI>(4, typeof(simplePhysicsManager), typeof(simpleHitManager), 30);
        Host.Build(() =>
        {
            // The hit state idles 0.5 s before going back to idle. Death idles 100 s, so the enemy
            // stays in death for the last check.
            state<SimpleStateIdle>(e, "hit", 30, "idle").idle_time = 0.5f;
            state<SimpleStateIdle>(e, "death", 50).idle_time = 100;
        });
        Host.Step();
        var mat = e.GetComponent<SpriteRenderer>().material;
        var effect = e.transform.GetChild(2);

        // The first slash takes health from 30 to 20 and the flash reads 0. The effect on child 2
        // plays hit_effect with a positive x scale, yet one hit leaves the state at idle. After
        // 0.2 s the flash reads 1.
        slash(e.transform.position, 10);
        Assert.Equal(20, e.shared_parameter.health);
        Assert.Equal(0, mat.GetFloat("_float_as_bool"));
        Assert.True(playing(effect, "hit_effect"));
        Assert.True(effect.localScale.x > 0);
        Assert.Equal("idle", e.current_state_name);
        Host.Run(0.2f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));

        // From the other side (-1) the effect's x scale turns negative, and this second hit enters
        // hit. A third slash takes 10 to 0 and the enemy goes to death.
        slash(e.transform.position, 10, -1);
        Assert.Equal(10, e.shared_parameter.health);
        Assert.True(effect.localScale.x < 0);
        Assert.Equal("hit", e.current_state_name);
        slash(e.transform.position, 10);
        Assert.Equal(0, e.shared_parameter.health);
        Assert.Equal("death", e.current_state_name);
    }

    [Fact]
    public void weak_spot_blocks_the_wrong_side_hurts_from_the_right_one_and_breaks()
    {
        World.new_game();
        var e = enemy<Lv1Katana_AI>(4, typeof(simplePhysicsManager), typeof(HitManger_WithWeakSpot), 100);
        var hm = (HitManger_WithWeakSpot)e.hitManager;
        var effects = new GameObject[3];
        Host.Build(() =>
        {
            // The weak spot faces along from_left, a vector of (1, 0), within 45 degrees, and two
            // hits inside its 2 s record break it. With only_weak_spot set and 10 hits needed for
            // the hit state, only the spot's outcomes show in this test.
            var spot = Scenes.child(e.gameObject, "weak_spot", typeof(SingleWeakSpot_InHitManager)).GetComponent<SingleWeakSpot_InHitManager>();
            spot.angle_target = Scenes.child(spot.gameObject, "from_left", typeof(scale_affected_vector)).at(1, 0).GetComponent<scale_affected_vector>();
            spot.max_angle_from_center = 45;
            spot.hit_times_required = 2;
            spot.record_time = 2;
            hm.weak_spot_container = spot.transform;
            hm.only_weak_spot = true;
            hm.hit_time_to_enter_hit_state = 10;
            hm.hit_break_name = "break";
            state<SimpleStateIdle>(e, "break").idle_time = 100;
            // Each outcome container holds a show command for one effect that starts hidden: 0 for
            // blocked, 1 for hit but not broken, 2 for broken.
            var shows = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                effects[i] = Scenes.child(e.gameObject, "effect" + i);
                effects[i].SetActive(false);
                shows[i] = Scenes.child(e.gameObject, "show" + i, typeof(command_set_active)).transform;
                shows[i].GetComponent<command_set_active>().targe_object = effects[i];
            }
            hm.blocked_effect_container = shows[0];
            hm.hitButNotBroke_effect_container = shows[1];
            hm.broke_effect_container = shows[2];
        });
        Host.Step();

        // From the -1 side the hit is blocked: health stays 100 and effect 0 shows. From the
        // default side the first hit costs 10 and shows effect 1. The second, inside the 2 s
        // record, costs 10, shows effect 2 and enters break.
        slash(e.transform.position, 10, -1);
        Assert.Equal(100, e.shared_parameter.health);
        Assert.True(effects[0].activeSelf);
        slash(e.transform.position, 10);
        Assert.Equal(90, e.shared_parameter.health);
        Assert.True(effects[1].activeSelf);
        Assert.False(effects[2].activeSelf);
        slash(e.transform.position, 10);
        Assert.Equal(80, e.shared_parameter.health);
        Assert.True(effects[2].activeSelf);
        Assert.Equal("break", e.current_state_name);

        // Once the spot is disabled, a hit from the side that was blocked costs 10 too, taking
        // health from 80 to 70.
        hm.disableWeakSpot();
        slash(e.transform.position, 10, -1);
        Assert.Equal(70, e.shared_parameter.health);
    }

    [Fact]
    public void damage_dummy_shows_the_damage_taken_and_t_resets_it()
    {
        World.new_game();
        // The dummy has 1000 health and needs 100 hits for the hit state, so it just absorbs
        // damage here.
        var dummy = enemy<DamageTester_enemyAI>(4, typeof(simplePhysicsManager), typeof(DamgeTester_hitManager), 1000);
        Host.Build(() =>
        {
            dummy.damage_text = Scenes.child(null, "damage", typeof(RectTransform)).AddComponent<Text>();
            dummy.hitManager.GetComponent<DamgeTester_hitManager>().hit_time_to_enter_hit_state = 100;
        });
        Host.Step();
        // 10 and 25 add up to 35 in the text. Pressing T sets the shown total back to 0.
        slash(dummy.transform.position, 10);
        slash(dummy.transform.position, 25);
        Assert.Equal("damge: 35", dummy.damage_text.text);
        Host.Press(KeyCode.T);
        Assert.Equal("damge: 0", dummy.damage_text.text);
    }

    [Fact]
    public void archer_charges_shows_its_aim_and_its_arrow_hurts_alice_and_goes_back_to_the_pool()
    {
        var alice = World.new_game();
        // With its third argument false, the archer carries an ArrowLauncher, not the
        // ArrowLauncher2 used in the next test.
        var a = archer(6, 0.5f, false);
        var bar = a.GetComponentInChildren<ChargingIndicator>();
        var line = a.GetComponentsInChildren<LineRenderer>(true)[0];
        var arrows = Object.FindObjectOfType<pool>();
        // After 1 s it is in arrow: the charge mask sits within 0.3 of x 6 and is red, and the aim
        // line is shown ending at x -4. 0.6 s later the mask has reached 6.5 and the line starts
        // white. 0.4 s after that, both are hidden.
        Host.Run(1);
        Assert.Equal("arrow", a.current_state_name);
        Assert.InRange(bar.mask_container.position.x, 5.7f, 6.3f);
        Assert.Equal(Color.red, bar.spriteRenderer.color);
        Assert.True(line.gameObject.activeSelf);
        Assert.Equal(-4, line.GetPosition(1).x, 2);
        Host.Run(0.6f);
        Assert.Equal(6.5f, bar.mask_container.position.x, 2);
        Assert.Equal(Color.white, line.startColor);
        Host.Run(0.4f);
        Assert.False(line.gameObject.activeSelf);
        Assert.False(bar.mask_container.gameObject.activeSelf);

        // Activating the launcher fires the pool's first child. After 1 s Alice has 90 health, and
        // the arrow is inactive and listed in pool_contents again.
        a.GetComponentsInChildren<ArrowLauncher>(true)[0].gameObject.SetActive(true);
        var arrow = arrows.transform.GetChild(0).gameObject;
        Assert.True(arrow.activeSelf);
        Host.Run(1);
        Assert.Equal(90, alice.parameter.health);
        Assert.False(arrow.activeSelf);
        Assert.Contains(arrow, arrows.pool_contents);
    }

    [Fact]
    public void downward_arrow_aims_at_the_ground_under_it_sticks_there_and_rides_with_it()
    {
        World.new_game();
        GameObject platform = null;
        Host.Build(() =>
        {
            // A ground-tagged kinematic platform, 8 wide and 0.5 tall, sits at (10, 1) and moves
            // right at 1 unit a second.
            platform = Scenes.child(null, "moving_platform", typeof(Rigidbody2D)).at(10, 1);
            platform.tag = "ground";
            platform.layer = LayerMask.NameToLayer("ground");
            Scenes.box(platform, 8, 0.5f);
            platform.GetComponent<Rigidbody2D>().isKinematic = true;
            platform.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        });
        var a = archer(10, 4, true);
        Host.Run(1);
        // The aim line ends at y 1.25, the platform's top: its centre at 1 plus half of 0.5.
        Assert.Equal(1.25f, a.GetComponentsInChildren<LineRenderer>(true)[0].GetPosition(1).y, 2);
        Host.Run(0.9f);
        // The arrow's offset from the platform is taken 0.5 s after launch, once it rests between
        // y 1.2 and 1.6. Half a second later that offset is unchanged while the arrow has moved
        // past x 10.4, so the platform carries it. 1.2 s after that, the arrow is inactive.
        a.GetComponentsInChildren<ArrowLauncher2>(true)[0].gameObject.SetActive(true);
        var arrow = Object.FindObjectOfType<pool>().transform.GetChild(0);
        Host.Run(0.5f);
        Vector3 on_platform = arrow.position - platform.transform.position;
        Assert.InRange(arrow.position.y, 1.2f, 1.6f);
        Host.Run(0.5f);
        Assert.Equal(on_platform, arrow.position - platform.transform.position);
        Assert.True(arrow.position.x > 10.4f);
        Host.Run(1.2f);
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void old_shooter_drifts_near_home_chases_shoots_bullet1_at_alice_is_hit_and_dies()
    {
        var alice = World.new_game();
        // After 3 s the shooter is within 1.5 of (10, 3) but more than 0.01 away, so it has moved
        // around that point.
        var s = shooter(10, 3);
        Host.Run(3);
        Assert.InRange((s.transform.position - new Vector3(10, 3, 0)).magnitude, 0.01f, 1.5f);

        // Alice at 7 makes it chase. Up to 120 frames pass until it attacks.
        put(alice, 7);
        Assert.IsType<Chase>(s.currentState);
        for (int i = 0; i < 120 && !(s.currentState is Attack); i++) Host.Step();
        Assert.True(playing(s, "Base Layer.attack"));
        // 0.6 s into the attack, the pool's first bullet is active. Its velocity is checked on
        // both axes: speed 2 toward one unit above Alice's child 0.
        Host.Run(0.6f);
        var bullet = s.parameter.pool.transform.GetChild(0);
        Assert.True(bullet.gameObject.activeSelf);
        Vector3 aim = (alice.transform.GetChild(0).position + Vector3.up - s.transform.position).normalized * 2;
        Assert.Equal(aim.x, bullet.GetComponent<Rigidbody2D>().velocity.x, 2);
        Assert.Equal(aim.y, bullet.GetComponent<Rigidbody2D>().velocity.y, 2);
        // it goes on attacking while both its bullets are still in flight
        Host.Run(4.5f);
        // Nothing containing Exception may be logged over those 4.5 s.
        Assert.DoesNotContain(Host.log, line => line.Contains("Exception"));

        // The first 10-damage slash gives Hit with the hit clip, and the second gives Death. 1.1 s
        // later the shooter is inactive.
        slash(s.transform.position, 10);
        Assert.IsType<Hit>(s.currentState);
        Assert.True(playing(s, "Base Layer.hit"));
        slash(s.transform.position, 10);
        Assert.IsType<Death>(s.currentState);
        Host.Run(1.1f);
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void projectile_turns_and_flips_along_its_motion()
    {
        // World.reset builds no Alice, only the leaf and a RotateByPositionChange that targets it.
        World.reset();
        GameObject leaf = null;
        Host.Build(() =>
        {
            leaf = Scenes.child(null, "leaf", typeof(Rigidbody2D), typeof(RotateBySpeed)).at(0, 3);
            leaf.GetComponent<Rigidbody2D>().isKinematic = true;
            leaf.GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 3);
            leaf.GetComponent<RotateBySpeed>().auto_assign = true;
            var turn = Scenes.child(null, "leaf_turn", typeof(RotateByPositionChange)).GetComponent<RotateByPositionChange>();
            turn.target = leaf.transform;
            turn.auto_rotate = true;
        });
        // Moving at (-3, 3), up and to the left, after 0.2 s its x scale is -1 and its z angle is
        // 315.
        Host.Run(0.2f);
        Assert.Equal(-1, leaf.transform.localScale.x);
        Assert.Equal(315, leaf.transform.eulerAngles.z, 1);

        // straight up it faces right and points up
        leaf.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
        Host.Run(0.2f);
        Assert.Equal(1, leaf.transform.localScale.x);
        Assert.Equal(90, leaf.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void monitor_holds_its_sequence_until_its_enemies_are_gone()
    {
        // The walker is listed in the monitor, and an enemyDeathObserver on it names both the
        // monitor and the walker.
        World.new_game();
        var w = walker(6);
        GameObject gate = null;
        coroutine_root sequence = null;
        Host.Build(() =>
        {
            gate = Scenes.child(null, "gate");
            sequence = Scenes.child(null, "after_the_fight", typeof(coroutine_root)).GetComponent<coroutine_root>();
            var steps = Scenes.child(sequence.gameObject, "steps");
            var monitor = Scenes.child(steps, "enemies_gone", typeof(coroutines_enemy_monitor)).GetComponent<coroutines_enemy_monitor>();
            monitor.enemyAI_ls.Add(w);
            Scenes.child(steps, "open_gate", typeof(command_set_active)).GetComponent<command_set_active>().targe_object = gate;
            var observer = w.gameObject.AddComponent<enemyDeathObserver>();
            observer.monitor = monitor;
            observer.enemy = w;
        });
        // While the walker lives, the sequence waits at the monitor. After 1.5 s open_gate has not
        // run, so the gate is still active.
        Host.Step();
        sequence.execute();
        Host.Run(1.5f);
        Assert.True(gate.activeSelf);

        // One slash kills the walker, and 1.2 s later it is destroyed and open_gate has run,
        // turning the gate off. The same command turns the gate back on when the sequence reruns
        // below.
        slash(w.transform.position, 10);
        Host.Run(1.2f);
        Assert.True(w == null);
        Assert.False(gate.activeSelf);

        // run again, its enemies already gone, the monitor lets it through once more
        sequence.execute();
        Host.Run(1.2f);
        Assert.True(gate.activeSelf);
    }
}
