/*
 * Drives a running game through Host: each test starts a fresh game with World.new_game, unlocks
 * skills through AliceTests.unlock, and simulates input by setting the mouse position and
 * pressing, holding or releasing keys. It then steps frames or runs seconds and asserts on
 * positions, pool contents, Alice's state, MP and UI values. The helpers share the same flow: aim
 * sets the mouse first, because the game reads it when it handles the key, and put and retrieve
 * wrap E and R with enough time for the minion to move. Every test ends with no_exception, which
 * fails on any logged exception.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = alice.StateType;

// Alice's minions and skills: choosing, putting, using and retrieving minions, the laser minion, the quick casts,
// the follow attack, a new skill picked up, and the pools' own attacks
public class MinionTests
{
    /// <summary>
    /// center is re-read on every use, so after Alice moves it gives her new spot; tests copy it
    /// into start first when they need the spot she began at.
    /// </summary>
    static Vector3 center => alice_reference.instance.transform.GetChild(0).position;
    /// <summary>
    /// Host.mouse_position is in screen pixels, so a world point is projected through the main
    /// camera before it is set.
    /// </summary>
    static void aim(Vector3 world) => Host.mouse_position = Camera.main.WorldToScreenPoint(world);
    /// <summary>
    /// The distance must be strictly below within, and the failure message prints the actual and
    /// expected vectors.
    /// </summary>
    static void near(Vector3 expected, Vector3 actual, float within) => Assert.True((expected - actual).magnitude < within, $"{actual}, not {expected}");
    /// <summary>
    /// The first log line that contains "Exception" becomes the failure message; if there is none,
    /// FirstOrDefault gives null and the test passes.
    /// </summary>
    static void no_exception() { var e = Host.log.FirstOrDefault(line => line.Contains("Exception")); Assert.True(e == null, e); }

    // world's child 3: the pos minions' pool, then the laser minions'
    static static_minion_pool_base pool(int i) => world_reference.instance.transform.GetChild(3).GetChild(i).GetComponent<static_minion_pool_base>();

    // holds E with the mouse at the spot and lets go: the chosen skill's minion flies out there
    static GameObject put(int pool_idx, Vector3 at)
    {
        // E is held for 0.2 s so the minion is out and following the mouse before release, and the
        // Step after Release lets the game handle the key going up; the result relies on the
        // newest minion being appended last to minion_out.
        aim(at);
        Host.Hold(KeyCode.E);
        Host.Run(0.2f);
        Host.Release(KeyCode.E);
        Host.Step();
        return pool(pool_idx).minion_out.Last();
    }

    /// <summary>
    /// e is assigned inside the Build callback and returned afterwards, so this relies on Build
    /// having run the callback before it returns.
    /// </summary>
    static GameObject enemy(float x, float y)
    {
        GameObject e = null;
        Host.Build(() =>
        {
            // The enemy is placed at absolute world coordinates, gets both the "enemy" tag and the
            // "enemy" layer, and has a 1 by 1 box whose last argument is true.
            e = Scenes.child(null, "enemy").at(x, y);
            e.tag = "enemy";
            e.layer = LayerMask.NameToLayer("enemy");
            Scenes.box(e, 1, 1, true);
        });
        return e;
    }

    [Fact]
    public void number_keys_choose_an_unlocked_minion_skill_tab_slides_its_panel_and_e_puts_the_minion_within_reach()
    {
        // Before any unlock, E must leave the pos pool empty; after both minion skills are
        // unlocked, the number keys, the Tab panel and the reach limit of E are checked in turn.
        var alice = World.new_game();
        var pack = alice.static_parameter.minion_cast_script;
        var ui = pack.UI_controller;
        var icons = ui.transform.GetChild(0);
        var shown = ui.child_UI_for_inactive_situation;
        // Each slot of the minion pack holds its skill as the second child, and that child's
        // activeSelf shows which skill is currently chosen.
        GameObject skill(int i) => pack.transform.GetChild(i).GetChild(1).gameObject;

        // nothing unlocked: E puts nothing out
        Host.Press(KeyCode.E);
        Assert.Empty(pool(0).minion_out);
        AliceTests.unlock("pos_minion_skill");
        AliceTests.unlock("laser_minion_skill");
        // Right after both unlocks the laser skill in slot 1 is already the chosen one.
        Assert.True(skill(1).activeSelf);
        Host.Press(KeyCode.Alpha3);
        // 1 is the explosive minion's, still locked
        Host.Press(KeyCode.Alpha1);
        // After 0.3 s slot 0 must be chosen and slot 1 not, so pressing the key of the
        // still-locked skill must leave that choice alone.
        Host.Run(0.3f);
        Assert.True(skill(0).activeSelf);
        Assert.False(skill(1).activeSelf);
        // The chosen icon lines up with the marker under child 1, its child 2 is hidden, and the
        // unchosen icon shows child 2 at full alpha with its image tinted white.
        Assert.Equal(icons.GetChild(0).GetComponent<RectTransform>().anchoredPosition, ui.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition);
        Assert.False(icons.GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, icons.GetChild(1).GetChild(2).GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Color.white, icons.GetChild(1).GetChild(1).GetComponent<Image>().color);
        // The panel for the inactive situation shows the same sprite object as the chosen icon, at
        // full alpha; panel child 2 shows the sprite from the skill_info of slot 1.
        Assert.Same(icons.GetChild(0).GetChild(1).GetComponent<Image>().sprite, shown.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal(1, shown.transform.GetChild(0).GetComponent<CanvasGroup>().alpha);
        Assert.Same(pack.transform.GetChild(1).GetChild(0).GetComponent<skill_info>().sp, ui.transform.GetChild(2).GetChild(1).GetComponent<Image>().sprite);

        // Tab toggles the two panels: after one second each sits within 0.1 of its end or start
        // position and the inactive panel's first child is off, and a second Tab slides both back.
        Host.Press(KeyCode.Tab);
        Host.Run(1);
        near(ui.end_pos, ui.GetComponent<RectTransform>().anchoredPosition, 0.1f);
        near(shown.start_pos, shown.GetComponent<RectTransform>().anchoredPosition, 0.1f);
        Assert.False(shown.transform.GetChild(0).gameObject.activeSelf);
        Host.Press(KeyCode.Tab);
        Host.Run(1);
        near(ui.start_pos, ui.GetComponent<RectTransform>().anchoredPosition, 0.1f);
        near(shown.end_pos, shown.GetComponent<RectTransform>().anchoredPosition, 0.1f);

        // held E: the minion follows the mouse, kept within reach of Alice; let go, it flies out from her to there
        aim(center + new Vector3(8, 6, 0));
        Host.Hold(KeyCode.E);
        Host.Run(0.3f);
        var minion = pool(0).minion_out.Single();
        var spot = center + new Vector3(4, 3, 0);
        near(spot, minion.transform.position, 0.01f);
        Host.Release(KeyCode.E);
        Host.Step();
        // One step after release the minion is back within 1 unit of Alice and not yet usable; 0.3
        // s later it has landed within 0.3 of the spot and become usable.
        near(center, minion.transform.position, 1);
        Assert.False(minion.GetComponent<static_minion_base>().available_for_use);
        Host.Run(0.3f);
        near(spot, minion.transform.position, 0.3f);
        Assert.True(minion.GetComponent<static_minion_base>().available_for_use);
        no_exception();
    }

    [Fact]
    public void space_uses_the_minion_nearest_the_aim_and_alice_switches_places_with_it_but_not_with_one_still_flying()
    {
        // Two pos minions are put on either side of Alice, and the left one is tried while it is
        // still flying out.
        var alice = World.new_game();
        AliceTests.unlock("pos_minion_skill");
        var start = center;
        var right = put(0, start + new Vector3(4, 1, 0));
        var left = put(0, start + new Vector3(-4, 1, 0));
        // still flying out: not usable yet, so using it does nothing
        left.GetComponent<static_minion_base>().use_minion();
        Host.Step();
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        Host.Run(0.3f);

        // The aim at (5,1.5) is about 1.1 from the right minion at (4,1) and about 9 from the left
        // one, so only the right minion gets the green tint and the left keeps a fully transparent
        // color.
        aim(start + new Vector3(5, 1.5f, 0));
        Host.Step();
        Assert.Equal(new Color(0.2f, 0.8f, 0.3f, 1f), right.GetComponent<SpriteRenderer>().material.color);
        Assert.Equal(new Color(0, 0, 0, 0), left.GetComponent<SpriteRenderer>().material.color);
        var target = right.transform.position;
        var left_at = left.transform.position;
        Host.Press(KeyCode.Space);
        Assert.Equal(State.switching, alice.currentState_name);
        // The loop steps at most 60 frames and stops as soon as the state leaves switching, so a
        // stuck switch cannot loop forever.
        for (int i = 0; i < 60 && alice.currentState_name == State.switching; i++) Host.Step();
        // After the switch Alice stands where the right minion was, that minion stands at her
        // start, and the left minion has not moved at all.
        near(target, center, 0.6f);
        near(start, right.transform.position, 0.6f);
        Assert.Equal(left_at, left.transform.position);
        no_exception();
    }

    [Fact]
    public void r_brings_the_aimed_minion_back_to_alice_and_its_pool_and_holding_r_or_alice_brings_them_all()
    {
        var alice = World.new_game();
        AliceTests.unlock("pos_minion_skill");
        var start = center;
        // Three minions go out to the right, the left and above Alice, and 0.3 s lets them land.
        var minions = new[] { put(0, start + new Vector3(4, 1, 0)), put(0, start + new Vector3(-4, 1, 0)), put(0, start + new Vector3(0, 4, 0)) };
        Host.Run(0.3f);

        // R aimed at the first minion pulls it to within 2.5 of Alice after 0.1 s; after 0.3 s it
        // is inactive and removed, and Assert.Equal also checks that the other two stay in
        // minion_out in their original order.
        aim(start + new Vector3(4, 1, 0));
        Host.Press(KeyCode.R);
        Host.Run(0.1f);
        Assert.True((minions[0].transform.position - start).magnitude < 2.5f);
        Host.Run(0.2f);
        Assert.False(minions[0].activeSelf);
        Assert.Equal(minions.Skip(1), pool(0).minion_out);
        Assert.True(minions[1].activeSelf && minions[2].activeSelf);

        // Holding R for 1.3 s brings every minion back: the pool's out list ends up empty and all
        // three are inactive within 0.3 of Alice.
        Host.Hold(KeyCode.R);
        Host.Run(1.3f);
        Host.Release(KeyCode.R);
        Assert.Empty(pool(0).minion_out);
        Assert.All(minions, m => Assert.False(m.activeSelf));
        Assert.All(minions, m => near(start, m.transform.position, 0.3f));

        put(0, start + new Vector3(3, 3, 0));
        Host.Run(0.3f);
        // Calling retrieveAllMinions directly must empty the out list as well.
        alice.retrieveAllMinions();
        Host.Run(0.3f);
        Assert.Empty(pool(0).minion_out);
        no_exception();
    }

    [Fact]
    public void a_pos_minion_flying_out_picks_up_the_tutorial_cat_and_drops_it_beside_alice_when_retrieved()
    {
        // The cat is built at fixed world coordinates with gravity turned off, the "pick" tag and
        // a 0.5 box, and its conversation object starts inactive.
        var alice = World.new_game();
        AliceTests.unlock("pos_minion_skill");
        tutorial_cat cat = null;
        Host.Build(() =>
        {
            // stuck up in a tree, she does not fall
            var body = Scenes.child(null, "cat", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Animator)).at(2, 1.75f);
            body.tag = "pick";
            body.GetComponent<Rigidbody2D>().gravityScale = 0;
            Scenes.box(body, 0.5f, 0.5f);
            cat = body.AddComponent<tutorial_cat>();
            cat.feet = Scenes.child(body, "feet");
            cat.animator = body.GetComponent<Animator>();
            cat.new_sprite = new Sprite();
            cat.vel = new Vector2(-1, 2);
            cat.marisa_conversation = Scenes.child(null, "marisa_conversation");
            cat.marisa_conversation.SetActive(false);
        });
        var start = center;
        var minion = put(0, start + new Vector3(4, 2, 0));
        Host.Run(0.3f);
        // 0.3 s after the put, the cat counts as picked, the minion shows the cat's new_sprite
        // object, and the cat's own renderer is off.
        Assert.Equal(tutorial_cat.picked_states.picked, cat.picked);
        Assert.Same(cat.new_sprite, minion.GetComponent<SpriteRenderer>().sprite);
        Assert.False(cat.GetComponent<SpriteRenderer>().enabled);

        // Retrieving the minion drops the cat: it becomes picked_and_retrieved, visible again and
        // within 0.5 of Alice, the minion's sprite is no longer new_sprite, and the conversation
        // object is switched on.
        aim(minion.transform.position);
        Host.Press(KeyCode.R);
        Host.Run(0.3f);
        Assert.False(minion.activeSelf);
        Assert.Equal(tutorial_cat.picked_states.picked_and_retrieved, cat.picked);
        Assert.NotSame(cat.new_sprite, minion.GetComponent<SpriteRenderer>().sprite);
        Assert.True(cat.GetComponent<SpriteRenderer>().enabled);
        Assert.True(cat.marisa_conversation.activeSelf);
        near(start, cat.transform.position, 0.5f);
        // 1.1 s later the cat's animator must be in the "tut_cat" state.
        Host.Run(1.1f);
        Assert.True(cat.animator.GetCurrentAnimatorStateInfo(0).IsName("tut_cat"));
        no_exception();
    }

    [Fact]
    public void a_laser_minion_put_with_e_holds_its_fire_until_the_laser_swing_sweeps_every_beam_and_r_brings_it_back()
    {
        var alice = World.new_game();
        AliceTests.unlock("laser_minion_skill");
        var start = center;
        // The walker enemy stands 7 units to Alice's right and is tagged "enemy", so both laser
        // minions have it in sight.
        var foe = Enemies.walker(start.x + 7);
        var target = foe.gameObject;
        target.tag = "enemy";
        var minion = put(1, start + new Vector3(3, 0, 0)).GetComponent<laser_minion>();
        var other = put(1, start + new Vector3(1, 3, 0)).GetComponent<laser_minion>();

        // placed, they do not shoot by themselves, though the enemy is in sight
        var beam = minion.transform.GetChild(2).GetComponent<shoot_point_2>().laser_gameobject;
        for (int i = 0; i < 60; i++)
        {
            Host.Step();
            Assert.False(beam.activeSelf);
        }
        Assert.Contains(target, minion.transform.GetChild(1).GetComponent<laser_minion_eye>().enemy_in_sight);
        // its shoot point fired at a point with nothing in the way: the beam runs its range towards it
        var shoot = minion.transform.GetChild(2).GetComponent<shoot_point_2>();
        // Firing one unit upward puts the line's second point at (0,10,0), ten units along the
        // fired direction, and Stop_fire ends the shot.
        shoot.new_Fire(shoot.transform.position + Vector3.up);
        Assert.Equal(new Vector3(0, 10, 0), beam.GetComponent<LineRenderer>().GetPosition(1));
        shoot.Stop_fire();

        // the laser swing, cast at the mouse with the right button: both minions sweep both beams over the enemy,
        // each paying MP
        AliceTests.unlock("laser_swing");
        // One frame of 0.1 s lets the unlock settle before the swing is aimed at the enemy.
        Host.Run(0.1f);
        aim(target.transform.position);
        Host.Press(KeyCode.Mouse1);
        // MP reads 80 after one swing with two minions out; later a swing with one minion left
        // costs 10, which fits a cost of 10 for each minion.
        Assert.Equal(80, alice.parameter.MP);
        // Every laser_ver2 under child 4 of both minions is sampled for 40 frames.
        var beams = new[] { minion, other }.SelectMany(m => m.transform.GetChild(4).GetComponentsInChildren<laser_ver2>()).ToList();
        var angles = beams.Select(b => new List<float>()).ToList();
        for (int i = 0; i < 40; i++)
        {
            Host.Step();
            for (int b = 0; b < beams.Count; b++)
            {
                var line = beams[b].lineRender;
                var aim_dir = target.transform.position - beams[b].transform.position;
                var dir = line.GetPosition(1) - line.GetPosition(0);
                // While a beam's body is on, the angle of its drawn line minus the angle toward
                // the target is recorded in degrees; a beam whose body is off adds nothing that
                // frame.
                if (beams[b].body.activeSelf) angles[b].Add(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - Mathf.Atan2(aim_dir.y, aim_dir.x) * Mathf.Rad2Deg);
            }
        }
        // Every beam must reach offsets below -25 and above 25 degrees, so each one crosses the
        // target from one side to the other; the enemy's health must fall below 10, and all beams
        // are off 0.3 s later.
        Assert.All(angles, a => Assert.True(a.Min() < -25 && a.Max() > 25, string.Join(" ", a)));
        Assert.True(foe.shared_parameter.health < 10);
        Host.Run(0.3f);
        Assert.All(beams, b => Assert.False(b.body.activeSelf));

        // R at one brings it back to its pool
        retrieve(minion.gameObject);
        Assert.False(minion.gameObject.activeSelf);
        Assert.Equal(new[] { other.gameObject }, pool(1).minion_out);

        // a second right click at once casts nothing, and three casts use up the swing's interval, however long
        // the game has run
        float mp = alice.parameter.MP;
        Host.Press(KeyCode.Mouse1);
        Host.Press(KeyCode.Mouse1);
        // Two presses back to back pay only once: mp minus 10.
        Assert.Equal(mp - 10, alice.parameter.MP);
        // Three more presses at 0.2 s intervals bring the total to mp minus 30, so only two of
        // those three presses cast.
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.2f);
            Host.Press(KeyCode.Mouse1);
        }
        Assert.Equal(mp - 30, alice.parameter.MP);
        no_exception();
    }

    static void scroll(float notches)
    {
        // The wheel value is held for a single step and then cleared, so later frames see no
        // scroll.
        Host.scroll = notches;
        Host.Step();
        Host.scroll = 0;
    }

    [Fact]
    public void the_wheel_cycles_the_unlocked_quick_casts_a_held_heal_locks_it_and_the_triangle_attack_rings_the_aimed_point()
    {
        // The quick-cast pack uses the same layout as the minion pack: the second child of slot i
        // is its skill.
        var alice = World.new_game();
        var quick = alice.static_parameter.skill_cast_script;
        GameObject skill(int i) => quick.transform.GetChild(i).GetChild(1).gameObject;
        // the other heal in the heal's slot: it heals while the button is held
        Object.Destroy(skill(0).GetComponent<heal_skill_use_ver2>());
        Host.Step();
        Host.Build(() =>
        {
            var heal = skill(0).AddComponent<heal_skill_use>();
            heal.heal_interval = 0.2f;
            heal.heal_amount = 5;
        });
        AliceTests.unlock("heal_magic");
        AliceTests.unlock("triangle_attack");
        // After both unlocks the triangle attack in slot 1 is chosen; 0.3 s after the scroll down,
        // the heal is chosen.
        Assert.True(skill(1).activeSelf);
        // down a notch: past the locked laser swing, round to the heal
        scroll(-1);
        Assert.True(skill(0).activeSelf);
        Assert.False(skill(1).activeSelf);
        Host.Run(0.3f);

        // The right button is held for about one second at 5 health per 0.2 s, which is roughly 25
        // health, so 50 ends between 70 and 80; MP must then equal 150 minus the healed value.
        alice.parameter.health = 50;
        Host.Hold(KeyCode.Mouse1);
        Host.Run(0.5f);
        // The wheel is turned while the heal is held, yet after release the chosen index is still
        // 0, and health does not grow once the button is up.
        scroll(1);
        Host.Run(0.5f);
        Host.Release(KeyCode.Mouse1);
        Host.Step();
        float healed = alice.parameter.health;
        Assert.InRange(healed, 70, 80);
        Assert.Equal(150 - healed, alice.parameter.MP);
        Host.Run(0.5f);
        Assert.Equal(healed, alice.parameter.health);
        Assert.Equal(0, quick.Current_skill_idx);
        Assert.True(skill(0).activeSelf);

        // up a notch: the triangle attack; its three minions ring the aimed point, then dash through it
        Host.Run(0.3f);
        // After a 0.3 s wait, one notch up chooses the triangle attack in slot 1.
        scroll(1);
        Assert.True(skill(1).activeSelf);
        Host.Run(0.3f);
        var point = center + new Vector3(3, 1, 0);
        aim(point);
        Host.Press(KeyCode.Mouse1);
        // The cast uses exactly three triangle_attack_minion objects from the skill's pool.
        var minions = skill(1).GetComponent<triangle_attack>().pool.GetComponentsInChildren<triangle_attack_minion>();
        Assert.Equal(3, minions.Length);
        Host.Run(0.14f);
        var ring = minions.Select(m => m.transform.position - point).ToList();
        // At 0.14 s each minion sits 1 unit from the point, to two decimals, and the offsets sum
        // to zero, as three unit vectors 120 degrees apart do.
        Assert.All(ring, o => Assert.Equal(1, o.magnitude, 2));
        near(Vector3.zero, ring.Aggregate((a, b) => a + b), 0.01f);
        Host.Run(0.19f);
        // At 0.33 s each minion is at point minus its ring offset, on the far side of the point.
        for (int i = 0; i < 3; i++) near(point - ring[i], minions[i].transform.position, 0.01f);

        // a second right-click while they fly is inside its cooldown: no second cast, and the wheel still turns
        float mp = alice.parameter.MP;
        // A press during the flight leaves MP unchanged; 0.5 s later one more notch up brings the
        // choice back round to the heal in slot 0.
        Host.Press(KeyCode.Mouse1);
        Assert.Equal(mp, alice.parameter.MP);
        Host.Run(0.5f);
        scroll(1);
        Assert.True(skill(0).activeSelf);
        no_exception();
    }

    /// <summary>
    /// The R press is aimed at the minion's current position, then 0.3 s lets the return finish.
    /// </summary>
    static void retrieve(GameObject minion)
    {
        aim(minion.transform.position);
        Host.Press(KeyCode.R);
        Host.Run(0.3f);
    }

    [Fact]
    public void a_ground_attack_sends_the_follow_minions_along_their_curves_at_the_enemy_and_the_pos_pool_pops_the_one_ready_first()
    {
        var alice = World.new_game();
        AliceTests.unlock("pos_minion_skill");
        // reload(2) is called on the pos pool before two minions are put; the first is retrieved
        // and the second stays out.
        pool(0).reload(2);
        var start = center;
        var first = put(0, start + new Vector3(-3, 2, 0));
        var second = put(0, start + new Vector3(3, 2, 0));
        Host.Run(0.3f);
        retrieve(first);
        // The enemy stands 2.5 to Alice's right, and one Step lets it register.
        var target = enemy(start.x + 2.5f, start.y);
        Host.Step();

        // the pos minion back in the pool follows the attack: each follow minion flies out and back along its curves
        var attackers = alice.GetComponentsInChildren<minion_move_by_curve>().Select(m => m.attacker).ToList();
        Host.Press(KeyCode.Mouse0);
        Assert.All(attackers, a => Assert.True(a.activeSelf));
        float nearest = 10, farthest = 0;
        for (int i = 0; i < 50; i++)
        {
            Host.Step();
            // Over 50 steps this records the smallest distance any active attacker gets to the
            // enemy and the largest distance any gets from Alice; Append keeps the earlier extreme
            // when no attacker is active.
            nearest = attackers.Where(a => a.activeSelf).Select(a => (a.transform.position - target.transform.position).magnitude).Append(nearest).Min();
            farthest = attackers.Where(a => a.activeSelf).Select(a => (a.transform.position - center).magnitude).Append(farthest).Max();
        }
        // Some attacker must come within 0.3 of the enemy and go more than 2 from Alice, and all
        // must be off at the end.
        Assert.True(nearest < 0.3f && farthest > 2, $"{nearest} {farthest}");
        Assert.All(attackers, a => Assert.False(a.activeSelf));

        // the one that attacked comes back last, yet the other, ready sooner, comes out next
        Assert.Same(first, put(0, start + new Vector3(-3, 2, 0)));
        Host.Run(0.3f);
        // The second minion is retrieved before the first, and the next put returns the second, so
        // the pool hands out the minion that came back earliest, not the latest one.
        retrieve(second);
        retrieve(first);
        Assert.Same(second, put(0, start + new Vector3(0, 3, 0)));
        no_exception();
    }

    [Fact]
    public void picking_up_a_new_skill_pauses_alice_records_and_chooses_it_and_its_panel_waits_for_c()
    {
        var alice = World.new_game();
        pick_up_new_skill pick = null;
        Host.Build(() =>
        {
            // The pickup has a 1 by 1 box whose last argument is true, names pos_minion_skill, and
            // has a 0.5 s animation; its explanation panel fades in 0.2 s and starts inactive.
            var scroll = Scenes.child(null, "skill_scroll").at(0.2f, 0.75f);
            Scenes.box(scroll, 1, 1, true);
            pick = scroll.AddComponent<pick_up_new_skill>();
            pick.new_skill_name = "pos_minion_skill";
            pick.animation_time = 0.5f;
            var panel = Scenes.child(null, "explanation", typeof(RectTransform));
            pick.explain_UI = panel.AddComponent<UI_with_fade_ver2>();
            pick.explain_UI.fade_time = 0.2f;
            panel.SetActive(false);
        });
        Host.Step();

        // C pauses Alice, records the event status as 1 and turns on slot 0's skill, while the
        // panel is still off.
        Host.Press(KeyCode.C);
        Assert.Equal(State.pause, alice.currentState_name);
        Assert.Equal(1, event_recorder.getEventStatus("pos_minion_skill"));
        Assert.True(alice.static_parameter.minion_cast_script.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(pick.explain_UI.gameObject.activeSelf);
        // By 0.8 s, which is more than 0.5 s of animation plus 0.2 s of fade, the panel is at full
        // alpha, and Alice stays paused until C is pressed again.
        Host.Run(0.8f);
        Assert.Equal(1, pick.explain_UI.GetComponent<CanvasGroup>().alpha);
        Host.Run(0.3f);
        Assert.Equal(State.pause, alice.currentState_name);

        // A second C closes the panel within 0.3 s and returns Alice to idle_and_walk.
        Host.Press(KeyCode.C);
        Host.Run(0.3f);
        Assert.False(pick.explain_UI.gameObject.activeSelf);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
        // the pick-up lets Alice interact with it again
        Host.Press(KeyCode.C);
        Assert.Equal(State.pause, alice.currentState_name);
        no_exception();
    }

    static GameObject wall(float x, float y)
    {
        GameObject w = null;
        Host.Build(() =>
        {
            // The wall is on the ground layer and 1 wide, so one placed at x+6 has its near face
            // at x+5.5, where the laser tests expect beams to stop.
            w = Scenes.child(null, "wall").at(x, y);
            w.layer = LayerMask.NameToLayer("ground");
            Scenes.box(w, 1, 6);
        });
        return w;
    }

    [Fact]
    public void the_pools_own_attacks_send_their_minions_out_and_back_to_their_pools()
    {
        // One scene combines every pool attack at once: minion3's push, minion4's laser, the
        // shooter's minion2 fan, the minion1 bolt and the execute minion's two-leg route.
        var alice = World.new_game();
        var start = center;
        wall(start.x + 6, start.y);
        minion4_pool pool4 = null;
        minion2_pool pool2 = null;
        shoot_minion shooter = null;
        minion1 bolt = null;
        execute_minion execute = null;
        Host.Build(() =>
        {
            pool4 = Scenes.child(null, "minion4_pool", typeof(minion4_pool)).GetComponent<minion4_pool>();
            var minion4 = Scenes.child(pool4.gameObject, "minion4");
            Scenes.child(minion4, "sprite");
            Scenes.laser_beam(minion4);

            pool2 = Scenes.child(null, "minion2_pool", typeof(minion2_pool)).GetComponent<minion2_pool>();
            // Two minion2 objects with no gravity are the shooter's pool; shooter speed is 5.
            for (int i = 0; i < 2; i++) Scenes.child(pool2.gameObject, "minion2_" + i, typeof(Rigidbody2D), typeof(minion2)).GetComponent<Rigidbody2D>().gravityScale = 0;
            shooter = Scenes.child(null, "shooter", typeof(shoot_minion)).at(start.x, start.y).GetComponent<shoot_minion>();
            shooter.Minion2_pool = pool2.gameObject;
            shooter.alice = alice.gameObject;
            shooter.speed = 5;

            // The bolt starts two units above Alice facing right, with a start speed of 10 and a
            // drag of 20.
            bolt = Scenes.child(null, "minion1", typeof(Rigidbody2D), typeof(minion1)).at(start.x, start.y + 2).GetComponent<minion1>();
            bolt.GetComponent<Rigidbody2D>().gravityScale = 0;
            bolt.face_right = true;
            bolt.start_speed = 10;
            bolt.drag = 20;

            // the route planner runs its two legs, each a curve of the minion: to the hit and back
            execute = Scenes.child(null, "execute", typeof(execute_minion)).GetComponent<execute_minion>();
            execute.minion = Scenes.child(execute.gameObject, "minion", typeof(Animator));
            execute.close_mul = 1;
            execute.far_mul = 2;
            var planner = Scenes.child(execute.gameObject, "route_planner", typeof(coroutine_root)).GetComponent<coroutine_root>();
            planner.coroutines_mounting_point = planner.transform;
            foreach (var name in new[] { "strike", "back" })
            {
                var leg = Scenes.child(planner.gameObject, name, typeof(coroutine_moveWithCurve)).GetComponent<coroutine_moveWithCurve>();
                leg.curve_helper = Scenes.route(Scenes.child(leg.gameObject, "route"));
                leg.target = execute.minion;
                // Each leg moves the execute minion along its own route in 0.2 s.
                leg.move_t = 0.2f;
            }
            execute.route_planner1 = planner.transform;
        });
        Host.Run(0.1f);
        aim(start + new Vector3(5, 0, 0));

        // minion3_pool already exists in the scene and is found by name.
        var pool3 = GameObject.Find("minion3_pool").GetComponent<minion3_pool>();
        var minion3 = pool3.call_minion3(start, start + new Vector3(-4, 0, 0));
        // A call toward a point on the left gives a localScale.x of -3: flipped to face left.
        Assert.Equal(-3, minion3.transform.localScale.x);
        pool3.StartCoroutine(pool3.move_and_push(minion3, start, start + new Vector3(-4, 0, 0)));

        // minion4 is moved onto Alice, and its laser line must be off before shoot_laser starts.
        var minion4 = pool4.call_minion4(start, start + new Vector3(4, 0, 0));
        minion4.transform.position = start;
        var laser = minion4.transform.GetChild(1).GetComponent<laser_ver2>();
        Assert.False(laser.lineRender.gameObject.activeSelf);
        pool4.StartCoroutine(pool4.shoot_laser(minion4, Vector3.right));
        // with every pooled minion out, a call gives none
        var rest = Enumerable.Range(0, 9).Select(i => pool3.call_minion3(start, start)).ToList();
        Assert.Null(pool3.call_minion3(start, start));
        Assert.Null(pool4.call_minion4(start, start));
        rest.ForEach(pool3.push_minion);

        // Two sqawn calls put out both minion2 objects, each with an x scale of 3.
        shooter.sqawn();
        shooter.sqawn();
        var minions2 = pool2.GetComponentsInChildren<minion2>().ToList();
        Assert.Equal(2, minions2.Count);
        Assert.All(minions2, m => Assert.Equal(3, m.transform.localScale.x));

        // The route runs from Alice to a hit point 3 right and 3 up, and start_moving must put the
        // minion's animator in "Base Layer.attack".
        var hit = start + new Vector3(3, 3, 0);
        execute.set_attack_route1(start, hit, Vector3.up);
        execute.start_moving();
        Assert.True(execute.minion.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.attack"));
        float nearest = 10;
        // Each frame is stepped while recording the execute minion's closest approach to the hit
        // point.
        void run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Host.Step();
                nearest = Mathf.Min(nearest, (execute.minion.transform.position - hit).magnitude);
            }
        }
        // 0.2 s: the sweep is on its way, the fan has spread back from the mouse's side, the bolt has slowed;
        // then the laser is on, up to the wall
        run(12);
        near(start + new Vector3(-4 * 0.2f / 0.7f, 0, 0), minion3.transform.position, 0.2f);
        near(start + new Vector3(-1, -1, 0), minions2[0].transform.position, 0.15f);
        near(start + new Vector3(-1, 0, 0), minions2[1].transform.position, 0.15f);
        Assert.InRange(bolt.rig.velocity.x, 0.1f, 9);
        // Three frames later minion4's beam is on and ends at the wall face, 5.5 right, with a
        // collider 5.5 long.
        run(3);
        Assert.True(laser.body.activeSelf);
        Assert.Equal(start + new Vector3(5.5f, 0, 0), laser.lineRender.GetPosition(1));
        Assert.Equal(5.5f, laser.body_col.size.x, 3);

        // After 60 more frames the first minion2 is near (4,-1), all pooled minions and the beam
        // are off, the bolt has been destroyed, and the execute minion passed within 0.01 of the
        // hit point before ending back at Alice.
        run(60);
        // 1.2 s: all of them are back in their pools and the bolt is gone; the execute minion struck and came back
        near(start + new Vector3(4, -1, 0), minions2[0].transform.position, 0.2f);
        Assert.All(new[] { minion3, minion4 }.Concat(minions2.Select(m => m.gameObject)), m => Assert.False(m.activeSelf));
        Assert.False(laser.body.activeSelf);
        Assert.True(bolt == null);
        Assert.True(nearest < 0.01f);
        near(start, execute.minion.transform.position, 0.01f);
        no_exception();
    }

    [Fact]
    public void laser_traps_shoot_to_the_wall_while_on_or_in_their_period_and_find_pos_minion_picks_the_one_at_the_aim()
    {
        var alice = World.new_game();
        var start = center;
        wall(start.x + 6, start.y);
        GameObject trap = null;
        laser_ver2 periodic = null;
        pos_minion_move finder = null;
        Host.Build(() =>
        {
            // The trap shoots right from 2 above Alice; the periodic trap sits 0.5 below and fires
            // for 0.5 s in each 1 s period.
            trap = Scenes.child(null, "laser_trap", typeof(laser_shooter1)).at(start.x, start.y + 2);
            trap.GetComponent<laser_shooter1>().shoot_dir = Vector3.right;
            Scenes.laser_beam(trap);
            var period = Scenes.child(null, "period_trap").at(start.x, start.y - 0.5f).AddComponent<period_shooter1>();
            period.script = periodic = Scenes.laser_beam(period.gameObject);
            period.shoot_dir = Vector3.right;
            period.shoot_time = 0.5f;
            period.period = 1;

            // Three pos minions stand at (3,0), (3,0.6) and (-3,0) from Alice, in that child
            // order.
            var pool = Scenes.child(null, "minion_pool");
            foreach (var offset in new[] { new Vector2(3, 0), new Vector2(3, 0.6f), new Vector2(-3, 0) })
                Scenes.child(pool, "pos_minion").at(start.x + offset.x, start.y + offset.y);
            finder = Scenes.child(null, "finder").at(start.x, start.y).AddComponent<pos_minion_move>();
            finder.m_pos_minion_pool = pool;
        });
        var beam = trap.transform.GetChild(0).GetComponent<laser_ver2>();
        Host.Run(0.2f);
        Assert.True(beam.body.activeSelf && periodic.body.activeSelf);
        // At 0.2 s both beams are on and end at the wall face, x+5.5, each at its own height.
        Assert.Equal(start + new Vector3(5.5f, 2, 0), beam.lineRender.GetPosition(1));
        Assert.Equal(start + new Vector3(5.5f, -0.5f, 0), periodic.lineRender.GetPosition(1));
        // With the trap off from 0.2 s to 0.6 s, its beam goes off; the periodic beam is also off
        // because 0.6 s is past its 0.5 s shot.
        trap.SetActive(false);
        Host.Run(0.4f);
        Assert.False(beam.body.activeSelf || periodic.body.activeSelf);
        trap.SetActive(true);
        // At 1.1 s the periodic trap is into a new period, and the re-enabled trap is shooting
        // again.
        Host.Run(0.5f);
        Assert.True(beam.body.activeSelf && periodic.body.activeSelf);
        // switched off mid-shot, the periodic trap's beam goes off; switched on, it starts over
        periodic.transform.parent.gameObject.SetActive(false);
        Assert.False(periodic.body.activeSelf);
        periodic.transform.parent.gameObject.SetActive(true);
        Host.Run(0.1f);
        Assert.True(periodic.body.activeSelf);

        var minions = finder.m_pos_minion_pool.transform;
        aim(start + new Vector3(4, 0.1f, 0));
        // Aim (4,0.1) is about 1.0 from child 0 and 1.1 from child 1; aim (4,0.8) is about 1.0
        // from child 1 and 1.3 from child 0, so each aim picks the minion nearest it.
        Assert.Same(minions.GetChild(0).gameObject, finder.find_pos_minion());
        aim(start + new Vector3(4, 0.8f, 0));
        Assert.Same(minions.GetChild(1).gameObject, finder.find_pos_minion());
        aim(start + new Vector3(-4, 0, 0));
        Assert.Same(minions.GetChild(2).gameObject, finder.find_pos_minion());
        // With child 2 inactive, aiming at it gives null; aiming 4 above Alice, about 5 from every
        // minion, also gives null.
        minions.GetChild(2).gameObject.SetActive(false);
        Assert.Null(finder.find_pos_minion());
        aim(start + new Vector3(0, 4, 0));
        Assert.Null(finder.find_pos_minion());
        no_exception();
    }
}
