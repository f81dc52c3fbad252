using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = alice.StateType;

// Alice: moving, attacking, taking damage, switching, and the states other scripts put her in
public class AliceTests
{
    static bool playing(alice.FSM alice, string state) => alice.static_parameter.animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    static void no_exception() { var e = Host.log.FirstOrDefault(line => line.Contains("Exception")); Assert.True(e == null, e); }

    static void put(alice.FSM alice, float x, float y)
    {
        alice.transform.position = new Vector3(x, y, 0);
        alice.rig.velocity = Vector2.zero;
        Host.Run(0.2f);
    }

    // the basic attacks' minions that are out of their pool
    static List<GameObject> minions_out()
        => GameObject.Find("minion3_pool").transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();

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
            if (alice.rig.velocity.y > 0) Assert.True(playing(alice, "Base Layer.jump"));
        }
        Host.Step();
        return top;
    }

    // Aya as her scene holds her, standing before the fight, her hitbox told of player bullets
    static Aya_AI aya(float x)
    {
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
            var hitbox = Scenes.child(body, "hitbox", typeof(Chen_HitBox));
            Scenes.box(hitbox, 0.6f, 2, true);
            hitbox.GetComponent<Chen_HitBox>().state_manager = ai;
        });
        return ai;
    }

    // the minion and quick-cast skill packs that Alice tells when a skill is unlocked, each with its skill UI;
    // the quick-cast pack holds a slot for each skill: an icon and the skill's object
    static quick_cast_pack skill_packs(alice.FSM alice)
    {
        quick_cast_pack quick = null;
        Host.Build(() =>
        {
            skill_choose_UI ui(string name)
            {
                var root = Scenes.child(null, name, typeof(RectTransform), typeof(skill_choose_UI));
                Scenes.child(root, "skills");
                var shown = Scenes.child(root, "shown", typeof(RectTransform), typeof(show_skill_choose)).GetComponent<show_skill_choose>();
                shown.root = root;
                root.GetComponent<skill_choose_UI>().child_UI_for_inactive_situation = shown;
                return root.GetComponent<skill_choose_UI>();
            }
            var minion = Scenes.child(null, "minion_skills").AddComponent<skill_pack>();
            minion.UI_controller = ui("minion_skill_UI");
            quick = Scenes.child(null, "quick_cast").AddComponent<quick_cast_pack>();
            quick.UI_controller = ui("quick_cast_UI");
            foreach (var name in new[] { "heal_magic", "triangle_attack", "laser_swing" })
            {
                var slot = Scenes.child(quick.gameObject, name);
                Scenes.child(slot, "icon");
                Scenes.child(slot, "skill");
            }
            alice.static_parameter.minion_cast_script = minion;
            alice.static_parameter.skill_cast_script = quick;
        });
        return quick;
    }

    static void unlock(string skill)
    {
        GameObject g = null;
        Host.Build(() => g = Scenes.child(null, "unlock_" + skill, typeof(command_unlockSkill)));
        g.GetComponent<command_unlockSkill>().new_skill_name = skill;
        g.GetComponent<command_unlockSkill>().execute();
    }

    // a minion pool of the given minions, each with the components it reads
    static GameObject minion_pool(int count, params Type[] components)
    {
        var pool = Scenes.child(null, "minion_pool", typeof(minion_pool));
        for (int i = 0; i < count; i++)
        {
            var minion = Scenes.child(pool, "minion" + i, new[] { typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer) }.Concat(components).ToArray());
            minion.GetComponent<Rigidbody2D>().isKinematic = true;
            Scenes.box(minion, 0.3f, 0.3f, true);
        }
        return pool;
    }

    [Fact]
    public void she_walks_turns_jumps_crouches_and_drops_through_a_one_way_platform()
    {
        var alice = World.new_game();
        Host.Hold(KeyCode.D);
        Host.Run(0.6f);
        Assert.True(alice.transform.position.x > 1);
        // capped at walk_speed in FixedUpdate, before the step adds that update's push
        Assert.InRange(alice.rig.velocity.x, 4.5f, alice.parameter.walk_speed + 60 * Time.fixedDeltaTime);
        Assert.True(playing(alice, "Base Layer.run"));
        Assert.Equal(3, alice.transform.localScale.x);

        Host.Release(KeyCode.D);
        Host.Hold(KeyCode.A);
        Host.Run(0.6f);
        Host.Release(KeyCode.A);
        Assert.True(alice.rig.velocity.x < 0);
        Assert.Equal(-3, alice.transform.localScale.x);
        Assert.False(alice.parameter.face_right);

        put(alice, 0, 0.75f);
        float full = highest_jump(alice, 0.6f);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.Equal(0.75f, alice.transform.position.y, 1);
        float cut = highest_jump(alice, 0.05f);
        Assert.True(full > 4 && cut < full - 2, $"{full} {cut}");

        Host.Hold(KeyCode.S);
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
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
        Assert.Equal(3.75f, alice.transform.position.y, 1);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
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
        var target = aya(3);
        // a pos minion waiting in its pool follows Alice's attacks
        var pos_pool = UnityEngine.Object.FindObjectOfType<pos_minion_pool>();
        Host.Build(() =>
        {
            var prototype = Host.Prefab("pos_minion");
            prototype.AddComponent<Rigidbody2D>();
            Scenes.box(prototype, 0.3f, 0.3f);
            prototype.AddComponent<static_minion_pos_minion>().follow_attack_minion_script = prototype.AddComponent<follow_attack_minion>();
            pos_pool.minion_prototype = prototype;
        });
        pos_pool.reload(1);
        var follower = pos_pool.transform.GetChild(0).GetComponent<follow_attack_minion>();
        var strikers = alice.GetComponentsInChildren<minion_move_by_curve>().Select(m => m.attacker).ToList();
        alice.parameter.MP = 50;
        Host.Run(0.5f);

        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.attack, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.basic_attack2"));
        Assert.Equal(2, minions_out().Count);
        Assert.True(follower.get_next_attack_time() > Time.time);
        Assert.All(strikers, s => Assert.True(s.activeSelf));

        // the second click after the first window: the next launcher, whose hit has three minions
        Host.Run(0.25f);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(5, minions_out().Count);
        float farthest = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            farthest = minions_out().Select(m => m.transform.position.x).Append(farthest).Max();
        }
        Assert.True(farthest > 3, $"{farthest}");
        Assert.Empty(minions_out());
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.True(target.parameter.health < 100);
        Assert.True(alice.parameter.MP > 50);

        // a pause longer than attackModeResetTime starts the combo again: two minions each time
        Host.Run(1);
        Host.Press(KeyCode.Mouse0);
        Host.Run(1);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(2, minions_out().Count);
        Host.Press(KeyCode.W);
        Assert.Equal(State.jump_attack, alice.currentState_name);
        Assert.True(alice.rig.velocity.y > 0);
        Assert.Equal(alice.static_parameter.jump_attack_launcher.minion_num, minions_out().Count);
        no_exception();
    }

    [Fact]
    public void a_left_click_in_the_air_fires_the_jump_attack_until_she_lands()
    {
        var alice = World.new_game();
        Host.Press(KeyCode.W, 0.2f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.jump_attack, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.jump_attack"));
        Assert.Equal(3, minions_out().Count);
        Host.Run(0.1f);
        var center = alice.static_parameter.alice_center.position;
        Assert.All(minions_out(), m => Assert.True(m.transform.position.x - center.x > 0.5f));

        Host.Run(0.4f);
        Assert.Empty(minions_out());
        Assert.Equal(State.jump_attack, alice.currentState_name);
        for (int i = 0; i < 200 && !alice.ground(); i++) Host.Step();
        Host.Step();
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        no_exception();
    }

    [Fact]
    public void an_enemy_bullet_hurts_knocks_back_and_makes_her_flash_while_the_bars_show_hp_and_mp()
    {
        var alice = World.new_game();
        Host.Build(() =>
        {
            var bullet = Scenes.child(null, "bullet", typeof(basic_bullet1)).at(2, 0.75f);
            bullet.layer = LayerMask.NameToLayer("enemy_bullet");
            bullet.GetComponent<basic_bullet1>().damage = 20;
            Scenes.box(bullet, 0.5f, 0.5f, true);
        });
        put(alice, 1.5f, 0.75f);

        Assert.Equal(80, alice.parameter.health);
        Assert.Equal(State.hit, alice.currentState_name);
        Assert.True(playing(alice, "Base Layer.hit"));
        Assert.True(alice.rig.velocity.x < 0);
        Assert.True(alice.parameter.face_right);
        Assert.True(alice.parameter.invincible);
        Assert.True(common_sound_reference.instance.string2music.dict["alice_hurt"].GetComponent<AudioSource>().isPlaying);
        var ui = UnityEngine.Object.FindObjectOfType<UI_reference>().transform;
        var hp = ui.Find("health_bar").GetComponent<health_bar>();
        Assert.Equal(0.8f, hp.hp_image.fillAmount, 3);

        var alphas = new HashSet<float>();
        for (int i = 0; i < 40; i++)
        {
            Host.Step();
            alphas.Add(alice.Sp.color.a);
        }
        Assert.Contains(0.5f, alphas);
        Assert.Contains(1f, alphas);
        Assert.True(alice.transform.position.x < 0.5f);
        Host.Run(1);
        Assert.False(alice.parameter.invincible);
        Assert.Equal(1, alice.Sp.color.a);
        Assert.Equal(80, alice.parameter.health);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);

        var mp = alice.static_parameter.MP_script;
        mp.minus_MP(30);
        Host.Step();
        Assert.Equal(0.7f, mp.mp_image.fillAmount, 3);
        mp.add_refill_MP(20);
        Host.Step();
        Assert.Equal(0.9f, mp.mp_refill_image.fillAmount, 2);
        Host.Run(1);
        Assert.InRange(alice.parameter.MP, 75, 85);
        Host.Run(1.5f);
        Assert.Equal(90, alice.parameter.MP, 3);
        Assert.Equal(0.9f, mp.mp_image.fillAmount, 2);
        mp.add_MP(50);
        Host.Step();
        Assert.Equal(100, alice.parameter.MP);
        Assert.Equal(1, mp.mp_image.fillAmount);
        no_exception();
    }

    [Fact]
    public void using_a_placed_pos_minion_switches_places_and_a_click_once_unlocked_makes_the_switch_attack()
    {
        var alice = World.new_game();
        skill_packs(alice);
        switch_attack_helper helper = null;
        static_minion_pos_minion crystal = null;
        Host.Build(() =>
        {
            var helpers = alice.transform.GetChild(3).gameObject;
            Scenes.child(helpers, "switch_mark");
            helper = Scenes.child(helpers, "switch_attack_helper", typeof(switch_attack_helper)).GetComponent<switch_attack_helper>();
            helper.pool = minion_pool(4, typeof(minion5_switch_attack));
            helper.pool_script = helper.pool.GetComponent<minion_pool>();
            foreach (var minion in helper.pool.GetComponentsInChildren<minion5_switch_attack>(true))
            {
                minion.tim1 = 0.1f;
                minion.tim2 = 0.3f;
                minion.tim3 = 0.1f;
            }
            helper.attack_num = 4;
            helper.attack_time = 0.1f;
            helper.individual_dis = 1.5f;
            helper.forward_dis = 1;
            helper.interval = 0.5f;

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
        Assert.Equal(State.switching, alice.currentState_name);
        Assert.True(alice.static_parameter.mark_adder.activeSelf);
        Assert.True(playing(alice, "Base Layer.switch"));
        for (int i = 0; i < 60 && alice.currentState_name == State.switching; i++) Host.Step();
        Assert.True((alice.transform.position - new Vector3(4, 3, 0)).magnitude < 0.6f, $"{alice.transform.position}");
        Assert.True((crystal.transform.position - new Vector3(0, 0.75f, 0)).magnitude < 0.6f, $"{crystal.transform.position}");
        Assert.Equal(State.fly_after_switch, alice.currentState_name);
        Assert.False(alice.static_parameter.mark_adder.activeSelf);
        Host.Step();
        Assert.Equal(alice.parameter.float_portion, alice.rig.gravityScale);
        Host.Run(0.35f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        Assert.Equal(1, alice.rig.gravityScale);
        for (int i = 0; i < 300 && alice.currentState_name != State.idle_and_walk; i++) Host.Step();

        // once unlocked, a click while switching is the switch attack; the minion is placed up ahead again
        Assert.False(alice.parameter.switch_attack_unlocked);
        unlock("switch_attack");
        Assert.True(alice.parameter.switch_attack_unlocked);
        crystal.transform.position = alice.transform.position + new Vector3(4, 2.25f, 0);
        crystal.use_minion();
        Host.Step();
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(State.switch_attack, alice.currentState_name);
        Assert.Equal(0, alice.rig.gravityScale);
        Assert.True(alice.rig.velocity.magnitude <= alice.parameter.switch_attack_max_speed + 1e-3f);
        var ring = helper.pool.GetComponentsInChildren<minion5_switch_attack>().ToList();
        Assert.Equal(4, ring.Count);
        Host.Run(0.1f);
        var center = world_reference.get_player_pos();
        Assert.All(ring, m => Assert.InRange((m.transform.position - center).magnitude, 1, 2.5f));
        Host.Run(0.25f);
        Assert.Equal(State.fly_after_switch, alice.currentState_name);
        no_exception();
    }

    [Fact]
    public void pause_wind_and_quick_cast_skills_put_her_in_their_states_and_take_her_out()
    {
        var alice = World.new_game();
        var quick = skill_packs(alice);
        GameObject skill(int slot) => quick.transform.GetChild(slot).GetChild(1).gameObject;
        command_pause_player pause = null;
        wind_field wind = null;
        heal_skill_use_ver2 heal = null;
        triangle_attack triangle = null;
        Host.Build(() =>
        {
            pause = Scenes.child(null, "pause_player", typeof(command_pause_player)).GetComponent<command_pause_player>();
            var room = Scenes.child(null, "wind_field", typeof(Animator)).at(0, 3);
            Scenes.box(room, 30, 8, true);
            wind = room.AddComponent<wind_field>();
            wind.animator = room.GetComponent<Animator>();
            wind.umbrella_minion = Scenes.child(null, "umbrella");
            wind.special_state_for_alice = Scenes.child(room, "blown_up_Alice", typeof(Aya.blown_up_Alice)).GetComponent<Aya.blown_up_Alice>();
            wind.special_state_for_alice.block_hint = Scenes.child(null, "block_hint");
            wind.special_state_for_alice.wind_field_script = wind;
            wind.special_state_for_alice.blown_up_tot_t = 0.4f;

            triangle = skill(1).AddComponent<triangle_attack>();
            triangle.pool = minion_pool(3, typeof(triangle_attack_minion));
            triangle.pool_script = triangle.pool.GetComponent<minion_pool>();
            foreach (var m in triangle.pool.GetComponentsInChildren<triangle_attack_minion>(true))
            {
                Scenes.child(m.gameObject, "sprite");
                Scenes.child(m.gameObject, "route", typeof(Route));
                m.animator = m.GetComponent<Animator>();
                m.rig = m.GetComponent<Rigidbody2D>();
                m.col = m.GetComponent<Collider2D>();
                m.move_time = m.attack_time = m.move_back_time = 0.1f;
                m.attack_dis = 1;
            }
            triangle.num_of_attack = 3;
            triangle.skill_range = 1;
            triangle.max_range = 5;
            triangle.jump_speed = 5;
            triangle.jump_dir = new Vector2(1, 1);
            triangle.MP_consumed = 10;

            heal = skill(0).AddComponent<heal_skill_use_ver2>();
            heal.indicator = Scenes.child(null, "heal_indicator");
            heal.animator_container = Scenes.child(null, "heal_effects", typeof(Animator));
            heal.healing_animator = heal.animator_container.GetComponent<Animator>();
            heal.heal_amount = 10;
            heal.part1_pause_time = heal.part3_pause_time = 0.2f;
            alice.static_parameter.healing_script = heal;
        });
        Host.Step();

        // a conversation's command pauses her: the keys do nothing until it lets her go
        pause.pause = true;
        pause.execute();
        Assert.Equal(State.pause, alice.currentState_name);
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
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
        Assert.Equal(alice.parameter.float_portion, alice.rig.gravityScale);
        Host.Run(0.5f);
        Assert.Equal(State.jump_1, alice.currentState_name);
        for (int i = 0; i < 300 && !alice.ground(); i++) Host.Step();
        wind.blowPlayer(alice.gameObject, new Vector2(-1, 1), 6, true);
        Assert.Equal(State.extra, alice.currentState_name);
        Assert.Same(wind.special_state_for_alice, alice.currentState);
        Assert.True(wind.special_state_for_alice.block_hint.activeSelf);
        Host.Run(0.45f);
        Assert.Equal(State.blown_up, alice.currentState_name);
        Assert.False(wind.special_state_for_alice.block_hint.activeSelf);
        for (int i = 0; i < 300 && alice.currentState_name != State.idle_and_walk; i++) Host.Step();

        // the triangle attack, cast with a right click toward the mouse: she leaps back, invincible, then falls
        unlock("triangle_attack");
        Host.Run(0.1f);
        Host.mouse_position = Camera.main.WorldToScreenPoint(alice.transform.position + new Vector3(3, 0, 0));
        Host.Press(KeyCode.Mouse1);
        Assert.Equal(State.triangle_attack_state, alice.currentState_name);
        Assert.True(alice.parameter.invincible);
        Assert.True(alice.rig.velocity.x < 0 && alice.rig.velocity.y > 0);
        Assert.Equal(90, alice.parameter.MP);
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
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Assert.False(heal.indicator.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(50, alice.parameter.health);
        Host.Press(KeyCode.Mouse1);
        Assert.True(playing(alice, "healing"));
        Host.Run(0.25f);
        Assert.Equal(60, alice.parameter.health);
        Assert.Equal(State.healing, alice.currentState_name);
        Host.Run(0.25f);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        no_exception();
    }
}
