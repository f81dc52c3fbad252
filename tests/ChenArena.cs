/*
 * Builds Chen's boss fight for tests and keeps handles to the objects they check. build() starts a
 * new game, tags the ground, and calls room_and_chen inside Host.Build, then takes one step.
 * room_and_chen places Chen with her parts and tuning, the card pool, the charge curve, the extra
 * attack chains, the command list, the fight trigger and the health bar. Private fields the
 * components do not expose are written through set() by reflection. mounted_states must run before
 * the command list is built, because it creates egg_shoot, which that list holds.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Chen;

// Chen's boss room as its scene and her prefab hold it: Chen with her hitbox, eye, sounds, marks and mounted
// states, the card and egg pools, the charge curve, the health bar, the music and boss_start next to Alice's entry
public class ChenArena
{
    public alice.FSM alice;
    public Chen_AI chen;
    public GameObject room, bar_object, start, death_flag;
    public Chen_health_bar bar;
    public boss_end end;
    public scene_sound music;
    public bullet_pool_base cards, delayed_cards, eggs;
    /// <summary>
    /// Set by mounted_states and later placed in the command caller list, so it is null until the
    /// states are mounted.
    /// </summary>
    EggShoot_ChenStates egg_shoot;

    /// <summary>
    /// Looks up a public or non-public instance field by name. A wrong name makes GetField return
    /// null and the call throw, and a value of the wrong type makes SetValue throw.
    /// </summary>
    static void set(object o, string field, object value)
        => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static GameObject child(GameObject parent, string name, float x = 0, float y = 0, params Type[] types)
        => Scenes.child(parent, name, types).at(x, y);

    static T add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
        => child(parent, name, x, y, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Deactivates the object and hands it back, so creation and hiding fit in one expression.
    /// </summary>
    static GameObject hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Four control points, p0 to p3, are created at the route's own position and written into the
    /// Route's controlPoints.
    /// </summary>
    static Route route(GameObject parent)
    {
        var r = add<Route>(parent, "route");
        var points = new Transform[4];
        for (int i = 0; i < 4; i++) points[i] = child(r.gameObject, "p" + i).transform;
        set(r, "controlPoints", points);
        return r;
    }

    // a flight along a curve: a coroutine_root whose steps set the curve from a start to an end, then move the target on it
    static coroutine_root flight(GameObject parent, GameObject target, Transform from, Transform to, float bulge)
    {
        var root = add<coroutine_root>(parent, "flight");
        var steps = child(root.gameObject, "steps");
        var init = add<CurveInitializer>(steps, "init");
        var move = add<coroutine_moveWithCurve>(steps, "move");
        init.move_target = target.transform;
        init.starting_point = from;
        init.ending_point = to;
        init.p2_vec = add<scale_affected_vector>(root.gameObject, "rise", 0, bulge);
        init.p3_vec = add<scale_affected_vector>(root.gameObject, "fall", 0, bulge);
        init.route_script = move.curve_helper = route(root.gameObject);
        move.target = target;
        return root;
    }

    /// <summary>
    /// Every bullet goes on the enemy_bullet layer with a 0.3 box and a gravity-free Rigidbody2D
    /// added after its other components.
    /// </summary>
    static GameObject bullet(GameObject parent, string name, params Type[] types)
    {
        var b = child(parent, name, 0, 0, types);
        b.layer = LayerMask.NameToLayer("enemy_bullet");
        Scenes.box(b, 0.3f, 0.3f, true);
        var rig = b.AddComponent<Rigidbody2D>();
        rig.gravityScale = 0;
        return b;
    }

    /// <summary>
    /// Points the state at Chen. next_state is written only when given, and priority only when
    /// above 0, so otherwise the component keeps its own values.
    /// </summary>
    T mount<T>(GameObject states, string name, string next, int priority) where T : MonoBehaviour
    {
        var s = add<T>(states, name);
        set(s, "manager", chen);
        if (next != null) set(s, "next_state", next);
        if (priority > 0) set(s, "priority", priority);
        return s;
    }

    // World.new_game, then the room: Chen at x=5 facing Alice at x=0, the arena's edges at -7 and 9
    public static ChenArena build(bool old_weak_spot = false)
    {
        var a = new ChenArena { alice = World.new_game() };
        // The ground is tagged before building, outside Host.Build.
        GameObject.Find("ground").tag = "ground";
        Host.Build(() => a.room_and_chen(old_weak_spot));
        Host.Step();
        return a;
    }

    void room_and_chen(bool old_weak_spot)
    {
        child(null, "attack_scene", 0, 0, typeof(attack_scene));
        room = child(null, "boss_room");
        // Her 1.5-tall box is centred at y 0.75, so her feet rest at y=0. The ground checks below
        // her, at -0.7 and -0.85, sit at world y 0.05 and -0.1.
        var body = child(room, "Chen", 5, 0.75f, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer));
        Scenes.box(body, 1, 1.5f);
        chen = body.AddComponent<Chen_AI>();
        // Chen_AI is disabled when it is built.
        chen.enabled = false;
        var s = chen.static_parameter;

        Scenes.box(child(body, "hitbox"), 1, 1.5f, true).gameObject.AddComponent<Chen_HitBox>().state_manager = chen;
        Scenes.box(child(body, "eye"), 3, 1.5f, true).gameObject.AddComponent<enemy_eye>().manager = chen;
        s.scale_unaffected = child(body, "scale_unaffected").transform;
        foreach (var name in new[] { "hit_sound", "block_sound" })
            child(body, name, 0, 0, typeof(AudioSource), typeof(sound_simple)).GetComponent<AudioSource>().clip = new AudioClip { length = 0.3f };
        // The three block marks are stacked at heights 0.8, 1 and 1.2 above her centre.
        s.block_mark_sub = add<block_mark>(body, "block_mark", 0, 0.8f);
        s.block_mark_sub1 = add<block_mark>(body, "block_mark1", 0, 1);
        s.block_mark_sub2 = add<block_mark>(body, "block_mark2", 0, 1.2f);
        s.ground_check1 = child(body, "ground_check1", 0, -0.7f).transform;
        s.ground_check2 = child(body, "ground_check2", 0, -0.85f).transform;
        s.ground_layer_mask = LayerMask.GetMask("ground");
        s.dizzy_marker = hidden(child(body, "dizzy_marker", 0, 1));
        s.execute_mark = hidden(child(body, "execute_mark", 0, 1.3f));
        s.indicator_mask = hidden(child(body, "charge_mask")).transform;
        s.edge_indicator = hidden(child(body, "edge_indicator", 0, 0, typeof(SpriteRenderer))).transform;

        // the weak spot on her back: hit toward angle_center, from farther than player_safe_dis
        s.weak_spot = child(body, "weak_spot", 0.4f, 0.2f);
        Scenes.box(s.weak_spot, 0.4f, 0.4f, true);
        // old_weak_spot picks the older component, which takes a fixed Vector2.left as its angle
        // centre. The newer one measures from a point 1 to the spot's left, uses her body as its
        // centre, and has a safe distance of 1. Both allow up to 45° and accept only player
        // bullets.
        var spot = s.weak_spot.AddComponent(old_weak_spot ? typeof(weak_spot_lv0) : typeof(weak_spot_lv0_ver2));
        set(spot, "weak_spot_owner", chen);
        set(spot, "max_angle_from_center", 45f);
        set(spot, "hittable_layer", (LayerMask)LayerMask.GetMask("player_bullet"));
        if (old_weak_spot) set(spot, "angle_center", Vector2.left);
        else
        {
            set(spot, "angle_center", child(s.weak_spot, "angle_center", -1, 0).transform);
            set(spot, "center", body.transform);
            set(spot, "player_safe_dis", 1f);
        }
        // The weak spot starts hidden.
        hidden(s.weak_spot);

        // These marks at -7 and 9 are the arena's edges.
        s.mark1 = child(room, "mark_left", -7, 0.75f).transform;
        s.mark2 = child(room, "mark_right", 9, 0.75f).transform;
        s.marks.Add(s.mark1);
        s.marks.Add(s.mark2);
        s.jump_force = new Vector2(3, 5);
        s.vel_turn_to_cat = new Vector2(3, 6);
        s.vel_turn_to_human = new Vector2(-2, 7);
        s.char_attack_jump_dir = new Vector2(2, 4);
        s.charge_attack_follow_vel = new Vector2(6, -6);
        s.indicator_color_red = Color.red;
        s.indicator_color_yellow = new Color(1, 1, 0);

        // the charge curve: child 0 the curve shown from Chen (its child 1 the route), child 1 the landing sign
        var indicator = child(room, "charge_indicator");
        s.charge_attack_indicator_root = indicator.transform;
        var curve = add<show_actual_curve>(indicator, "curve");
        curve.lineRenderer = hidden(child(curve.gameObject, "line", 0, 0, typeof(LineRenderer))).GetComponent<LineRenderer>();
        curve.curve_indicatior = route(curve.gameObject);
        // The curve is drawn with 11 points from Chen's body, and its line starts hidden.
        curve.num_points = 11;
        curve.show_parent = body.transform;
        add<SpriteRenderer>(child(hidden(child(indicator, "sign")), "arrow"), "sprite");

        // The pool has six cards, each dealing 10 damage and removed after 3 s.
        cards = add<bullet_pool_base>(room, "card_pool");
        for (int i = 0; i < 6; i++)
        {
            var card = bullet(cards.gameObject, "card" + i, typeof(SpriteRenderer), typeof(bullet_card)).GetComponent<bullet_card>();
            card.destroy_time = 3;
            card.damage = 10;
        }
        s.card_pool = cards.gameObject;

        // A new Chen_Parameter replaces the one on the component, so any field left out of this
        // initializer keeps the type's default.
        chen.parameter = new Chen_Parameter
        {
            health = 100, max_health = 100, idle_time = 0.5f, still_time_after_hit = 0.3f, chase_speed = 4, cat_vel = 8,
            pause_frame = 3, mask_end_time = 0.1f, card_speed = 10, dis_to_start_long_range_attack = 30, hit_speed = 3,
            block_time = 2, max_hit_in_block = 2, max_hit_in_hit_state = 4, hit_time_to_enter_hit_state = 2,
            sliding_window_time_hit_in_hit_state = 2, max_random_shoot = 3, max_angle = 15,
            charge_attack_part0_jump_time = 0.5f, charge_attack_aim_time = 1, charge_attack_blink_time = 0.4f,
            indicator_move_speed = 6, line_indicator_height_close = 2, line_indicator_height_far = 2,
            line_indicator_por_close = 0.2f, line_indicator_por_far = 0.2f, charge_attack_dash_speed = 12,
            charge_attack2_pause1_time = 0.1f, charge_attack2_jump_time = 0.1f, charge_attack2_attack_time = 0.1f,
            charge_attack2_pause2_time = 0.1f, blink_interval = 0.1f, break_down_time = 1
        };

        mounted_states(body);

        // the animation events of her clips reach commands through the CommandCaller_list on her
        s.command_caller = body.AddComponent<CommandCaller_list>();
        death_flag = hidden(child(room, "defeated_sign"));
        var on_death = add<command_set_active>(body, "Chen_death_commands");
        on_death.targe_object = death_flag;
        set(s.command_caller, "commands", new System.Collections.Generic.List<Transform> { on_death.transform, egg_shoot.transform });

        // boss_start at Alice's entry: its event_caller plays the boss music and starts the fight
        start = child(null, "boss_start", 0, 1, typeof(boss_start));
        Scenes.box(start, 1, 2, true);
        var events = child(null, "boss_events", 0, 0, typeof(event_caller), typeof(scene_sound));
        // With call_actions_on_wake false, the caller's actions wait for boss_start to call them.
        events.GetComponent<event_caller>().call_actions_on_wake = false;
        music = events.GetComponent<scene_sound>();
        var boss_music = child(events, "boss_BGM", 0, 0, typeof(AudioSource), typeof(sound_simple));
        boss_music.GetComponent<AudioSource>().clip = new AudioClip { length = 60 };
        var fight = add<command_Chen_state_shift>(events, "fight");
        fight.chen_ai = chen;
        // This command moves Chen to her fight state.
        fight.state = command_Chen_state_shift.nextState.fight;
        start.GetComponent<boss_start>().Chen = body;
        start.GetComponent<boss_start>().boss_event_caller = events.GetComponent<event_caller>();

        bar_object = child(null, "chen_health_bar", 0, 0, typeof(RectTransform), typeof(Canvas));
        bar = bar_object.AddComponent<Chen_health_bar>();
        bar.hp_image = add<Image>(bar_object, "hp");
        bar.hp_effect_image = add<Image>(bar_object, "hp_effect");
        bar.chen_script = chen;
        // On the boss's end, boss_end gets the music player, the room and the health bar object.
        end = add<boss_end>(null, "boss_end");
        end.Chen_s_music_player = music;
        end.room = room;
        end.health_bar = bar_object;
    }

    // the final-boss chains under her mounting point, named as attack_root calls them
    void mounted_states(GameObject body)
    {
        var states = child(body, "states");
        // The states child is registered as one of Chen's extra mounting points.
        chen.additional_state_mounting_points.Add(states.transform);

        // The attack3 chain runs turn to cat, cat run, cat jump and egg shoot, and then hands on
        // to charge_attack_part0. The last two have priority 31.
        mount<TurnToCat_ChenStates>(states, "attack3_turn_to_cat", "attack3_cat_run", 0);
        mount<CatRun_ChenStates>(states, "attack3_cat_run", "attack3_cat_jump", 0);
        mount<CatJump_ChenState>(states, "attack3_cat_jump", "attack3_egg_shoot", 31);
        egg_shoot = mount<EggShoot_ChenStates>(states, "attack3_egg_shoot", "charge_attack_part0", 31);
        egg_shoot.animation_name = "Base Layer.Chen_roll_and_shoot_2";

        // Unlike attack3, this turn heads to the centre point at x=2 before the run and charge.
        var to_center = mount<TurnToCat_ChenStates>(states, "attack4_turn_to_cat", "attack4_cat_run", 0);
        to_center.run_to_center = true;
        to_center.center = child(room, "center", 2, 0.75f).transform;
        mount<CatRun_ChenStates>(states, "attack4_cat_run", "attack4_charging", 0);
        var charging = mount<Attack4_charging_ChenStates>(states, "attack4_charging", "attack4_rolling_shot", 33);
        charging.charge_attack_aim_time = 0.6f;
        charging.charge_attack_blink_time = 0.3f;
        // The charge sets off along a (1, 3) vector and lands along a (0, 3) vector.
        charging.set_off_vec = add<scale_affected_vector>(charging.gameObject, "set_off", 1, 3);
        charging.landing_vec = add<scale_affected_vector>(charging.gameObject, "landing", 0, 3);
        var rolling = mount<Attack4_rollingShot_ChenStates>(states, "attack4_rolling_shot", "attack_root", 34);
        // The roll lasts 1 s and shoots at the player every 0.3 s, about three shots from five
        // pooled cards.
        rolling.rolling_time = 1;
        rolling.shoot_interval = 0.3f;
        rolling.shoot_at_player = true;
        rolling.card_pool = delayed_cards = add<bullet_pool_base>(room, "delayed_card_pool");
        for (int i = 0; i < 5; i++)
        {
            var card = bullet(delayed_cards.gameObject, "delayed_card" + i, typeof(SpriteRenderer), typeof(RotateBySpeed), typeof(delayed_card)).GetComponent<delayed_card>();
            card.GetComponent<RotateBySpeed>().auto_assign = true;
            // Each delayed card moves at speed 1 in its delayed colour for 0.5 s, then boosts to
            // 12 in red. It deals 10 damage and is removed after 2 s.
            card.delayed_time = 0.5f;
            card.delayed_speed = 1;
            card.boost_speed = 12;
            card.destroy_time = 2;
            card.damage = 10;
            card.delayed_color = new Color(0, 0, 1);
            card.boost_color = Color.red;
        }

        mount<TurnToCat_ChenStates>(states, "attack5_turn_to_cat", "attack5_cat_run", 0);
        mount<CatRun_ChenStates>(states, "attack5_cat_run", "attack5_charging", 0);
        // The attack5 chain ends in charging with no next_state set.
        mount<JumpAttack_charging_ChenStates>(states, "attack5_charging", null, 31);

        // eggs: each flies from Chen to its target; the mother splits on the ground into two eggs flying apart
        egg_shoot.pool_script = eggs = add<bullet_pool_base>(room, "egg_pool");
        for (int i = 0; i < 2; i++)
        {
            // The first egg targets (0, 0.75) and the second targets (-3, 0).
            egg_shoot.shoot_destinations.Add(child(room, "egg_target" + i, i == 0 ? 0 : -3, i == 0 ? 0.75f : 0).transform);
            var egg = add<EggMain_Chen>(eggs.gameObject, "egg" + i);
            var mother = bullet(egg.gameObject, "egg_mother" + i, typeof(EggMother_Chen)).GetComponent<EggMother_Chen>();
            mother.root = mother.gameObject;
            mother.damage = 10;
            // Each mother flies from Chen's body with a bulge of 3. Its two children are hidden
            // and each flies from the mother to a split point 2 to either side, with a bulge of 2.
            egg.flying_trajactory = flight(egg.gameObject, mother.gameObject, body.transform, null, 3);
            egg.curve_initializer = egg.flying_trajactory.GetComponentInChildren<CurveInitializer>();
            for (int k = 0; k < 2; k++)
            {
                var egg_child = bullet(egg.gameObject, $"egg{i}_child{k}", typeof(EggChild_Chen)).GetComponent<EggChild_Chen>();
                egg_child.root = egg_child.gameObject;
                egg_child.damage = 10;
                var split = child(mother.gameObject, "split" + k, k == 0 ? -2 : 2, 0).transform;
                egg_child.flying_trajactory = flight(egg_child.gameObject, egg_child.gameObject, mother.transform, split, 2);
                hidden(egg_child.gameObject);
                if (k == 0) mother.child_bullet1 = egg_child; else mother.child_bullet2 = egg_child;
            }
        }
    }
}
