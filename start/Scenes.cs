/*
 * Builds in code the objects that Unity's scenes and the save package prefab hold, filling the
 * scripts' fields and naming, tagging and layering objects the way those scripts look them up.
 * child, box, at and image are the building blocks. save_package runs inside a Host.Build callback
 * and calls alice, minion_follow, skills, camera, sounds, map and backgrounds in turn, while
 * main_menu and level1 build scene objects. Many scripts find objects by child index, so the order
 * in which children are created is part of what gets built.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// what Unity's scenes and the save package prefab hold: the objects, names, tags, layers and Inspector fields the scripts read
public static class Scenes
{
    /// <summary>
    /// Same name as last_check_point.first_scene_name, the scene a new game starts in.
    /// </summary>
    public const string first_level = "Level1-0";

    public static GameObject child(GameObject parent, string name, params Type[] components)
    {
        var g = new GameObject(name, components);
        // worldPositionStays is false, so the child keeps its local transform and sits at the
        // parent's origin; a null parent leaves it at the scene root.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    public static BoxCollider2D box(GameObject g, float width, float height, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(width, height);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// Returns the object so placement chains onto child calls.
    /// </summary>
    public static GameObject at(this GameObject g, float x, float y)
    {
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static Image image(GameObject parent, string name) => child(parent, name, typeof(RectTransform)).AddComponent<Image>();

    // the project's physics settings: Alice's body passes one-way platforms, her feet stand on them
    public static void layers()
    {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("player"), LayerMask.NameToLayer("one_way_platform"));
    }

    // the save package prefab: the managers, the camera, Alice and the UI, kept across scenes
    public static GameObject save_package()
    {
        GameObject package = null;
        // package is read after Host.Build returns, so it stays null unless the callback has run
        // by then.
        Host.Build(() =>
        {
            package = Host.Prefab("save_package");
            package.AddComponent<save_package>();
            child(package, "GameManager", typeof(GameManager));
            child(package, "event_recorder", typeof(event_recorder));
            child(package, "deathRecorder", typeof(deathRecorder));

            var world = child(package, "world", typeof(world_reference));
            // Created first so it is world's child 0, where last_check_point is expected; effects,
            // UI and minions follow as children 1, 2 and 3.
            child(world, "last_check_point", typeof(last_check_point));
            var effects = child(world, "effects", typeof(RectTransform), typeof(Canvas));
            var effect_manager = effects.AddComponent<GlobalEffectManager>();
            // fade_in_time stays 0, so an effect shows at full alpha on its first frame, holds for
            // 0.2 s and fades out over 0.3 s.
            effect_manager.show_time = 0.2f;
            effect_manager.fade_out_time = 0.3f;
            world.GetComponent<world_reference>().globalEffectManager = effect_manager;
            // Named so displayEffect("black_screen") finds it among the effects' children; it
            // starts hidden, so show_effect resets its alpha to 0 before fading.
            var black = image(effects, "black_screen");
            black.color = Color.black;
            black.gameObject.AddComponent<CanvasGroup>();
            black.gameObject.SetActive(false);
            var ui = child(world, "UI", typeof(RectTransform), typeof(Canvas), typeof(UI_reference));
            ui.GetComponent<UI_reference>().dead_scene = child(ui, "dead_scene", typeof(RectTransform));
            // The death screen stays hidden until UI_reference.open_dead_scene turns it on.
            ui.GetComponent<UI_reference>().dead_scene.SetActive(false);
            var minions = minion_pools(world);
            // minion_pools creates the pos pool first, so it is the minions object's child 0.
            var pos_pool = minions.transform.GetChild(0).GetComponent<pos_minion_pool>();

            var alice_fsm = alice(package);
            // minion_follow and skills add to Alice's body after alice() has made its children 0
            // to 6, so the indices alice() relies on stay put.
            minion_follow(alice_fsm.gameObject, pos_pool);
            skills(alice_fsm, package, ui, minions);
            var mp = child(ui, "MP_bar", typeof(RectTransform)).AddComponent<MP_bar>();
            mp.alice_script = alice_fsm;
            mp.mp_image = image(mp.gameObject, "mp");
            mp.mp_refill_image = image(mp.gameObject, "mp_refill");
            mp.refill_amount_per_sec = 10;
            mp.refill_interval = 0.1f;
            alice_fsm.static_parameter.MP_script = mp;
            // The same MP_bar is shared by Alice's state machine and hit_manager.
            child(package, "hit_manager", typeof(hit_manager)).GetComponent<hit_manager>().MP_script = mp;
            var hp = child(ui, "health_bar", typeof(RectTransform)).AddComponent<health_bar>();
            hp.player_script = alice_fsm;
            hp.hp_image = image(hp.gameObject, "hp");
            hp.hp_effect_image = image(hp.gameObject, "hp_effect");
            // The retrieve skill gets the whole minions object, which Alice's state machine keeps
            // as retrieve_minion_script; use_minion below gets the same object.
            var retrieve = child(package, "retrieve_minion", typeof(skill_retreive_minion)).GetComponent<skill_retreive_minion>();
            retrieve.pool_parent = minions;
            alice_fsm.static_parameter.retrieve_minion_script = retrieve;
            child(package, "use_minion", typeof(skill_use_minion)).GetComponent<skill_use_minion>().pool_parent = minions;

            // Built after Alice so the camera can follow her transform.
            camera(package, alice_fsm.transform);
            sounds(package);
            map(package);
            backgrounds(package);
        });
        return package;
    }

    // Alice as her prefab holds her: child 0 her hurtbox, the player-tagged "alice" that walk-in triggers, pits and enemies'
    // eyes meet, with her centre as its child 0; child 3 the switch helpers, child 4 the attack launchers
    public static alice.FSM alice(GameObject parent)
    {
        // alice_reference sits on the body, so alice_reference.instance is this object and its
        // child 0 is the hurtbox made below.
        var body = child(parent, "alice", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(alice_reference));
        body.layer = LayerMask.NameToLayer("player");
        // A positive x scale means facing right; JumpAttackLauncher reads the sign to pick its
        // strike side.
        body.transform.localScale = new Vector3(3, 3, 0);
        box(body, 0.3f, 0.5f);
        body.GetComponent<Rigidbody2D>().drag = 1;
        var fsm = body.AddComponent<alice.FSM>();

        var hurtbox = child(body, "alice").at(0, 0);
        hurtbox.tag = "player";
        box(hurtbox, 0.2f, 0.4f, true);
        hurtbox.AddComponent<playerCollider>().alice_AI = fsm;
        var center = child(hurtbox, "center");
        var check1 = child(body, "ground_check1").at(0, -0.2f);
        var check2 = child(body, "ground_check2").at(0, -0.3f);
        child(body, "switch");
        child(body, "launchers");
        // Not on the player layer, so the collision that layers() turns off between player and
        // one_way_platform doesn't apply to this box.
        var feet = child(body, "one_way_platform_check").at(0, -0.2f);
        feet.layer = LayerMask.NameToLayer("one_way_platform_check");
        box(feet, 0.3f, 0.1f);
        var mark = child(body, "mark_adder");
        // interact sits on the body and points at the hurtbox's center.
        body.AddComponent<interact>().center = center.transform;

        var p = fsm.parameter;
        // The chained assignment sets both the maximum and the current value to 100; the next line
        // does the same for MP.
        p.max_health = p.health = 100;
        p.max_MP = p.MP = 100;
        p.walk_speed = 5;
        p.jump_height = 12;
        p.jump_add_g = 30;
        p.fall_add_g = 10;
        p.min_attack_interval = 0.2f;
        p.attack_move_speed = 2;
        p.attackModeResetTime = 1;
        p.min_skill_cast_interval = 0.2f;
        p.invincible_time = 1;
        p.invincible_flash_interval = 0.1f;
        p.back_speed_after_hit = 5;
        p.still_time = 0.3f;
        p.blow_up_time = 0.5f;
        p.attack_fall_speed = 0.5f;
        p.float_portion = 0.3f;
        p.triangle_attack_time = 0.5f;
        p.switch_attack_time = 0.5f;
        p.switch_attack_max_speed = 15;
        p.max_vel_after_switch = 10;
        p.float_time_after_switch = 0.3f;
        p.overspeed_add_force = 10;
        p.overspeed_reduce_force = 30;

        var s = fsm.static_parameter;
        // One-way platforms count as ground for the ground checks.
        s.ground_layer_mask = LayerMask.GetMask("ground", "one_way_platform");
        s.ground_check1 = check1.transform;
        s.ground_check2 = check2.transform;
        s.alice_center = center.transform;
        s.mark_adder = mark;
        s.animator = body.GetComponent<Animator>();
        s.one_way_platform_check = feet;
        // GetChild(4) is the launchers object made above; the minion3 pool itself goes under the
        // package, not the body.
        s.jump_attack_launcher = launchers(body.transform.GetChild(4).gameObject, minion3_pool(parent));

        // child 3's second child rings her with minions during the switch attack
        var helpers = body.transform.GetChild(3).gameObject;
        child(helpers, "switch_mark");
        var ring = child(helpers, "switch_attack_helper", typeof(switch_attack_helper)).GetComponent<switch_attack_helper>();
        // The inner assignment stores the new pool object in ring.pool, and its minion_pool
        // component then goes to pool_script; the pool, holding 4 minions, is a child of the
        // package.
        ring.pool_script = (ring.pool = minion_pool(parent, "switch_minions", 4, typeof(minion5_switch_attack))).GetComponent<minion_pool>();
        // Passing true includes inactive minions.
        foreach (var minion in ring.pool.GetComponentsInChildren<minion5_switch_attack>(true))
        {
            // Chained: tim1 and tim3 are 0.1 s and tim2 is 0.3 s for each of the 4 switch minions.
            minion.tim1 = minion.tim3 = 0.1f;
            minion.tim2 = 0.3f;
        }
        ring.attack_num = 4;
        ring.attack_time = 0.1f;
        ring.individual_dis = 1.5f;
        ring.forward_dis = 1;
        ring.interval = 0.5f;
        return fsm;
    }

    // a pool of minions that a skill sends out of Alice and that hide again
    static GameObject minion_pool(GameObject parent, string name, int count, Type minion_type)
    {
        // Minions are named after the pool with their index, such as switch_minions0 to
        // switch_minions3, each with a 0.3 by 0.3 trigger box.
        var pool = child(parent, name, typeof(minion_pool));
        for (int i = 0; i < count; i++)
        {
            var minion = child(pool, name + i, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), minion_type);
            // Kinematic, so gravity and forces don't move them.
            minion.GetComponent<Rigidbody2D>().isKinematic = true;
            box(minion, 0.3f, 0.3f, true);
        }
        return pool;
    }

    // world's child 3: the pools of the minions Alice puts out, in the minion skills' order
    static GameObject minion_pools(GameObject world)
    {
        var minions = child(world, "minions");
        // Creation order sets the indices: the pos pool is child 0 and the laser pool child 1,
        // matching the order of the skill names in skills().
        var pos_pool = child(minions, "pos_minion_pool", typeof(pos_minion_pool)).GetComponent<pos_minion_pool>();
        pos_pool.minion_prototype = pos_minion();
        var laser_pool = child(minions, "laser_minion_pool", typeof(laser_minion_pool)).GetComponent<laser_minion_pool>();
        laser_pool.minion_prototype = laser_minion();
        laser_pool.debug_default_num = 2;
        laser_pool.time_before_fire = 0.1f;
        laser_pool.time_during_fire = 0.3f;
        laser_pool.cooldown_time_after_fire = 0.5f;
        foreach (var pool in new static_minion_pool_base[] { pos_pool, laser_pool })
        {
            // Both pools share a 0.2 s put and retrieve time and a max_magnitude of 5.
            pool.put_time = pool.retreive_time = 0.2f;
            pool.max_magnitude = 5;
        }
        return minions;
    }

    // the minion Alice switches places with; its child 0 picks things up on its way out
    static GameObject pos_minion()
    {
        var minion = Host.Prefab("pos_minion");
        minion.tag = "pos_minion";
        minion.AddComponent<SpriteRenderer>().sprite = new Sprite();
        minion.AddComponent<Rigidbody2D>().gravityScale = 0;
        box(minion, 0.3f, 0.3f, true);
        var pos = minion.AddComponent<static_minion_pos_minion>();
        // minion_follow_attack_manager reaches this follow_attack_minion through
        // static_minion_pos_minion.follow_attack_minion_script when it checks cooldowns.
        pos.follow_attack_minion_script = minion.AddComponent<follow_attack_minion>();
        // Child 0 is the pick_up object, with a 0.5 by 0.5 trigger, larger than the minion's own
        // 0.3 box.
        var pick = child(minion, "pick_up", typeof(pos_minion_states_manager), typeof(pickUp_helper));
        box(pick, 0.5f, 0.5f, true);
        pos.pickup_script = pick.GetComponent<pos_minion_states_manager>();
        return minion;
    }

    // the turret: child 1 its eye, child 2 the point its beam leaves from, child 4 the two beams of the laser swing
    static GameObject laser_minion()
    {
        var minion = Host.Prefab("laser_minion");
        minion.tag = "laser_minion";
        minion.AddComponent<SpriteRenderer>();
        minion.AddComponent<Rigidbody2D>().gravityScale = 0;
        minion.AddComponent<PolygonCollider2D>().isTrigger = true;
        var laser = minion.AddComponent<laser_minion>();
        laser.laser_swing_time = 0.3f;
        laser.laser_swing_angel = 60;
        // sprite is made first so eye, shoot_point, glow and beams come out as children 1 to 4.
        child(minion, "sprite");
        // The 6 by 2 trigger is offset 3 to the right, so it spans x 0 to 6 in front of the
        // turret.
        box(child(minion, "eye", typeof(SpriteRenderer), typeof(laser_minion_eye)), 6, 2, true).offset = new Vector2(3, 0);
        var shoot = child(minion, "shoot_point", typeof(shoot_point_2)).GetComponent<shoot_point_2>();
        // The laser line is a child of shoot_point with a trigger EdgeCollider2D, and it starts
        // off.
        shoot.laser_gameobject = child(shoot.gameObject, "laser", typeof(LineRenderer), typeof(EdgeCollider2D));
        shoot.laser_gameobject.GetComponent<EdgeCollider2D>().isTrigger = true;
        shoot.laser_gameobject.SetActive(false);
        shoot.background = LayerMask.GetMask("ground", "enemy");
        shoot.laser_range = 10;
        shoot.scales_offset = 1;
        child(minion, "glow");
        // each beam's body hits as a player bullet, in the direction it is fired
        var beams = child(minion, "beams");
        foreach (var beam in new[] { laser_beam(beams), laser_beam(beams) })
        {
            // Only the body is a player bullet; the beam's root and line keep the default layer.
            beam.body.layer = LayerMask.NameToLayer("player_bullet");
            beam.body.tag = "player_bullet";
            var attack = beam.body.AddComponent<player_attack_base>();
            attack.damage = 5;
            attack.damage_cooldown = 0.3f;
            beam.body.AddComponent<attack_dri_assigned>();
        }
        return minion;
    }

    // a beam: its line (child 0) and the body that hits (child 1), both off until it shoots
    public static laser_ver2 laser_beam(GameObject parent)
    {
        // line and body are made in that order, which fixes them as children 0 and 1.
        var beam = child(parent, "laser", typeof(laser_ver2)).GetComponent<laser_ver2>();
        beam.lineRender = child(beam.gameObject, "line", typeof(LineRenderer)).GetComponent<LineRenderer>();
        beam.body = child(beam.gameObject, "body");
        beam.body_col = box(beam.body, 1, 1, true);
        beam.lineRender.gameObject.SetActive(false);
        beam.body.SetActive(false);
        beam.laser_width = 0.2f;
        beam.laser_range = 8;
        beam.background = LayerMask.GetMask("ground");
        return beam;
    }

    // Alice's skill packs, each slot its icon or info (child 0) and its skill (child 1) in the pack's key order,
    // and their panels in the UI
    static void skills(alice.FSM fsm, GameObject package, GameObject ui, GameObject minions)
    {
        var s = fsm.static_parameter;
        var names = new[] { "pos_minion_skill", "laser_minion_skill" };
        // The pack object carries skill_put_minion as well as the skill_pack added to it.
        var pack = child(fsm.gameObject, "minion_skills", typeof(skill_put_minion)).AddComponent<skill_pack>();
        for (int i = 0; i < names.Length; i++)
        {
            var slot = child(pack.gameObject, names[i]);
            child(slot, "info", typeof(skill_info)).GetComponent<skill_info>().sp = new Sprite();
            // Slot i uses the minions object's child i, so pos_minion_skill gets the pos pool and
            // laser_minion_skill gets the laser pool.
            child(slot, "use", typeof(skill_use)).GetComponent<skill_use>().pool = minions.transform.GetChild(i).gameObject;
        }
        pack.UI_controller = skill_UI(ui, "minion_skill_UI", pack, names);
        // skill_show is a child of the panel object and points back at the pack's object.
        var show = child(pack.UI_controller.gameObject, "skill_show", typeof(RectTransform), typeof(skill_show)).GetComponent<skill_show>();
        show.skill_pack = pack.gameObject;
        // One image per skill, named after it.
        foreach (var name in names) image(show.gameObject, name);
        s.minion_cast_script = pack;

        names = new[] { "heal_magic", "triangle_attack", "laser_swing" };
        var quick = child(fsm.gameObject, "quick_cast").AddComponent<quick_cast_pack>();
        quick.scroll_interval = 0.2f;
        quick.UI_controller = skill_UI(ui, "quick_cast_UI", quick, names);
        // The local function reads names when it is called, by which time names holds the
        // quick-cast names, so skill(0) is heal_magic.
        GameObject skill(int i)
        {
            var slot = child(quick.gameObject, names[i]);
            child(slot, "icon");
            return child(slot, "skill");
        }
        var heal = skill(0).AddComponent<heal_skill_use_ver2>();
        heal.indicator = child(heal.gameObject, "indicator");
        // The indicator starts hidden; the heal's Animator lives on its effects child.
        heal.indicator.SetActive(false);
        heal.animator_container = child(heal.gameObject, "effects", typeof(Animator));
        heal.healing_animator = heal.animator_container.GetComponent<Animator>();
        heal.heal_amount = 10;
        heal.part1_pause_time = heal.part3_pause_time = 0.2f;
        s.healing_script = heal;

        var triangle = skill(1).AddComponent<triangle_attack>();
        // Same pattern as the switch ring: a 3-minion pool under the package, stored in pool, with
        // its minion_pool component in pool_script.
        triangle.pool_script = (triangle.pool = minion_pool(package, "triangle_minions", 3, typeof(triangle_attack_minion))).GetComponent<minion_pool>();
        foreach (var m in triangle.pool.GetComponentsInChildren<triangle_attack_minion>(true))
        {
            child(m.gameObject, "sprite");
            child(m.gameObject, "route", typeof(Route));
            m.animator = m.GetComponent<Animator>();
            m.rig = m.GetComponent<Rigidbody2D>();
            m.col = m.GetComponent<Collider2D>();
            // Chained: the move, attack, still-after and move-back times are all 0.1 s.
            m.move_time = m.attack_time = m.still_time_after_attack = m.move_back_time = 0.1f;
            m.still_time_before_attack = 0.05f;
            m.attack_dis = 2;
        }
        triangle.num_of_attack = 3;
        triangle.skill_range = 1;
        triangle.max_range = 5;
        triangle.jump_speed = 5;
        triangle.jump_dir = new Vector2(1, 1);
        triangle.MP_consumed = 10;
        // a cast waits out its minions' flight
        triangle.cooldown = 1;

        var swing = skill(2).AddComponent<laser_swing_use>();
        swing.interval = 1;
        swing.min_interval_each = 0.2f;
        swing.MP_needed_each = 10;
        s.skill_cast_script = quick;
    }

    // a skill pack's panel, which Tab slides in: child 0 an icon per skill (its picture child 1, its shade child 2),
    // child 1 holds the frame round the chosen one; while the panel is out, the chosen skill pops up beside it
    static skill_choose_UI skill_UI(GameObject ui, string name, skill_pack_base pack, string[] skills)
    {
        var panel = child(ui, name, typeof(RectTransform)).AddComponent<skill_choose_UI>();
        panel.pack_script = pack;
        panel.damp_t = 0.1f;
        // The panel slides 200 units up, from y -640 to y -440.
        panel.start_pos = new Vector3(0, -640, 0);
        panel.end_pos = new Vector3(0, -440, 0);
        var icons = child(panel.gameObject, "icons", typeof(RectTransform));
        for (int i = 0; i < skills.Length; i++)
        {
            // Icons sit 120 apart, so three skills land at x 0, 120 and 240.
            var icon = child(icons, skills[i], typeof(RectTransform)).at(120 * i, 0);
            child(icon, "frame", typeof(RectTransform));
            image(icon, "picture").sprite = new Sprite();
            // The shade's fader takes 0.1 s to go fully in or out.
            child(icon, "shade", typeof(RectTransform)).AddComponent<UI_with_fade_ver2>().fade_time = 0.1f;
        }
        // The frame holds the sign that choosing_sign slides; its damp_t of 0.05 is the SmoothDamp
        // smoothing time.
        child(child(panel.gameObject, "frame", typeof(RectTransform)), "sign", typeof(RectTransform)).AddComponent<choosing_sign>().damp_t = 0.05f;

        var shown = child(ui, name + "_shown", typeof(RectTransform)).AddComponent<show_skill_choose>();
        shown.root = panel.gameObject;
        shown.persist_time = 0.5f;
        shown.damp_t = 0.1f;
        // The popup panel slides the same 200 units up as the main one, but sits 800 units to the
        // left.
        shown.start_pos = new Vector3(-800, -640, 0);
        shown.end_pos = new Vector3(-800, -440, 0);
        var popup = child(shown.gameObject, "popup", typeof(RectTransform));
        popup.AddComponent<UI_with_fade_ver2>().fade_time = 0.1f;
        child(popup, "frame", typeof(RectTransform));
        image(popup, "picture");
        // Hidden, so UI_with_fade_ver2 starts it from alpha 0 when it is opened.
        popup.SetActive(false);
        panel.child_UI_for_inactive_situation = shown;
        return panel;
    }

    // the basic attacks' minions, as many as the pool's script holds: each a player bullet that gives MP back when it
    // hits an enemy and strikes toward the side its scale faces
    static GameObject minion3_pool(GameObject parent)
    {
        var pool = child(parent, "minion3_pool", typeof(minion3_pool));
        // Ten minions, each a trigger on the player_bullet layer and tag, with damage 5,
        // MP_recharge 5 and a 0.3 s damage cooldown.
        for (int i = 0; i < 10; i++)
        {
            var minion = child(pool, "minion3_" + i, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(minion3_attack), typeof(attack_dir_scale));
            minion.layer = LayerMask.NameToLayer("player_bullet");
            minion.tag = "player_bullet";
            minion.GetComponent<Rigidbody2D>().isKinematic = true;
            box(minion, 0.5f, 0.5f, true);
            var attack = minion.GetComponent<minion3_attack>();
            attack.damage = 5;
            attack.MP_recharge = 5;
            attack.damage_cooldown = 0.3f;
        }
        return pool;
    }

    // Alice's child 4: the combo's launchers, then the jump attack's (the combo counts all children but the last)
    static JumpAttackLauncher launchers(GameObject parent, GameObject pool)
    {
        // i = 1 and 2 make basic_attack2_1 and basic_attack2_2 with 2 and 3 minions; the jump
        // launcher is made last, as child 2.
        for (int i = 1; i <= 2; i++)
        {
            var launcher = child(parent, "basic_attack2_" + i, typeof(basic_attack2)).GetComponent<basic_attack2>();
            // Both combo launchers share the minion3 pool with the jump launcher.
            launcher.Minion3_pool = pool;
            launcher.minion_num = i + 1;
            // The three exit times, 0.25, 0.35 and 0.6 s, are the same for both combo launchers;
            // only minion_num differs.
            launcher.exit_time_next_attack = 0.25f;
            launcher.exit_time_move = 0.35f;
            launcher.exit_time_normal_exit = 0.6f;
            launcher.attack_time_20 = 0.05f;
            launcher.attack_time_80 = 0.2f;
            launcher.hold_time = 0.05f;
            launcher.retreive_time = 0.1f;
            var route = child(launcher.gameObject, "route", typeof(Route));
            // Control points (0,0), (1,2), (3,2) and (4,0): the route starts and ends 4 apart at
            // the same height.
            var points = new Transform[] { child(route, "p0").transform, child(route, "p1").at(1, 2).transform, child(route, "p2").at(3, 2).transform, child(route, "p3").at(4, 0).transform };
            // controlPoints is a non-public instance field of Route, so it is set through
            // reflection.
            typeof(Route).GetField("controlPoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(route.GetComponent<Route>(), points);
        }
        var jump = child(parent, "jump_attack", typeof(JumpAttackLauncher)).GetComponent<JumpAttackLauncher>();
        jump.Minion_pool = pool;
        // With these values the three jump minions aim along (±1,-1), (±1,0) and (±1,1),
        // normalized, and move out toward 2 units over 0.2 s before returning in 0.1 s.
        jump.minion_num = 3;
        jump.attack_distance = 2;
        jump.attack_time = 0.2f;
        jump.retreive_time = 0.1f;
        return jump;
    }

    // a Bezier route whose four control points are the object's children
    public static Route route(GameObject g)
    {
        var route = g.AddComponent<Route>();
        // Named p0 to p3, in the order the route takes them.
        var points = Enumerable.Range(0, 4).Select(k => child(g, "p" + k).transform).ToArray();
        typeof(Route).GetField("controlPoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(route, points);
        return route;
    }

    // the follow layer: on each ground attack with an enemy in the detector, the pos minions left in their pool call
    // the three follow minions, whose coroutine shows each one's attacker, flies it along three curves and hides it
    static void minion_follow(GameObject body, pos_minion_pool pos_pool)
    {
        // The detector, the attack and the manager share one object, a 2 by 1 trigger tagged
        // enemy_detector under Alice's body.
        var follow = child(body, "minion_follow", typeof(follow_attack_detector), typeof(follow_attack_way1), typeof(minion_follow_attack_manager));
        follow.tag = "enemy_detector";
        box(follow, 2, 1, true);
        var way = follow.GetComponent<follow_attack_way1>();
        var curves = new minion_move_by_curve[3];
        for (int i = 0; i < 3; i++)
        {
            // Each follow minion's children are steps 0, attacker 1 and vector 2; steps holds
            // show, curve0 to curve2 and hide in that order.
            curves[i] = child(follow, "follow_minion" + i, typeof(coroutine_root), typeof(minion_move_by_curve)).GetComponent<minion_move_by_curve>();
            // Each follow minion's coroutine_root and starting point are on its own object.
            curves[i].coroutine_helper = curves[i].GetComponent<coroutine_root>();
            curves[i].scaled_point = curves[i].gameObject;
            curves[i].starting_point = curves[i].transform;
            var steps = child(curves[i].gameObject, "steps");
            curves[i].attacker = child(curves[i].gameObject, "attacker", typeof(SpriteRenderer));
            child(steps, "show", typeof(command_set_active)).GetComponent<command_set_active>().targe_object = curves[i].attacker;
            // the offsets that bend each leg of the strike out and in, mirrored with the minion when it strikes left
            var vector = child(curves[i].gameObject, "vector");
            child(vector, "out", typeof(scale_affected_vector)).at(0.1f, 0.1f);
            child(vector, "in", typeof(scale_affected_vector)).at(0.1f, -0.1f);
            for (int j = 0; j < 3; j++)
            {
                // a leg of the strike: a curve from one waypoint to the next
                var leg = child(steps, "curve" + j, typeof(coroutine_moveWithCurve)).GetComponent<coroutine_moveWithCurve>();
                // route() adds a Route and its four control points to the leg object itself.
                leg.curve_helper = route(leg.gameObject);
                leg.target = curves[i].attacker;
                leg.move_with_player = true;
                leg.move_t = 0.2f;
                curves[i].Curve_coroutine_helper.Add(leg.transform);
                // Each of the three legs is paired with the same vector object.
                curves[i].Vector_helper.Add(vector.transform);
            }
            child(steps, "hide", typeof(command_set_active)).GetComponent<command_set_active>().targe_object = curves[i].attacker;
        }
        way.minion1_script = curves[0];
        way.minion2_script = curves[1];
        way.minion3_script = curves[2];
        var manager = follow.GetComponent<minion_follow_attack_manager>();
        manager.detector = follow.GetComponent<follow_attack_detector>();
        manager.follow_attack = way;
        manager.pos_pool = pos_pool;
    }

    // the camera follows Alice; its child 1 loads scenes behind a fading panel
    static void camera(GameObject package, Transform player)
    {
        // camera_reference sits here, so camera_reference.instance.transform is this object.
        var cam = child(package, "camera", typeof(Camera), typeof(camera_reference));
        cam.tag = "MainCamera";
        // simple_follow tracks the transform passed in, Alice's body.
        var follow = cam.AddComponent<simple_follow>();
        follow.player = player;
        follow.max_jump_height = 3;
        follow.camera_offset = 1;
        child(cam, "background");
        // Created after background, so it is the camera's child 1, which last_check_point
        // activates to load scenes.
        var loader = child(cam, "scene_load", typeof(scene_load));
        loader.GetComponent<scene_load>().fade_time = 0.3f;
        // The fade panel starts transparent.
        child(loader, "fade", typeof(RectTransform), typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0;
    }

    static void sounds(GameObject package)
    {
        var sound = child(package, "sound", typeof(common_sound_reference));
        var reference = sound.GetComponent<common_sound_reference>();
        reference.persist_time = 2;
        child(sound, "alice_hurt", typeof(AudioSource), typeof(sound_simple)).GetComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
        child(sound, "basic_attack2", typeof(AudioSource), typeof(sound_simple)).GetComponent<AudioSource>().clip = new AudioClip { length = 0.3f };
        var bgm = child(sound, "forest_BGM", typeof(AudioSource), typeof(music_info_container));
        // The looping BGM's clip name and music_name are both "forest".
        bgm.GetComponent<AudioSource>().clip = new AudioClip { length = 90, name = "forest" };
        bgm.GetComponent<AudioSource>().loop = true;
        bgm.GetComponent<music_info_container>().music_name = "forest";
        bgm.AddComponent<SceneSound>();

        var music_UI = child(sound, "music_UI", typeof(UI_moveable)).GetComponent<UI_moveable>();
        music_UI.UI = child(music_UI.gameObject, "panel", typeof(RectTransform));
        music_UI.damp_t = 0.1f;
        // The music panel slides from 100 above down to its resting position.
        music_UI.start_pos = new Vector3(0, 100, 0);
        music_UI.end_pos = Vector3.zero;
        reference.music_UI = music_UI;
        reference.music_image = image(music_UI.UI, "music_image");
        reference.music_name = child(music_UI.UI, "music_name", typeof(RectTransform)).AddComponent<Text>();
        reference.author_name = child(music_UI.UI, "author_name", typeof(RectTransform)).AddComponent<Text>();
        reference.license = child(music_UI.UI, "license", typeof(RectTransform)).AddComponent<Text>();
    }

    // the map shows a floor for each visited level and the player's marker on the current one
    static void map(GameObject package)
    {
        var map = child(package, "map", typeof(map_manager)).GetComponent<map_manager>();
        var panel = child(map.gameObject, "map_UI", typeof(RectTransform), typeof(UI_with_fade_ver2));
        panel.GetComponent<UI_with_fade_ver2>().fade_time = 0.2f;
        // Hidden until opened; map_manager gets the fader rather than the panel object.
        panel.SetActive(false);
        map.UI_root = panel.GetComponent<UI_with_fade_ver2>();
        map.map_root = child(panel, "map_root", typeof(RectTransform)).transform;
        // The floor objects carry scene names, first_level among them, placed 100 apart.
        child(map.map_root.gameObject, "Level1-0", typeof(RectTransform)).at(-50, 0);
        child(map.map_root.gameObject, "Level1-1", typeof(RectTransform)).at(50, 0);
        map.player_pos_indicator = child(panel, "player_pos_indicator", typeof(RectTransform));
    }

    static void backgrounds(GameObject package)
    {
        var manager = child(package, "rolling_background", typeof(rolling_background_Manager));
        foreach (var name in new[] { "forest", "mountains" })
        {
            var fades = child(manager, name, typeof(rolling_background_fades)).GetComponent<rolling_background_fades>();
            fades.fade_time = 0.5f;
            var picture = child(fades.gameObject, name + "_picture", typeof(SpriteRenderer));
            // Each background gets a hidden picture, registered in gameobject_list for its 0.5 s
            // fade.
            picture.SetActive(false);
            fades.gameobject_list.Add(picture);
        }
    }

    // the first scene: the main menu, whose Start button brings in the save package
    public static main_menu main_menu(GameObject package)
    {
        main_menu menu = null;
        // The menu is built at the scene root; its save_package is set after Host.Build returns.
        Host.Build(() => menu = child(null, "main_menu", typeof(main_menu)).GetComponent<main_menu>());
        menu.save_package = package;
        return menu;
    }

    // the first level: ground and the entry that a new game starts at
    public static void level1()
    {
        // The ground box is centred at y -0.5 and is 1 high, so its top is at y 0.
        var ground = child(null, "ground").at(0, -0.5f);
        ground.layer = LayerMask.NameToLayer("ground");
        box(ground, 60, 1);
        // Named like last_check_point.first_entry_name, a new game's entry, and placed 1 above the
        // ground's top.
        var entry = child(null, "enter_by_CG1").at(0, 1);
        entry.tag = "entrence";
    }
}
