/*
 * Builds Aya's boss arena and drives her state machine through whole fights, then checks what
 * Alice and the scene show at each step. arena() lays out Aya, her tuning, the blade pool, the
 * photo camera, the wind field, the health bar and the talk trigger inside one Host.Build call,
 * then takes a single step. A test then presses C after start() to begin the fight. play() carries
 * Aya's current state to its end by waiting for timed states or by firing the clip events the
 * others need. until() repeats play() until a named state comes up, and hit() briefly lays a
 * player card over her hitbox. Every assertion counts on the arena's numbers, such as 100 health,
 * blade speed 8 and flash damage 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the boss Aya: her arena as the boss scene holds it, her clips' animation events where the clips have them
public class AyaTests
{
    /// <summary>
    /// Handles that arena() fills and the tests read or steer: Alice's state machine, Aya's AI, the
    /// room, the photo camera, the umbrella and its hint, the blade pool, the caption parent and
    /// the health bar.
    /// </summary>
    class Arena
    {
        public alice.FSM alice;
        public Aya_AI aya;
        public GameObject room, camera, umbrella, hint, pool;
        public Transform captions;
        public Aya_health_bar bar;
    }

    /// <summary>
    /// A named empty child placed at (x, y), used as a marker transform for targets, ground points
    /// and the camera point.
    /// </summary>
    static GameObject point(GameObject parent, string name, float x, float y) => Scenes.child(parent, name).at(x, y);

    // Alice at x=0 on the ground, Aya at x=6 beside her, the conversation that starts the fight under Alice
    static Arena arena()
    {
        // Alice comes from World.new_game before anything else is built, so the layer rules and
        // Host.Build apply in her world.
        var a = new Arena { alice = World.new_game() };
        // The layer indices are read once and used both for the collision matrix below and for the
        // layers of the body, the hitbox and the blades.
        int bullet = LayerMask.NameToLayer("enemy_bullet"), enemy = LayerMask.NameToLayer("enemy");
        // the project's layer matrix: enemies and their bullets pass Alice's body and feet (only her hurtbox takes bullets), background objects and each other
        foreach (var layer in new[] { "player", "one_way_platform_check", "background_obj", "enemy_bullet" })
            foreach (var l in new[] { enemy, bullet }) Physics2D.IgnoreLayerCollision(l, LayerMask.NameToLayer(layer));
        // Every object is created inside Host.Build. The single Host.Step afterwards lets the new
        // components start before any test reads them.
        Host.Build(() =>
        {
            // Aya stands at (6, 1) with a 1 by 2 box, so the box's bottom sits at y=0 on the
            // ground.
            var body = Scenes.child(null, "Aya", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator)).at(6, 1);
            body.tag = "enemy";
            body.layer = enemy;
            Scenes.box(body, 1, 2);
            // The flag starts at 1. The damage test expects it to read 0 right after a hit and 1
            // again 0.3 s later, which matches mask_end_time.
            body.GetComponent<SpriteRenderer>().material.SetFloat("_float_as_bool", 1);
            var aya = a.aya = body.AddComponent<Aya_AI>();
            var hitbox = Scenes.child(body, "hitbox", typeof(Chen_HitBox));
            hitbox.layer = enemy;
            Scenes.box(hitbox, 1, 2, true);
            // The hitbox hands the hits it receives to Aya through state_manager.
            hitbox.GetComponent<Chen_HitBox>().state_manager = aya;
            // The caption parent sits 1.5 above her. caption() reports whichever of the five
            // inactive children is active, and the combo test expects these exact names.
            a.captions = Scenes.child(body, "skill_names").at(0, 1.5f).transform;
            foreach (var name in new[] { "blow", "down_dash", "up_dash", "kick", "air_blade" })
                Scenes.child(a.captions.gameObject, name, typeof(block_mark)).SetActive(false);

            // Several values are matched by assertions further down. Two shots per volley give two
            // shoot_in_air entries. A blade speed of 8 is the checked blade magnitude. A third
            // ground hit gives "hit", and two more give counter_back_flip. A death_time of 1 makes
            // her vanish after Host.Run(1). max_health 100 makes a 10 damage card leave 90 and a
            // bar fill of 0.9.
            var p = aya.parameter;
            p.max_health = p.health = 100;
            p.idle_time = 1;
            p.still_time_after_hit = 0.3f;
            p.death_time = 1;
            p.shoot_in_air_attack_times = 2;
            p.wind_blow_speed = 8;
            p.charge_speed = 15;
            p.fly_speed = 10;
            p.predict_acc = 0.5f;
            p.attack2_kick_speed = 10;
            p.attack2_move_end_down_time = 0.3f;
            p.attack2_move_end_down_speed = 3;
            p.attack3_move_t = 0.5f;
            p.attack4_adjust_camera_time = 0.3f;
            p.attack4_dis_to_take_picture = 0.5f;
            p.attack4_take_picture_start_time = 0.2f;
            p.sliding_window_time_hit = 2;
            p.hit_speed = 3;
            p.hit_time_to_enter_hit_state = 3;
            p.hit_time_in_to_enter_counter_hit = 2;
            p.mask_end_time = 0.3f;
            p.attack2_dis_to_blow_player = 30;
            p.attack5_adjust_camera_time = 0.2f;
            p.attack5_move_camera_time = 0.3f;
            p.attack5_hold_after_move_time = 0.1f;
            p.attack5_take_camera_time = 0.3f;

            // The ground points sit at x -8, 0.5, 0, -0.5 and 8. The dash-kick test expects her to
            // stop within 0.4 of -8 or 8. The blade test expects the middle blade to aim at
            // ground_pos_ls[1], which is at x 0.5. The single camera point at (6, 4) is where the
            // camera attack test expects her to hover.
            var s = aya.static_parameter;
            s.animator = body.GetComponent<Animator>();
            s.playerBulletLayer = LayerMask.GetMask("player_bullet");
            s.player_bullet_ls = new List<string>();
            s.ground_check1 = point(body, "ground_check1", 0, -0.9f).transform;
            s.ground_check2 = point(body, "ground_check2", 0, -1.1f).transform;
            s.ground_layer_mask = LayerMask.GetMask("ground");
            s.skill_name_ls = a.captions;
            s.target_pos_ls = new List<Transform> { point(null, "shoot_left", -5, 4).transform, point(null, "shoot_right", 5, 4).transform, point(null, "centre", 0, 5).transform };
            s.ground_pos_ls = new[] { -8, 0.5f, 0, -0.5f, 8 }.Select(x => point(null, "ground_" + x, x, 0).transform).ToList();
            s.camera_pos_ls = new List<Transform> { point(null, "camera_point", 6, 4).transform };
            s.back_flip_dir = new Vector2(1, 1);
            s.back_flip_speed = 6;
            s.blow_dir_2 = new Vector3(1, 1, 0);
            s.attack2_jump_dir = new Vector2(1, 2);

            // The pool holds 20 blades, and one shoot event in the blade test activates 5 of them.
            a.pool = Scenes.child(null, "wind_blow_pool", typeof(bullet_pool_base));
            for (int i = 0; i < 20; i++)
            {
                var blade = Scenes.child(a.pool, "wind_blade" + i, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(bullet_wind_blow));
                blade.layer = bullet;
                // With zero gravity a blade keeps the velocity it was given, which the magnitude
                // and angle checks rely on.
                blade.GetComponent<Rigidbody2D>().gravityScale = 0;
                Scenes.box(blade, 0.3f, 0.3f, true);
                var b = blade.GetComponent<bullet_wind_blow>();
                // Ten damage per blade takes Alice from 100 to 90 in the blade test.
                b.damage = 10;
                b.damage_cooldown = 0.5f;
                b.destroy_time = 2;
            }
            s.wind_blow_pool = a.pool;

            // the photo camera: its flash hurts on the enemy bullet layer
            a.camera = Scenes.child(null, "Aya_camera", typeof(Rigidbody2D)).at(6, 1);
            a.camera.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            s.cam_obj = Scenes.child(a.camera, "flash", typeof(simpleEnemyAttack));
            s.cam_obj.layer = LayerMask.NameToLayer("background_obj");
            // Twenty damage is the drop that the photo test expects when Alice does not raise the
            // umbrella.
            s.cam_obj.GetComponent<simpleEnemyAttack>().damage = 20;
            Scenes.box(s.cam_obj, 0.5f, 0.5f, true);
            s.camera = a.camera;

            // the wind field: the room's size, Aya's hold on Alice when she is blown up, the umbrella that blocks the photo
            var field = Scenes.child(null, "wind_field", typeof(Animator), typeof(wind_field)).at(0, 3);
            // The field's 20 by 10 box is centred at (0, 3) and starts disabled.
            Scenes.box(field, 20, 10, true).enabled = false;
            // The blown_up_Alice component gets the block hint and the field. The photo test
            // expects the hint to show on the strong blow and to hide once S is pressed.
            var blown = Scenes.child(field, "blown_up_Alice", typeof(Aya.blown_up_Alice)).GetComponent<Aya.blown_up_Alice>();
            a.hint = Scenes.child(field, "block_hint");
            a.hint.SetActive(false);
            a.umbrella = Scenes.child(field, "umbrella_minion");
            blown.block_hint = a.hint;
            blown.wind_field_script = field.GetComponent<wind_field>();
            var wind = field.GetComponent<wind_field>();
            wind.animator = field.GetComponent<Animator>();
            wind.special_state_for_alice = blown;
            wind.aya_ai = aya;
            wind.umbrella_minion = a.umbrella;
            s.wind_field_script = wind;

            // The hit manager gets Alice's MP script. The damage test expects a card's MP_recharge
            // of 5 to take her MP from 50 to 55.
            Scenes.child(null, "hit_manager", typeof(hit_manager)).GetComponent<hit_manager>().MP_script = a.alice.static_parameter.MP_script;
            // A bar fill of 0.9 after one 10 damage card follows from maxhp 100.
            a.bar = Scenes.child(null, "Aya_health_bar", typeof(RectTransform), typeof(Aya_health_bar)).GetComponent<Aya_health_bar>();
            a.bar.hp_image = Scenes.child(a.bar.gameObject, "hp", typeof(RectTransform)).AddComponent<Image>();
            a.bar.hp_effect_image = Scenes.child(a.bar.gameObject, "hp_effect", typeof(RectTransform)).AddComponent<Image>();
            a.bar.chen_script = aya;
            a.bar.maxhp = 100;

            a.room = Scenes.child(null, "boss_room");
            // The room stays inactive until the talk starts the fight. The first test asserts that
            // it is active right after C.
            a.room.SetActive(false);
            // The talk trigger at (0, 1) overlaps Alice at x=0, so pressing C there reaches it.
            var talk = Scenes.child(null, "Aya_talk", typeof(talk_event_start_boss)).at(0, 1);
            talk.layer = LayerMask.NameToLayer("background_obj");
            Scenes.box(talk, 1, 2, true);
            talk.GetComponent<talk_event_start_boss>().boss_script = aya;
            talk.GetComponent<talk_event_start_boss>().boss_room = a.room;
        });
        Host.Step();
        return a;
    }

    /// <summary>
    /// Takes up to seconds×60 steps (300 for the default 5 s) and stops early once done() holds.
    /// The final assert turns a timeout into a test failure.
    /// </summary>
    static void wait(Func<bool> done, float seconds = 5)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    // Aya's current state to its end: timed states hand on by themselves, the others by their clips' animation events
    static void play(Aya_AI aya)
    {
        var state = aya.currentState;
        var animator = aya.static_parameter.animator;
        switch (aya.current_state_name)
        {
            case "shoot_in_air":
                Host.Run(0.3f);
                aya.animation_event_shoot_in_air();
                Host.Run(0.3f);
                aya.animation_event_end_of_shoot_in_air();
                return;
            case "kick":
                Host.Run(0.3f);
                aya.animation_event_set_charge_dir();
                // The kick aims first, then sets the charge, and waits on the animator's kick_end
                // flag, which the clip would otherwise end on.
                aya.animation_event_set_charge_for_ambush_state(1);
                wait(() => animator.GetBool("kick_end"));
                break;
            case "attack3_kicking":
                wait(() => animator.GetBool("kick_end"));
                aya.animation_event_go_to_state("attack3_kick_end");
                return;
            case "attack2_start":
                Host.Run(0.3f);
                aya.animation_event_blow_player("2");
                break;
            case "Aya_attack5_blow":
                Host.Run(0.3f);
                aya.animation_event_blow_player("4");
                break;
            case "Aya_attack5_cam_shoot":
                Host.Run(0.65f);
                aya.animation_event_check_if_cam_has_damge();
                Host.Run(0.1f);
                aya.animation_event_cam_taken();
                break;
            case "back_flip":
            case "attack2_jump":
            case "attack3_kick_end":
                break;
            default:
                // A timed state counts as finished once currentState refers to a different state
                // object.
                wait(() => aya.currentState != state);
                return;
        }
        Host.Run(0.3f);
        aya.animation_event_back_to_attack_root();
    }

    /// <summary>
    /// Returns the name of the first active caption child, or "-" when none is shown.
    /// </summary>
    static string caption(Arena a) => a.captions.Cast<Transform>().FirstOrDefault(c => c.gameObject.activeSelf)?.name ?? "-";

    static void start()
    {
        // After 1.5 s Aya is idle, as the first test asserts, and C then starts the fight through
        // the talk trigger.
        Host.Run(1.5f);
        Host.Press(KeyCode.C);
    }

    static void until(Arena a, string state)
    {
        // Allows at most 60 states. If the named state never comes up, the assert fails the test.
        for (int i = 0; i < 60 && a.aya.current_state_name != state; i++) play(a.aya);
        Assert.Equal(state, a.aya.current_state_name);
    }

    // a player's card that stays on Aya's hitbox for a few physics steps
    static void hit(Arena a, string name, float damage = 10)
    {
        GameObject card = null;
        Host.Build(() =>
        {
            // The card is placed at Aya's current position on the player_bullet layer, which is
            // the layer her static parameters treat as player bullets.
            card = Scenes.child(null, name, typeof(player_attack_base)).at(a.aya.transform.position.x, a.aya.transform.position.y);
            card.layer = LayerMask.NameToLayer("player_bullet");
            Scenes.box(card, 1, 1, true);
            var b = card.GetComponent<player_attack_base>();
            b.damage = damage;
            b.damage_cooldown = 1;
            b.MP_recharge = 5;
        });
        // The card lies on the hitbox for 0.06 s. Destroy takes effect at the end of a frame, so
        // the extra step makes sure the card is gone before the next check.
        Host.Run(0.06f);
        UnityEngine.Object.Destroy(card);
        Host.Step();
    }

    [Fact]
    public void talk_starts_the_fight_and_she_runs_her_combos_in_order_with_readable_captions()
    {
        var a = arena();
        Host.Run(1.5f);
        Assert.Equal("idle", a.aya.current_state_name);
        Host.Press(KeyCode.C);
        Assert.True(a.room.activeSelf);
        Assert.False(a.aya.parameter.invinciable);

        var seen = new List<string>();
        do
        {
            // Each entry is state:caption, recorded before the state is played, so the caption
            // shows what the state put up on entry.
            seen.Add(a.aya.current_state_name + ":" + caption(a));
            // A positive lossyScale.x keeps the captions from being mirrored when she faces left.
            foreach (Transform c in a.captions) Assert.True(c.lossyScale.x > 0);
            play(a.aya);
        } while (seen.Count < 60 && !seen.Last().StartsWith("Aya_attack5_cam_shoot"));

        string volley = "shoot_in_air:air_blade shoot_in_air:air_blade ";
        string blow = "attack2_start:blow attack2_jump:up_dash attack2_kick:up_dash attack2_kick_end:up_dash ";
        string dash = "attack2_start:blow attack2_kick:down_dash attack2_kick_end:down_dash ";
        string stomp = "attack3_move_to_point:- attack3_kick_start:- attack3_kicking:- attack3_kick_end:- back_flip:- ";
        // The expected cycle is two volleys, a kick and a back flip, then the attack2 blow and
        // dash variants with four attack3 stomps in the middle, and finally the attack5 photo.
        Assert.Equal("move_to_shoot_point:- " + volley + "move_to_shoot_point:air_blade " + volley + "kick:kick back_flip:- "
            + blow + dash + blow + stomp + stomp + stomp + stomp + blow + dash
            + "attack5_move_to_point:- Aya_attack5_charge:- Aya_attack5_blow:- Aya_attack5_cam_shoot:-", string.Join(" ", seen));
        // Once the photo state is played she is back at move_to_shoot_point, so the cycle starts
        // over.
        Assert.Equal("move_to_shoot_point", a.aya.current_state_name);
    }

    [Fact]
    public void wind_blades_fly_in_a_fan_and_hurt_alice_and_the_blow_throws_her_up()
    {
        var a = arena();
        start();
        until(a, "shoot_in_air");
        Host.Run(0.3f);
        a.aya.animation_event_shoot_in_air();
        // These are the blades the single shoot event activated.
        var shot = a.pool.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        var blades = shot.Select(t => t.GetComponent<Rigidbody2D>().velocity).ToList();
        Assert.Equal(5, blades.Count);
        Assert.All(blades, v => Assert.Equal(8, v.magnitude, 2));
        // The five blades are 30° apart, so they spread 120° in all, and the middle one (index 2)
        // points at the ground point by Alice.
        for (int i = 1; i < 5; i++) Assert.Equal(30, Vector2.Angle(blades[i - 1], blades[i]), 1);
        Assert.Equal(0, Vector2.Angle(blades[2], a.aya.static_parameter.ground_pos_ls[1].position - a.aya.transform.position), 1);
        Host.Step();
        // One step later, each blade's local right axis lies along its velocity.
        foreach (var t in shot) Assert.Equal(0, Vector2.Angle(t.TransformPoint(Vector3.right) - t.position, t.GetComponent<Rigidbody2D>().velocity), 1);

        wait(() => a.alice.parameter.health < 100, 2);
        Assert.Equal(90, a.alice.parameter.health);
        Assert.Equal(alice.StateType.hit, a.alice.currentState_name);
        // The middle blade, the one aimed at Alice, is back in the pool after the hit.
        Assert.False(shot[2].gameObject.activeSelf);

        until(a, "attack2_start");
        Host.Run(0.3f);
        a.aya.animation_event_blow_player("2");
        Assert.Equal(alice.StateType.blown_up, a.alice.currentState_name);
        // Blow "2" throws her with a horizontal speed above 5.
        Assert.True(Mathf.Abs(a.alice.rig.velocity.x) > 5);
    }

    [Fact]
    public void strong_blow_holds_alice_for_the_photo_which_s_blocks_with_the_umbrella_else_the_camera_hurts()
    {
        var a = arena();
        start();
        // In round 0 Alice raises the umbrella and the photo does no harm. In round 1 she does
        // not, and the flash takes 20.
        for (int round = 0; round < 2; round++)
        {
            until(a, "Aya_attack5_blow");
            Host.Run(0.3f);
            a.aya.animation_event_blow_player("4");
            Assert.Equal(alice.StateType.extra, a.alice.currentState_name);
            Assert.True(a.hint.activeSelf);
            Assert.True(a.alice.rig.velocity.y > 5);
            float health = a.alice.parameter.health;
            if (round == 0)
            {
                Host.Press(KeyCode.S);
                Host.Run(0.2f);
                Assert.False(a.hint.activeSelf);
                Vector3 centre = a.alice.transform.GetChild(0).position;
                // The umbrella sits 0.2 from Alice's first child and on the side facing Aya.
                Assert.Equal(0.2f, (a.umbrella.transform.position - centre).magnitude, 2);
                Assert.Equal(Mathf.Sign(a.aya.transform.position.x - centre.x), Mathf.Sign(a.umbrella.transform.position.x - centre.x));
            }
            Host.Run(0.1f);
            a.aya.animation_event_back_to_attack_root();
            Assert.Equal("Aya_attack5_cam_shoot", a.aya.current_state_name);
            Host.Run(0.15f);
            // At 0.15 s into cam_shoot the camera is still on Aya. By 0.65 s it has reached
            // Alice's first child, which is where the flash check fires.
            Assert.Equal(a.aya.transform.position, a.camera.transform.position);
            Host.Run(0.5f);
            Assert.Equal(a.alice.transform.GetChild(0).position, a.camera.transform.position);
            a.aya.animation_event_check_if_cam_has_damge();
            Host.Run(0.1f);
            a.aya.animation_event_cam_taken();
            Host.Step();
            if (round == 0)
            {
                Assert.Equal(health, a.alice.parameter.health);
                Assert.NotEqual(alice.StateType.extra, a.alice.currentState_name);
            }
            else
            {
                Assert.Equal(health - 20, a.alice.parameter.health);
                Assert.Equal(alice.StateType.hit, a.alice.currentState_name);
            }
            Host.Run(0.3f);
            a.aya.animation_event_back_to_attack_root();
        }
    }

    [Fact]
    public void alices_cards_take_her_hp_flash_and_knock_her_back_into_hit_states_until_she_dies()
    {
        var a = arena();
        start();
        // This is the material whose _float_as_bool flag the hit flash clears.
        var mat = a.aya.GetComponent<SpriteRenderer>().material;
        a.alice.parameter.MP = 50;
        hit(a, "card1");
        Assert.Equal(90, a.aya.parameter.health);
        Assert.Equal(55, a.alice.parameter.MP);
        Assert.Equal(0, mat.GetFloat("_float_as_bool"));
        Assert.Equal(0.9f, a.bar.hp_image.fillAmount, 3);
        // The effect image lags behind the main bar and only reaches 0.9 after another 0.4 s.
        Assert.True(a.bar.hp_effect_image.fillAmount > 0.9f);
        Host.Run(0.3f);
        Assert.Equal(1, mat.GetFloat("_float_as_bool"));
        Host.Run(0.1f);
        Assert.Equal(0.9f, a.bar.hp_effect_image.fillAmount, 3);

        // three hits in the air: she falls
        hit(a, "card2");
        Assert.Equal("move_to_shoot_point", a.aya.current_state_name);
        hit(a, "card3");
        // card1 to card3 are the three air hits, so the third one makes her fall.
        Assert.Equal("hit_and_fall", a.aya.current_state_name);

        // three hits on the ground: she reels back from the card; two more and she flips out of reach
        until(a, "kick");
        Host.Run(0.3f);
        a.aya.animation_event_set_charge_dir();
        a.aya.animation_event_set_charge_for_ambush_state(1);
        wait(() => a.aya.on_ground());
        hit(a, "card4");
        hit(a, "card5");
        float x = a.aya.transform.position.x;
        hit(a, "card6");
        Assert.Equal("hit", a.aya.current_state_name);
        // After the third ground hit she is pushed more than 0.1 away from the card.
        Assert.True(a.aya.transform.position.x > x + 0.1f);
        hit(a, "card7");
        hit(a, "card8");
        Assert.Equal("counter_back_flip", a.aya.current_state_name);
        float health = a.aya.parameter.health;
        hit(a, "card9");
        // During counter_back_flip a card does no damage.
        Assert.Equal(health, a.aya.parameter.health);

        // Returning to the root first ends the back flip, so the 100 damage card counts and brings
        // her health to 0.
        a.aya.animation_event_back_to_attack_root();
        hit(a, "card10", 100);
        Assert.Equal("death", a.aya.current_state_name);
        Assert.Equal(0, a.bar.hp_image.fillAmount);
        float mp = a.alice.parameter.MP;
        health = a.aya.parameter.health;
        hit(a, "card11");
        Assert.Equal(health, a.aya.parameter.health);
        // After death a card changes neither her health nor Alice's MP.
        Assert.Equal(mp, a.alice.parameter.MP);
        Host.Run(1);
        Assert.False(a.aya.gameObject.activeSelf);
    }

    // the dash kick faster than her flight: it still ends at the arena's edge, and the sinking after it leaves her at rest
    [Fact]
    public void the_dash_kick_ends_at_the_edge_and_the_landing_hands_on_at_rest()
    {
        var a = arena();
        // A kick speed of 20 is twice her fly_speed of 10.
        a.aya.parameter.attack2_kick_speed = 20;
        start();
        until(a, "attack2_kick");
        // The edge is the arena end on the far side of Alice from Aya: -8 when Aya starts to
        // Alice's right.
        float edge = a.aya.transform.position.x > a.alice.transform.position.x ? -8 : 8;
        wait(() => a.aya.current_state_name == "attack2_kick_end", 3);
        Assert.InRange(a.aya.transform.position.x, edge - 0.4f, edge + 0.4f);
        wait(() => a.aya.current_state_name != "attack2_kick_end", 1);
        // Once the kick end has passed she is fully at rest.
        Assert.Equal(Vector2.zero, a.aya.rig.velocity);
    }

    [Fact]
    public void camera_attack_flies_to_the_camera_point_and_the_camera_chases_alice_for_the_picture()
    {
        var a = arena();
        start();
        // The test jumps straight into the camera attack instead of waiting for the cycle to reach
        // it.
        a.aya.animation_event_go_to_state("attack4_move_to_point");
        wait(() => a.aya.current_state_name == "attack4_adjust_camera");
        Assert.True((a.aya.transform.position - new Vector3(6, 4, 0)).magnitude < 0.3f);
        Assert.Equal(a.aya.transform.position, a.camera.transform.position);

        // Holding D moves Alice right while the camera tracks her. On release she is past x=1 and
        // the camera sits within 0.5 of her first child, which is attack4_dis_to_take_picture,
        // with zero velocity.
        Host.Hold(KeyCode.D);
        wait(() => a.aya.current_state_name == "attack4_take_picture_start");
        Host.Release(KeyCode.D);
        Assert.True(a.alice.transform.position.x > 1);
        Assert.True((a.camera.transform.position - a.alice.transform.GetChild(0).position).magnitude < 0.5f);
        Assert.Equal(Vector2.zero, a.camera.GetComponent<Rigidbody2D>().velocity);
        wait(() => a.aya.current_state_name == "attack4_take_picture", 0.3f);
        Assert.True((a.aya.transform.position - new Vector3(6, 4, 0)).magnitude < 0.3f);
    }
}
