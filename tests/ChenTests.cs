/*
 * Tests for the boss Chen, run frame by frame in a simulated host. Each test except the last
 * builds a fresh arena with ChenArena.build, starts the fight, then moves her state machine on. It
 * does this by pressing keys, waiting for named states, or calling her animation-event methods by
 * hand. It then checks state names, positions, health, effects, sounds and UI. The helpers fit
 * together in order: fight must run before next, because next only hands control back to
 * attack_root from a running fight. shot and command build the player bullets and scene commands
 * that act on her.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// the boss Chen: the fight's start and rotation, melee and cards, damage and death, the charge attack and its weak spot,
// the final-boss states
public class ChenTests
{
    /// <summary>
    /// Steps the host up to seconds*60 times, stopping as soon as done holds, so the loop counts 60
    /// steps to a second. With the default of 5 that is at most 300 steps, so a state that never
    /// comes up fails the assertion instead of hanging the test.
    /// </summary>
    static void until(Func<bool> done, float seconds = 5)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        // done is read again here, so a condition that first became true on the last allowed step
        // still passes.
        Assert.True(done());
    }

    // Alice presses C at boss_start; Chen pauses, then attack_root sends her on her first attack
    static Chen_AI fight(ChenArena a)
    {
        Host.Press(KeyCode.C);
        // The pause before her first attack must end within until's default five seconds.
        until(() => a.chen.current_state_name == "chase");
        return a.chen;
    }

    // the clips' last event hands on to attack_root until the attack asked for comes up
    static void next(Chen_AI chen, string state)
    {
        // Does nothing if she is already in the wanted state, and gives up after 20 hand-offs
        // without failing, so a state that never comes up only shows at the caller's next check.
        for (int i = 0; i < 20 && chen.current_state_name != state; i++) chen.anim_event_to_attack_root();
    }

    // a player attack over a spot for some seconds (none: it stays): a trigger on the player_bullet layer
    static GameObject shot(Vector3 at, string name, float seconds = 0.1f, Action<GameObject> setup = null)
    {
        GameObject b = null;
        Host.Build(() =>
        {
            // Built inside Host.Build, so the object exists before the next step's physics sees
            // it.
            b = Scenes.child(null, name, typeof(player_attack_base)).at(at.x, at.y);
            b.layer = LayerMask.NameToLayer("player_bullet");
            b.tag = "player_bullet";
            // The last argument makes the 0.3 by 0.3 box a trigger, as the helper's comment says.
            Scenes.box(b, 0.3f, 0.3f, true);
            b.GetComponent<player_attack_base>().damage = 10;
            // Each bullet deals 10, which is where the 100, 90, 80, 70 health values in the tests
            // come from.
            b.GetComponent<player_attack_base>().damage_cooldown = 0.5f;
            // setup runs after the defaults, so it can add a Rigidbody2D and a direction component
            // before the first physics step.
            setup?.Invoke(b);
        });
        // With zero seconds the bullet stays live and the caller must destroy it, as the stagger
        // check does so it can watch the hit pause.
        if (seconds == 0) return b;
        Host.Run(seconds);
        Object.Destroy(b);
        // Destroy only takes effect at the end of a frame, so this extra step removes the bullet
        // before the caller's assertions.
        Host.Step();
        return b;
    }

    /// <summary>
    /// Builds an empty object carrying T and returns the component, so a test can set its fields
    /// before calling execute.
    /// </summary>
    static T command<T>(string name) where T : Component
    {
        T c = null;
        Host.Build(() => c = Scenes.child(null, name, typeof(T)).GetComponent<T>());
        return c;
    }

    [Fact]
    public void boss_start_begins_the_fight_that_runs_both_sequences_and_starts_over()
    {
        var a = ChenArena.build();
        var chen = a.chen;
        // Before C is pressed she does not move: a second later she is still at x 5, checked to
        // two places.
        Host.Run(1);
        Assert.Equal(5, chen.transform.position.x, 2);

        Host.Press(KeyCode.C);
        Assert.True(chen.enabled);
        Assert.False(a.start.activeSelf);
        Assert.True(a.music.string2music.dict["boss_BGM"].GetComponent<AudioSource>().isPlaying);
        Host.Run(0.1f);
        // A tenth of a second after the press she is already waiting in pause_then_attack.
        Assert.Equal("pause_then_attack", chen.current_state_name);
        until(() => chen.current_state_name == "chase");
        Host.Run(0.2f);
        // Once chasing, 0.2 seconds is enough to carry her from 5 to left of 4.5.
        Assert.True(chen.transform.position.x < 4.5f);

        // Each hand-off lets attack_root pick her next state and records it, so the array is the
        // attack order itself.
        string[] rotation(int n)
        {
            var order = new string[n];
            for (int i = 0; i < n; i++)
            {
                chen.anim_event_to_attack_root();
                order[i] = chen.current_state_name;
            }
            return order;
        }
        // At full health the rotation cycles attacks 1 to 3, with chase between them.
        Assert.Equal(new[] { "chase", "block", "chase", "turn_to_cat", "turn_to_cat", "chase", "attack3_turn_to_cat", "attack3_turn_to_cat", "chase" }, rotation(9));
        // Setting health to 40 switches attack_root to the second sequence on the very next
        // hand-off, with no other call.
        chen.parameter.health = 40;
        Assert.Equal(new[] { "attack4_turn_to_cat", "chase", "attack5_turn_to_cat", "attack5_turn_to_cat", "chase", "block", "attack4_turn_to_cat" }, rotation(7));

        // a scene sends her back to idle, where she takes no hits; a new fight starts over at full health
        var idle = command<command_Chen_state_shift>("to_idle");
        idle.chen_ai = chen;
        idle.execute();
        // A 10-damage shot over her body while she is idle.
        shot(chen.transform.position, "bullet");
        Assert.Equal("idle", chen.current_state_name);
        // Health is still 40, so the idle shot did no damage.
        Assert.Equal(40, chen.parameter.health);

        var starter = command<command_FightStarter>("fight_starter");
        // The starter is pointed at her transform and her AI name, then executed before the music
        // object's fight command.
        starter.target = chen.transform;
        starter.target_AI_name = "Chen";
        starter.execute();
        a.music.transform.Find("fight").GetComponent<command_Chen_state_shift>().execute();
        until(() => chen.current_state_name == "chase");
        // The restarted fight resets health from 40 back to 100.
        Assert.Equal(100, chen.parameter.health);
        // The rotation starts over from its beginning, chase then block, not from where the last
        // fight left off.
        Assert.Equal(new[] { "chase", "block" }, rotation(2));
    }

    [Fact]
    public void she_chases_and_slashes_then_runs_as_a_cat_and_throws_cards_at_alice()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        until(() => chen.current_state_name == "attack");
        // Chasing brings her to the left of x 3 before the slash starts.
        Assert.True(chen.transform.position.x < 3);
        Assert.True(chen.static_parameter.animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Chen_attack"));
        // The jump event is called by hand. 0.2 seconds later she is above y 1 and moving left.
        chen.anim_event_jump_in_attack();
        Host.Run(0.2f);
        Assert.True(chen.transform.position.y > 1);
        Assert.True(chen.rig.velocity.x < 0);
        until(() => chen.current_state_name == "follow_attack");
        // The slash's follow-up only comes once she has landed.
        Assert.True(chen.on_ground());

        // the cat leaps toward the edge farther from Alice, runs there, jumps back into the air and throws cards
        next(chen, "turn_to_cat");
        until(() => chen.current_state_name == "cat_run");
        until(() => chen.current_state_name == "turn_to_human_and_attack_1");
        // The cat run ends near x 9, checked to whole units.
        Assert.Equal(9, chen.transform.position.x, 0);
        until(() => chen.current_state_name == "turn_to_human_and_attack_2");
        // The height at the start of the throw, kept to check that she hangs in the air while
        // throwing.
        float height = chen.transform.position.y;
        Assert.True(height > 2);
        // The two throws together leave four cards under the arena's card root.
        chen.shoot_card_at_player();
        chen.shoot_randomly();
        Host.Run(0.3f);
        // After 0.3 seconds she is still at the same height, to whole units.
        Assert.Equal(height, chen.transform.position.y, 0);
        Assert.Equal(4, a.cards.GetComponentsInChildren<bullet_card>().Length);
        until(() => a.alice.parameter.health < 100);
        // Exactly one card hit Alice: 100 minus 10 is 90.
        Assert.Equal(90, a.alice.parameter.health);
        // The completion event ends the throw. She drops, and the next cat turn starts only once
        // she is on the ground.
        chen.anim_event_shoot_card_complete();
        until(() => chen.current_state_name == "turn_to_cat");
        Assert.True(chen.on_ground());
    }

    [Fact]
    public void hits_hurt_flash_and_pause_then_stagger_block_and_counter_and_kill_her()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        // _float_as_bool reads 0 while she flashes and 1 otherwise, judging by the values checked
        // below.
        var mat = chen.GetComponent<SpriteRenderer>().material;
        var effects = chen.static_parameter.animator;

        // The first hit: 100 minus 10 is 90, with the hit sound on child 3 and the bar at 0.9. The
        // effect bar still lags above 0.9.
        shot(chen.transform.position, "bullet1");
        Assert.Equal(90, chen.parameter.health);
        Assert.True(chen.transform.GetChild(3).GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.9f, a.bar.hp_image.fillAmount, 3);
        Assert.True(a.bar.hp_effect_image.fillAmount > 0.9f);
        Assert.True(effects.GetCurrentAnimatorStateInfo(1).IsName("sound_and_effect.Chen_hit_effect1_front"));
        Host.Run(0.2f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));

        // the second hit: the flash, the pause of pause_frame frames and the stagger pushed away from the shot
        var b = shot(chen.transform.position, "bullet2", 0);
        // The hit pause shows as Time.timeScale 0 and must start within 0.2 seconds.
        until(() => Time.timeScale == 0, 0.2f);
        Assert.Equal("hit", chen.current_state_name);
        // While staggered in hit she is pushed to the right.
        Assert.True(chen.rig.velocity.x > 0);
        // Within 0.06 seconds the flash is on and time runs at scale 1 again.
        Host.Run(0.06f);
        Assert.Equal(0, mat.GetFloat("_float_as_bool"));
        Assert.Equal(1, Time.timeScale);
        // The bullet was built with zero seconds, so it has to be destroyed here.
        Object.Destroy(b);
        Host.Run(0.2f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));
        // Two hits so far: 100 minus 20 is 80.
        Assert.Equal(80, chen.parameter.health);

        shot(chen.transform.position, "bullet3");
        shot(chen.transform.position, "bullet4");
        Assert.Equal("block", chen.current_state_name);
        // Of the third and fourth shots only one landed (80 to 70), and she is now blocking.
        Assert.Equal(70, chen.parameter.health);
        shot(chen.transform.position, "bullet5");
        // A shot into her block plays the blocked effect on layer 1 and the sound on child 4.
        Assert.True(effects.GetCurrentAnimatorStateInfo(1).IsName("sound_and_effect.Chen_hit_effect1_blocked"));
        Assert.True(chen.transform.GetChild(4).GetComponent<AudioSource>().isPlaying);
        shot(chen.transform.position, "bullet6");
        // The shot that draws her counter does no damage either: health stays at 70.
        Assert.Equal(70, chen.parameter.health);
        Assert.Equal("attack_after_block", chen.current_state_name);
        Assert.True(effects.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Chen_counter_attack"));

        // her marks stay readable whichever way she faces
        chen.FlipDir(false);
        // After FlipDir(false) the block mark and scale_unaffected keep a positive x scale.
        Assert.True(chen.static_parameter.block_mark_sub1.transform.lossyScale.x > 0 && chen.static_parameter.scale_unaffected.lossyScale.x > 0);

        // Hands her back to attack_root to end the counter. Then health 10 less one 10-damage shot
        // is 0, which kills her.
        chen.anim_event_to_attack_root();
        chen.parameter.health = 10;
        shot(chen.transform.position, "bullet7");
        Assert.Equal("death", chen.current_state_name);
        // Her death records fight_chen with status 1 and turns on the death flag.
        Assert.Equal(1, event_recorder.getEventStatus("fight_chen"));
        Assert.True(a.death_flag.activeSelf);

        // Ending the fight swaps boss_BGM for forest_BGM and hides the room and the health bar.
        a.end.end();
        Assert.True(common_sound_reference.instance.string2music.dict["forest_BGM"].GetComponent<AudioSource>().isPlaying);
        Assert.False(a.music.string2music.dict["boss_BGM"].GetComponent<AudioSource>().isPlaying);
        Assert.False(a.room.activeSelf);
        Assert.False(a.bar_object.activeSelf);
    }

    // a shot whose direction the weak spot reads from its velocity
    static Action<GameObject> flying(float vx) => b =>
    {
        // Zero gravity keeps the velocity flat, so the direction attack_dir_vel reads is just the
        // sign of vx: 1 points right, -1 left.
        b.AddComponent<Rigidbody2D>().gravityScale = 0;
        b.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
        b.AddComponent<attack_dir_vel>();
    };

    [Fact]
    public void charging_she_aims_at_alice_and_only_a_weak_spot_hit_from_behind_breaks_her()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        var s = chen.static_parameter;
        next(chen, "attack3_turn_to_cat");
        until(() => chen.current_state_name == "attack3_egg_shoot");
        // The egg-shoot command is called by hand so the attack moves on to the charge.
        s.command_caller.callByName("attack3_egg_shoot");
        until(() => chen.current_state_name == "charge_attack_part1");
        Assert.Equal(9, chen.transform.position.x, 1);
        Host.Run(0.5f);

        // Child 1 of the indicator root is the landing sign. Point 10 of the line sits on the same
        // x, to two places.
        var sign = s.charge_attack_indicator_root.GetChild(1);
        var line = s.charge_attack_indicator_root.GetComponentInChildren<LineRenderer>();
        Assert.True(sign.gameObject.activeSelf && line.gameObject.activeSelf && s.weak_spot.activeSelf);
        Assert.InRange(sign.position.x, 5, 7.5f);
        Assert.Equal(sign.position.x, line.GetPosition(10).x, 2);
        // Red while she is still aiming, before any yellow blink.
        Assert.Equal(Color.red, line.startColor);
        Assert.True(s.indicator_mask.localPosition.y > chen.parameter.mask_lowest_height);

        var spot = s.weak_spot.transform.position;
        // During the charge a hit on her body does nothing. Neither does a rightward shot on the
        // weak spot: health stays 100 and the state does not change.
        shot(chen.transform.position, "bullet");
        shot(spot, "from_the_front", 0.1f, flying(1));
        Assert.Equal("charge_attack_part1", chen.current_state_name);
        Assert.Equal(100, chen.parameter.health);
        // Only a leftward shot on the weak spot breaks her. break_donw is the state name as the
        // code spells it.
        shot(spot, "from_behind", 0.1f, flying(-1));
        Assert.Equal("break_donw", chen.current_state_name);
        // Breaking hides the weak spot and the sign and shows the execute mark. The dizzy marker
        // follows within a second.
        Assert.False(s.weak_spot.activeSelf || sign.gameObject.activeSelf);
        Assert.True(s.execute_mark.activeSelf);
        until(() => s.dizzy_marker.activeSelf, 1);
        until(() => chen.current_state_name == "pause_then_attack", 1.5f);
        // Recovering clears both marks, and she goes back to the same attack, attack3.
        Assert.False(s.dizzy_marker.activeSelf || s.execute_mark.activeSelf);
        until(() => chen.current_state_name == "attack3_turn_to_cat");
    }

    [Fact]
    public void unbroken_she_follows_alice_with_the_curve_then_dashes_along_it()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        // At 40 health the second sequence holds attack5.
        chen.parameter.health = 40;
        next(chen, "attack5_turn_to_cat");
        until(() => chen.current_state_name == "attack5_charging");
        var sign = chen.static_parameter.charge_attack_indicator_root.GetChild(1);
        var line = chen.static_parameter.charge_attack_indicator_root.GetComponentInChildren<LineRenderer>();
        // Holding A for 0.9 seconds walks Alice left of x -2, and the sign follows her into the 2
        // to 5 range.
        Host.Hold(KeyCode.A);
        Host.Run(0.9f);
        Host.Release(KeyCode.A);
        Assert.True(a.alice.transform.position.x < -2);
        Assert.InRange(sign.position.x, 2, 5);
        Assert.Equal(sign.position.x, line.GetPosition(10).x, 2);
        Assert.True(chen.static_parameter.weak_spot.activeSelf);
        Host.Run(0.15f);
        // 0.15 seconds later the line has turned yellow, (1, 1, 0).
        Assert.Equal(new Color(1, 1, 0), line.startColor);

        // The sign's last x, which her dash must end on.
        float target = sign.position.x;
        until(() => chen.current_state_name == "charge_attack_part2", 1);
        // When the dash starts, the line and the sign are hidden.
        Assert.False(line.gameObject.activeSelf || sign.gameObject.activeSelf);
        Host.Run(0.25f);
        Assert.True(chen.transform.position.y > 1.8f);
        until(() => chen.current_state_name == "charge_attack_part3", 1);
        // The dash lands on the remembered x, to whole units, and she then moves left.
        Assert.Equal(target, chen.transform.position.x, 0);
        Host.Run(0.2f);
        Assert.True(chen.rig.velocity.x < 0);
        until(() => chen.current_state_name == "attack5_turn_to_cat", 1);
    }

    [Fact]
    public void the_older_weak_spot_breaks_her_when_hit_toward_its_angle()
    {
        // This arena uses the older weak spot that breaks on hits toward its angle.
        var a = ChenArena.build(old_weak_spot: true);
        var chen = fight(a);
        chen.parameter.health = 40;
        next(chen, "attack4_turn_to_cat");
        until(() => chen.current_state_name == "attack4_charging");
        // attack4 charges from near x 2 and shows the edge indicator.
        Assert.Equal(2, chen.transform.position.x, 0);
        Assert.True(chen.static_parameter.edge_indicator.gameObject.activeSelf);

        // Alice's clicks: her minions strike the way she faces, away from its angle from before her, toward it from behind
        var spot = chen.static_parameter.weak_spot.transform.position;
        // Alice stands 2.5 left of the spot at her standing height. Her click strikes the way she
        // faces, and does no damage and no break.
        a.alice.transform.position = new Vector3(spot.x - 2.5f, 0.75f, 0);
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.4f);
        Assert.Equal("attack4_charging", chen.current_state_name);
        Assert.Equal(40, chen.parameter.health);
        // Pressing A for 0.1 seconds turns her left. From 2.5 right of the spot her strike now
        // breaks Chen.
        Host.Press(KeyCode.A, 0.1f);
        a.alice.transform.position = new Vector3(spot.x + 2.5f, 0.75f, 0);
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.2f);
        Assert.Equal("break_donw", chen.current_state_name);
        Assert.False(chen.static_parameter.edge_indicator.gameObject.activeSelf);
    }

    [Fact]
    public void attack4_rolls_to_the_far_edge_firing_cards_that_wait_then_speed_up()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        var s = chen.static_parameter;
        chen.parameter.health = 40;
        next(chen, "attack4_turn_to_cat");
        until(() => chen.current_state_name == "attack4_charging");
        var line = s.charge_attack_indicator_root.GetComponentInChildren<LineRenderer>();
        // The line ends near x -7, the far edge she will roll to.
        Assert.Equal(-7, line.GetPosition(10).x, 1);
        Assert.Equal(Color.red, s.edge_indicator.GetComponent<SpriteRenderer>().color);
        // then the indicator blinks yellow and red
        Host.Run(0.7f);
        Assert.Equal(new Color(1, 1, 0), line.startColor);
        // After the yellow phase, line and edge indicator must both be red again within 0.2
        // seconds.
        until(() => line.startColor == Color.red && s.edge_indicator.GetComponent<SpriteRenderer>().color == Color.red, 0.2f);

        until(() => chen.current_state_name == "attack4_rolling_shot", 0.5f);
        Host.Run(0.35f);
        // After 0.35 seconds of rolling she is left of x 1 and above y 1.5.
        Assert.True(chen.transform.position.x < 1 && chen.transform.position.y > 1.5f);
        var cards = a.delayed_cards.GetComponentsInChildren<delayed_card>();
        Assert.Equal(2, cards.Length);
        // Each delayed card first drifts at speed 1, tinted blue. 0.2 seconds later it moves at
        // 12, tinted red.
        Assert.Equal(1, cards[0].GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Assert.Equal(new Color(0, 0, 1), cards[0].GetComponent<SpriteRenderer>().color);
        Host.Run(0.2f);
        Assert.Equal(12, cards[0].GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Assert.Equal(Color.red, cards[0].GetComponent<SpriteRenderer>().color);
        until(() => chen.current_state_name != "attack4_rolling_shot", 1);
        // The roll ends near x -7, the end the line pointed to.
        Assert.Equal(-7, chen.transform.position.x, 0);
        until(() => a.alice.parameter.health < 100, 2);
    }

    [Fact]
    public void attack3_throws_eggs_that_hurt_alice_split_on_the_ground_and_break_on_shots()
    {
        var a = ChenArena.build();
        var chen = fight(a);
        next(chen, "attack3_turn_to_cat");
        // Turning to cat for attack3 starts her moving right, and she jumps from near x 9.
        Assert.True(chen.rig.velocity.x > 0);
        until(() => chen.current_state_name == "attack3_cat_jump");
        Assert.Equal(9, chen.transform.position.x, 0);
        until(() => chen.current_state_name == "attack3_egg_shoot");
        chen.static_parameter.command_caller.callByName("attack3_egg_shoot");
        var mothers = a.eggs.GetComponentsInChildren<EggMother_Chen>();
        // Two egg mothers are thrown. The second is above y 3 half a second later.
        Assert.Equal(2, mothers.Length);
        Host.Run(0.5f);
        Assert.True(mothers[1].transform.position.y > 3);

        until(() => !mothers[1].gameObject.activeSelf, 1);
        // The second mother lands near x -3 and goes inactive; the first is gone too. Alice has
        // lost 10, leaving 90.
        Assert.Equal(-3, mothers[1].transform.position.x, 0);
        Assert.False(mothers[0].gameObject.activeSelf);
        Assert.Equal(90, a.alice.parameter.health);
        var children = new[] { mothers[1].child_bullet1, mothers[1].child_bullet2 };
        Assert.True(children[0].gameObject.activeSelf && children[1].gameObject.activeSelf);
        Host.Run(0.3f);
        // The two children split either side of -3.
        Assert.True(children[0].transform.position.x < -3 && children[1].transform.position.x > -3);
        // Alice's click, from well before it: her minions sweep the egg flying at her
        a.alice.transform.position = new Vector3(children[0].transform.position.x - 4.5f, 0.75f, 0);
        a.alice.rig.velocity = Vector2.zero;
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.25f);
        Assert.False(children[0].gameObject.activeSelf);
        Assert.True(children[1].gameObject.activeSelf);
        until(() => !children[1].gameObject.activeSelf, 1);
        // The other child flies on to near x -1 before it goes, and by then Chen has moved on to a
        // charge_attack state.
        Assert.Equal(-1, children[1].transform.position.x, 0);
        Assert.StartsWith("charge_attack", chen.current_state_name);
    }

    [Fact]
    public void a_weak_spot_on_a_hit_manager_runs_its_command_on_a_hit_from_its_side()
    {
        // A new game with no arena: a dummy enemy with its own hit manager and weak spot.
        World.new_game();
        GameObject broken = null;
        HitManager_withHitDelegate hits = null;
        WeakSpot_InHitManager_withDelegate spot = null;
        Host.Build(() =>
        {
            var enemy = Scenes.child(null, "dummy", typeof(Animator)).at(5, 1);
            var ai = enemy.AddComponent<DamageTester_enemyAI>();
            ai.shared_parameter.health = ai.shared_parameter.max_health = 100;
            ai.damage_text = Scenes.child(enemy, "damage", typeof(Text)).GetComponent<Text>();
            hits = Scenes.child(enemy, "hit_manager", typeof(HitManager_withHitDelegate)).GetComponent<HitManager_withHitDelegate>();
            Scenes.box(hits.gameObject, 1, 1, true);
            hits.enemy_AI = ai;
            hits.playerBulletLayer = LayerMask.GetMask("player_bullet");
            hits.record_period_hitTimesCheck = 1;
            // Nine hits are needed to enter the hit state, so the three shots here never stagger
            // the dummy.
            hits.hit_time_to_enter_hit_state = 9;
            hits.hit_effect_container = Scenes.child(enemy, "hit_sound", typeof(AudioSource), typeof(sound_simple)).transform;
            hits.animation_script = Scenes.child(enemy, "hit_effect", typeof(flip_helper), typeof(playHitAnim)).GetComponent<playHitAnim>();
            hits.animation_script.animator = enemy.GetComponent<Animator>();
            hits.animation_script.flip_script = hits.animation_script.GetComponent<flip_helper>();
            broken = Scenes.child(enemy, "broken");
            broken.SetActive(false);
            spot = Scenes.child(enemy, "weak_spot", typeof(WeakSpot_InHitManager_withDelegate)).GetComponent<WeakSpot_InHitManager_withDelegate>();
            spot.hitManager = hits;
            spot.record_time = 1;
            spot.max_angle_from_center = 45;
            // The angle target sits one unit left of the spot, and hits within 45 degrees toward
            // it count.
            spot.angle_target = Scenes.child(spot.gameObject, "angle", typeof(scale_affected_vector)).at(-1, 0).GetComponent<scale_affected_vector>();
            spot.weak_spot_break_handler = Scenes.child(enemy, "break", typeof(command_set_active)).gameObject;
            // Breaking runs a command_set_active aimed at broken, so broken.activeSelf shows
            // whether the spot broke.
            spot.weak_spot_break_handler.GetComponent<command_set_active>().targe_object = broken;
        });
        // a shot whose direction runs from its tail to itself
        Action<GameObject> from(float tail_x) => b =>
        {
            b.AddComponent<Rigidbody2D>().gravityScale = 0;
            // The direction runs from the tail to the shot. With the tail at -1 it points right;
            // with the tail at 1 it points left, toward the angle target.
            b.AddComponent<attack_dir_relative>().reference = Scenes.child(b, "tail").at(tail_x, 0).transform;
        };

        shot(new Vector3(5, 1), "from_the_left", 0.1f, from(-1));
        // A rightward shot deals 10 (100 to 90) but does not break the spot.
        Assert.Equal(90, hits.enemy_AI.shared_parameter.health);
        Assert.False(broken.activeSelf);
        // switched off it hears no hits; switched on again it does
        spot.enabled = false;
        shot(new Vector3(5, 1), "while_off", 0.1f, from(1));
        // Switched off, the spot ignores a shot that would break it, though the hit manager still
        // takes the damage.
        Assert.False(broken.activeSelf);
        spot.enabled = true;
        shot(new Vector3(5, 1), "from_the_right", 0.1f, from(1));
        // Health is 70: the disabled-spot shot and this one each took 10 from 90, and only this
        // one broke the spot.
        Assert.Equal(70, hits.enemy_AI.shared_parameter.health);
        Assert.True(broken.activeSelf);
    }
}
