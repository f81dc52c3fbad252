/*
 * builds enemies in the test scene inside Host.Build, each from bare GameObjects with its children
 * in the order its scripts look them up and its Inspector fields set by hand, and returns the AI
 * so a test can read its state. body and trigger make the shared parts; enemy<T> builds the
 * skeleton of a mounted-state enemy, which walker and archer then fill with states through state
 * and transit, while set writes fields by name where they are private. put and slash are how a
 * test moves Alice and hits an enemy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// the other enemies as their prefabs hold them: the children, tags, layers and Inspector fields their scripts read
public static class Enemies
{
    /// <summary>
    /// counts slashes so each gets its own name; being static, the count carries on across calls.
    /// </summary>
    static int bullets;

    public static void put(alice.FSM alice, float x)
    {
        // the same floor height as ConversationTests.put, but with a single step to settle.
        alice.transform.position = new Vector3(x, 0.75f, 0);
        Host.Step();
    }

    // a player's slash on the player_bullet layer, facing right (1) or left (-1): it lands, then it is gone
    public static void slash(Vector3 at, float damage, float facing = 1)
    {
        GameObject b = null;
        Host.Build(() =>
        {
            // a fresh player attack on each call, named slash0, slash1 and so on.
            b = Scenes.child(null, "slash" + bullets++, typeof(player_attack_base), typeof(attack_dir_scale)).at(at.x, at.y);
            b.layer = LayerMask.NameToLayer("player_bullet");
            // facing is written as the x scale, so -1 mirrors the slash.
            b.transform.localScale = new Vector3(facing, 1, 1);
            Scenes.box(b, 0.5f, 0.5f, true);
            b.GetComponent<player_attack_base>().damage = damage;
            b.GetComponent<player_attack_base>().damage_cooldown = 1;
        });
        // it exists for exactly three steps, then is switched off.
        for (int i = 0; i < 3; i++) Host.Step();
        b.SetActive(false);
    }

    static GameObject body(string name, float x, float y, params Type[] components)
    {
        // every body gets a Rigidbody2D, an Animator and a SpriteRenderer, which enemy<T>, takana
        // and the white mask take from it.
        var g = Scenes.child(null, name, components).at(x, y);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>().material.SetFloat("_float_as_bool", 1);
        return g;
    }

    static GameObject trigger(GameObject parent, string name, float x, float width, float height, params Type[] components)
    {
        // a child offset by x at y 0, with a box of the given width and height, flagged as the
        // conversation boxes are.
        var g = Scenes.child(parent, name, components).at(x, 0);
        Scenes.box(g, width, height, true);
        return g;
    }

    // the level 1 katana elf: 0 eye, 1 death effect, 2 hurt box, 3 hit sound, 4 block sound, 5 what does not flip
    public static Elf_lv1_katana_AI elf(float x)
    {
        Elf_lv1_katana_AI elf = null;
        Host.Build(() =>
        {
            // the attack_scene and a pool of two cards sit at the root of the scene, not under the
            // elf.
            Scenes.child(null, "attack_scene", typeof(attack_scene));
            var pool = Scenes.child(null, "card_pool", typeof(bullet_pool_base));
            for (int i = 0; i < 2; i++)
            {
                var card = trigger(pool, "card" + i, 0, 0.3f, 0.3f, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(bullet_card));
                // each card is an enemy bullet, kinematic, dealing 10 with destroy_time 3.
                card.layer = LayerMask.NameToLayer("enemy_bullet");
                card.GetComponent<Rigidbody2D>().isKinematic = true;
                card.GetComponent<bullet_card>().damage = 10;
                card.GetComponent<bullet_card>().destroy_time = 3;
            }
            var g = body("elf", x, 0.75f);
            Scenes.box(g, 1, 1.5f);
            elf = g.AddComponent<Elf_lv1_katana_AI>();
            // the children below are made in the order numbered above; moving a line shifts those
            // indices.
            trigger(g, "eye", 0, 4, 2, typeof(enemy_eye)).GetComponent<enemy_eye>().manager = elf;
            Scenes.child(g, "death_effect").SetActive(false);
            trigger(g, "hurtbox", 0, 1, 1.5f, typeof(Chen_HitBox)).GetComponent<Chen_HitBox>().state_manager = elf;
            foreach (var name in new[] { "hit_sound", "block_sound" })
                Scenes.child(g, name, typeof(AudioSource), typeof(sound_simple)).GetComponent<AudioSource>().clip = new AudioClip { length = 0.3f };
            // the health bar is child 5, the part that does not flip with the elf.
            elf.static_parameter.scale_unaffected = Scenes.child(g, "health_bar").transform;
            elf.static_parameter.card_pool = pool;
            // health starts at its maximum, 100.
            elf.parameter = new Elf_lv1_katana_Parameter
            {
                health = 100, max_health = 100, idle_time = 10, chase_speed = 2, charge_speed = 6, card_speed = 8,
                block_time = 1, max_hit_in_block = 2, hit_time_to_enter_hit_state = 2, max_hit_in_hit_state = 4,
                sliding_window_time_hit_in_hit_state = 2, pause_frame = 3, mask_end_time = 0.2f, hit_speed = 3,
                still_time_after_hit = 1, death_time = 0.5f
            };
        });
        return elf;
    }

    // the katana minion between two patrol points in its area: 0 hit box, 1 death effect, 2 hurt box, 3/0 the tell, 4 eye, 5 back eye
    public static enemy_minion_takana_FSM takana(float x, float left, float right)
    {
        enemy_minion_takana_FSM t = null;
        Host.Build(() =>
        {
            // the patrol area is centred between the points and 2 wider than their gap: left 0 and
            // right 6 give a box centred at 3 and 8 wide, reaching 1 past each point.
            var area = Scenes.child(null, "patrol_area").at((left + right) / 2, 1);
            Scenes.box(area, right - left + 2, 4, true);
            var g = body("takana", x, 0.5f);
            Scenes.box(g, 1, 1);
            t = g.AddComponent<enemy_minion_takana_FSM>();
            // hit_box sits at -1, on the same side as the eye at -2, while back_eye sits at 1.5 on
            // the other side.
            trigger(g, "hit_box", -1, 1, 1);
            Scenes.child(g, "death_effect");
            trigger(g, "hurtbox", 0, 1, 1, typeof(Chen_HitBox)).GetComponent<Chen_HitBox>().state_manager = t;
            // the tell is child 3, and its effect, hidden, is the tell's child 0.
            Scenes.child(Scenes.child(g, "tell"), "tell_effect").SetActive(false);
            trigger(g, "eye", -2, 3, 1.5f, typeof(enemy_eye)).GetComponent<enemy_eye>().manager = t;
            trigger(g, "back_eye", 1.5f, 1, 1.5f, typeof(back_eye)).GetComponent<back_eye>().manager = t;
            var s = t.static_parameter;
            s.animator = g.GetComponent<Animator>();
            s.scale_unaffected = Scenes.child(g, "health_bar").transform;
            // the patrol points are roots, so they stay put while the minion moves; the count
            // matches the two of them.
            s.patrol_points = new[] { Scenes.child(null, "point_a").at(left, 0.5f).transform, Scenes.child(null, "point_b").at(right, 0.5f).transform };
            s.patrol_points_count = 2;
            s.patrol_area = area.GetComponent<Collider2D>();
            t.parameter = new enemy_minion_takana_Parameter
            {
                health = 30, idle_time = 0.3f, patrol_speed = 2, turning_time = 0.3f, chase_speed = 2, attack_area = 1,
                attack_start_time = 0.1f, attack_presist_time = 0.2f, attack_time = 0.5f, hit_force = 100,
                still_time_after_hit = 0.5f, death_time = 0.5f
            };
        });
        return t;
    }

    // a mounted-state enemy: its managers on the root, child 0 "states" (one object a state), 1 its hurt box
    // with the hit manager and the white mask, 2 the hit effect that plays on the side a hit came from
    public static T enemy<T>(float x, Type physics, Type hits, float health) where T : EnemyAI
    {
        T ai = null;
        Host.Build(() =>
        {
            // named after T, with the effect manager and the given physics manager on the root.
            var g = body(typeof(T).Name, x, 0.5f, typeof(simpleEffectManager), physics);
            Scenes.box(g, 1, 1);
            // kinematic, so gravity does not move it.
            g.GetComponent<Rigidbody2D>().isKinematic = true;
            ai = g.AddComponent<T>();
            ai.root = g.transform;
            // health and max_health start equal.
            ai.shared_parameter.health = ai.shared_parameter.max_health = health;
            ai.default_starting_state = "idle";
            // states is the root's child 0, where state() puts each state; body makes no children
            // first, so the index holds.
            ai.states_mounting_points.Add(Scenes.child(g, "states").transform);
            ai.physicsManager = g.GetComponent<PhysicsManager>();
            var fx = g.GetComponent<simpleEffectManager>();
            fx.animator = g.GetComponent<Animator>();
            fx.enemyAI = ai;
            fx.flip_target = g.transform;
            ai.effectManager = fx;

            // the hurt box is child 1; hits has to be simpleHitManager or derive from it, or the
            // GetComponent below finds nothing.
            var hurt = trigger(g, "hurtbox", 0, 1, 1, hits, typeof(HitEffect_whiteMask));
            var mask = hurt.GetComponent<HitEffect_whiteMask>();
            mask.mat_container = g.GetComponent<SpriteRenderer>();
            mask.show_time = 0.1f;
            var hm = hurt.GetComponent<simpleHitManager>();
            hm.enemy_AI = ai;
            hm.playerBulletLayer = LayerMask.GetMask("player_bullet");
            hm.record_period_hitTimesCheck = 1;
            hm.hit_time_to_enter_hit_state = 1;
            hm.hit_effect_container = hurt.transform;
            // hit_effect is child 2, with its animator and flip helper taken from its own object.
            hm.animation_script = Scenes.child(g, "hit_effect", typeof(Animator), typeof(flip_helper), typeof(playHitAnim)).GetComponent<playHitAnim>();
            hm.animation_script.animator = hm.animation_script.GetComponent<Animator>();
            hm.animation_script.flip_script = hm.animation_script.GetComponent<flip_helper>();
            hm.animation_script.animation_name = "hit_effect";
            ai.hitManager = hm;
            // the first state under states, with idle_time 100; archer finds it again as child 0
            // of states and shortens it.
            state<SimpleStateIdle>(ai, "idle").idle_time = 100;
        });
        return ai;
    }

    // sets fields as the Inspector does, by name, private serialized ones too
    public static T set<T>(T o, params (string field, object value)[] fields)
    {
        // with these flags GetField sees public fields and the non-public ones declared on o's own
        // runtime type; a name it does not find gives null and SetValue then throws, and each
        // value must fit the field's type, as 1f does a float.
        foreach (var (field, value) in fields)
            o.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        return o;
    }

    public static Component state(EnemyAI ai, Type type, string name, int priority, string next)
    {
        // each state is a child of ai's child 0, the states object enemy<T> made, and its name is
        // what transit and next_state_name refer to.
        var s = Scenes.child(ai.transform.GetChild(0).gameObject, name, type).GetComponent(type);
        set(s, ("priority", priority));
        // this GetField sees public fields only: states with a public next_state_name get next and
        // strong_transit true, and others keep their own.
        if (type.GetField("next_state_name") != null) set(s, ("next_state_name", next), ("strong_transit", true));
        return s;
    }

    /// <summary>
    /// by default priority 10 and next attack_root, the walker's hub state.
    /// </summary>
    public static S state<S>(EnemyAI ai, string name, int priority = 10, string next = "attack_root") where S : Component
        => (S)state(ai, typeof(S), name, priority, next);

    public static command_transitState transit(GameObject parent, EnemyAI ai, string next, bool strong)
    {
        // a command object named to_<next> under parent; the views below hold it as the command
        // that moves ai to next, strongly or not.
        var c = Scenes.child(parent, "to_" + next, typeof(command_transitState)).GetComponent<command_transitState>();
        c.enemyAI = ai;
        c.next_state = next;
        c.strong = strong;
        return c;
    }

    // the walker: it idles, walks on the ground at Alice once its sight finds her, attacks once she is in reach
    // (its clip shows a slash box), and fades out backing away when it dies
    public static Lv1Katana_AI walker(float x)
    {
        Lv1Katana_AI ai = null;
        Host.Build(() =>
        {
            // 10 health, walking with the platform physics and the simple hit manager.
            ai = enemy<Lv1Katana_AI>(x, typeof(PhysicsManager_Platform), typeof(simpleHitManager), 10);
            var g = ai.gameObject;
            var ground = (PhysicsManager_Platform)ai.physicsManager;
            ground.rig = g.GetComponent<Rigidbody2D>();
            ground.floating_dis = 0.5f;
            // floor checks test the ground layer only, from front at -0.5 and back at 0.5, so as
            // built it faces -x.
            ground.ground_LayerMask = LayerMask.GetMask("ground");
            ground.ground_check_point_front = Scenes.child(g, "front").at(-0.5f, 0).transform;
            ground.ground_check_point_back = Scenes.child(g, "back").at(0.5f, 0).transform;

            // sight is 8 wide: Alice entering sends it strongly to attack_root, and leaving sends
            // it to idle.
            var sight = trigger(g, "sight", 0, 8, 2, typeof(enemyView_BiTransit)).GetComponent<enemyView_BiTransit>();
            sight.entering_command = transit(sight.gameObject, ai, "attack_root", true).transform;
            sight.exiting_command = transit(sight.gameObject, ai, "idle", true).transform;
            // reach is 2 wide: inside it the weaker transit goes to attack.
            var reach = trigger(g, "reach", 0, 2, 2, typeof(simpleEnemyView)).GetComponent<simpleEnemyView>();
            reach.command = transit(reach.gameObject, ai, "attack", false).transform;

            // the hub, at priority 0: with reach as its view it picks move or attack.
            var root = state<SimpleState_intermediate>(ai, "attack_root", 0);
            root.view = reach;
            root.move_state_name = "move";
            root.attack_state_name = "attack";
            // priorities as set here and in enemy<T>: hub 0, idle 10, move and attack 20, hit 30,
            // death 50.
            var move = state<simpleStateMoveAtPlayer>(ai, "move", 20);
            move.animation_name = "walk";
            move.speed = 2;
            move.lock_y = move.continous = true;
            state<simpleState_attackByAnim>(ai, "attack", 20).max_attack_time = 1;
            var hit = state<SimpleStateIdle>(ai, "hit", 30);
            hit.animation_name = "hit";
            hit.idle_time = 0.3f;
            // death plays its clip, moves away at speed 1 on a fixed y, fades over 0.8 s and waits
            // 1 s before switching off.
            var death = state<State_Fadingdeath>(ai, "death", 50);
            death.death_animation_name = "death";
            death.wait_time_to_set_inactive = 1;
            death.move_away_speed = 1;
            death.lock_y = true;
            death.fade_script = g.AddComponent<sprite_with_fade>();
            death.fade_script.fade_time = 0.8f;

            // the attack clip's events: one shows the slash box, one ends the attack
            var slash_box = Scenes.child(g, "slash_box");
            slash_box.SetActive(false);
            var events = Scenes.child(g, "anim_events", typeof(AnimatorContoller), typeof(CommandCaller_list));
            var show = Scenes.child(events, "slash", typeof(command_set_active)).GetComponent<command_set_active>();
            show.targe_object = slash_box;
            set(events.GetComponent<CommandCaller_list>(), ("commands", new List<Transform> { show.transform }));
            set(events.GetComponent<AnimatorContoller>(), ("enemyAI", ai), ("command_caller", events.GetComponent<CommandCaller_list>()));
        });
        return ai;
    }

    // the archer: a charge bar over its head, an aim line from its centre, and the launcher its attack clip switches on
    public static Lv1Katana_AI archer(float x, float y, bool downward)
    {
        Lv1Katana_AI ai = null;
        Host.Build(() =>
        {
            ai = enemy<Lv1Katana_AI>(x, typeof(simplePhysicsManager), typeof(simpleHitManager), 30);
            // enemy<T> placed it at y 0.5; this moves it to y.
            var g = ai.gameObject.at(x, y);
            // the bar sits 1 above the archer, with its empty mark at -0.5 and its full mark at
            // 0.5.
            var bar = Scenes.child(g, "charge_bar", typeof(SpriteRenderer), typeof(ChargingIndicator)).at(0, 1).GetComponent<ChargingIndicator>();
            bar.spriteRenderer = bar.GetComponent<SpriteRenderer>();
            bar.mask_container = Scenes.child(bar.gameObject, "mask").transform;
            bar.empty_pos = Scenes.child(bar.gameObject, "empty").at(-0.5f, 0).transform;
            bar.full_pos = Scenes.child(bar.gameObject, "full").at(0.5f, 0).transform;
            // the aim line starts at the archer's centre, reaches at most 10 and is cut by ground.
            var aim = Scenes.child(g, "aim", typeof(StraightLineAttack_Indicator)).GetComponent<StraightLineAttack_Indicator>();
            aim.lineRenderer_holder = Scenes.child(aim.gameObject, "line", typeof(LineRenderer));
            aim.center = g.transform;
            aim.length_constraint = 10;
            aim.blocking_layers = LayerMask.GetMask("ground");
            // bar and aim share colours: red while charging, white when full.
            bar.charging_color = aim.charging_color = Color.red;
            bar.full_charged_color = aim.full_charged_color = Color.white;

            // a pool of two arrows, inactive until launched, each an enemy bullet dealing 10 with
            // destroy_time 2.
            var arrows = Scenes.child(null, "arrows", typeof(pool));
            for (int i = 0; i < 2; i++)
            {
                var arrow = trigger(arrows, "arrow" + i, 0, 0.4f, 0.2f, typeof(Rigidbody2D), typeof(Arrow));
                arrow.layer = LayerMask.NameToLayer("enemy_bullet");
                arrow.GetComponent<Rigidbody2D>().isKinematic = true;
                arrow.GetComponent<Arrow>().destroy_time = 2;
                arrow.GetComponent<Arrow>().damage = 10;
                arrow.SetActive(false);
            }
            // GetComponent<ArrowLauncher> returns the ArrowLauncher2 as well only if
            // ArrowLauncher2 derives from ArrowLauncher, which the later cast also needs.
            var launcher = (ArrowLauncher)Scenes.child(g, "launcher", downward ? typeof(ArrowLauncher2) : typeof(ArrowLauncher)).GetComponent<ArrowLauncher>();
            launcher.pool_script = arrows.GetComponent<pool>();
            launcher.speed = 8;
            // shoot_onEnable with the launcher starting inactive: it fires once the attack
            // switches it on.
            launcher.shoot_onEnable = true;
            launcher.gameObject.SetActive(false);

            // the idle that enemy<T> made, shortened to 0.5 s and leading to arrow.
            var idle = ai.transform.GetChild(0).GetChild(0).GetComponent<SimpleStateIdle>();
            idle.idle_time = 0.5f;
            idle.next_state_name = "arrow";
            // arrow, at priority 20, leads back to idle; its times and its bar, aim and launcher
            // are set by name, since set reaches private fields.
            var arrow_state = state(ai, downward ? typeof(DownwardArrowAttackState) : typeof(SimpleStateArrowAttack), "arrow", 20, "idle");
            set(arrow_state, ("charging_time", 1f), ("showing_time", 0.3f), ("attacking_time", 0.5f),
                ("chargingIndicator", bar), ("straightLineAttack_Indicator", aim), ("arrowLauncher", launcher));
            // downward sets both the launcher's starting direction and the state's attack
            // direction to down.
            if (downward)
            {
                ((ArrowLauncher2)launcher).awake_shoot_dir = Vector2.down;
                ((DownwardArrowAttackState)arrow_state).attack_dir = Vector2.down;
            }
        });
        return ai;
    }

    // the old shooter, drawn three times its size: it flies near home inside its range box, its eye on child 0, its bullets in bullet1_pool
    public static FSM shooter(float x, float y)
    {
        FSM fsm = null;
        Host.Build(() =>
        {
            var pool = Scenes.child(null, "bullet1_pool", typeof(bullet1_pool));
            for (int i = 0; i < 2; i++)
                Scenes.child(pool, "bullet1_" + i, typeof(Rigidbody2D), typeof(bullet1)).GetComponent<Rigidbody2D>().isKinematic = true;
            var g = Scenes.child(null, "shooter", typeof(Rigidbody2D), typeof(Animator)).at(x, y);
            // no gravity, so it stays at its height.
            g.GetComponent<Rigidbody2D>().gravityScale = 0;
            // the sizes below are local, so at scale 3 the 0.3 box and the 2.7 wide eye span 0.9
            // and 8.1 in the world.
            g.transform.localScale = new Vector3(3, 3, 3);
            Scenes.box(g, 0.3f, 0.3f, true);
            trigger(g, "eye", 0, 2.7f, 2, typeof(eye));
            fsm = g.AddComponent<FSM>();
            var p = fsm.parameter;
            p.health = 20;
            p.idleSpeed = 0.5f;
            p.idleTime = 1;
            p.limitDistanceInIdle = 1;
            p.chaseSpeed = 2;
            p.attackArea = 2;
            p.attackInterval = 1;
            // home is a root at the spawn point, so it stays where the shooter began.
            p.defaultPosition = Scenes.child(null, "home").at(x, y).transform;
            // the box's top left corner, then its bottom right one
            p.range = new[] { Scenes.child(null, "range0").at(x - 6, y + 3).transform, Scenes.child(null, "range1").at(x + 6, y - 3).transform };
            p.pool = pool;
        });
        return fsm;
    }
}
