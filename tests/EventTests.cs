/*
 * Builds small scenes of level objects inside Host.Build: event callers, command containers,
 * callers, conditions, coroutine sequences and interactables. It then triggers them by direct
 * calls, key presses or by moving Alice, and checks what they switch, move or record. The helpers
 * wire components as the Inspector would: add and obj make objects at a position, show pairs a
 * command_set_active with a hidden target, inspector writes private fields by reflection, and
 * route makes a four-point Bezier route. event_recorder statuses are read by conditions and
 * written by interactables. no_errors checks the Host log once sequences have run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = alice.StateType;

// events, commands, conditions, sequences and interactables, as a level's objects hold them
public class EventTests
{
    /// <summary>
    /// Creates a child of parent carrying T, or a root object when parent is null, places it at (x,
    /// y) and returns the T.
    /// </summary>
    static T add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
        => Scenes.child(parent, name, typeof(T)).at(x, y).GetComponent<T>();

    /// <summary>
    /// The active flag is applied after creation, so a hidden object still exists and can be
    /// reached through the returned reference.
    /// </summary>
    static GameObject obj(string name, float x = 0, float y = 0, bool active = true)
    {
        var g = Scenes.child(null, name).at(x, y);
        g.SetActive(active);
        return g;
    }

    // a command that shows a hidden object, and that object
    static GameObject show(GameObject parent, string name)
    {
        // With toggle off and active on, the command sets its target active rather than flipping
        // it. The target starts hidden, so seeing it shown later proves the command ran.
        var c = add<command_set_active>(parent, name);
        c.targe_object = obj(name + "_target", active: false);
        c.toggle = false;
        c.active = true;
        return c.targe_object;
    }

    // a private field the Inspector sets
    static void inspector(object o, string field, object value)
        => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);

    static void put(alice.FSM alice, float x)
    {
        // The height of 0.75 is fixed. The 0.05 s run lets triggers and physics register the new
        // position before the next assertion.
        alice.transform.position = new Vector3(x, 0.75f, 0);
        Host.Run(0.05f);
    }

    static Rigidbody2D body(string name, float x, float y)
    {
        var rb = Scenes.child(null, name, typeof(Rigidbody2D)).at(x, y).GetComponent<Rigidbody2D>();
        // With no gravity, the body stays where it is put until a step moves it.
        rb.gravityScale = 0;
        return rb;
    }

    // a Bezier route whose four control points are its children 0-3
    static Route route(string name, float x, float y, params Vector3[] points)
    {
        var r = add<Route>(null, name, x, y);
        var list = new Transform[4];
        // The four children p0 to p3 fill the private controlPoints array. Their positions are set
        // through set_point only when exactly four points are given; otherwise they stay as
        // created for route_set or CurveInitializer to set later.
        for (int i = 0; i < 4; i++) list[i] = Scenes.child(r.gameObject, "p" + i).transform;
        inspector(r, "controlPoints", list);
        if (points.Length == 4) for (int i = 0; i < 4; i++) r.set_point(i, points[i]);
        return r;
    }

    /// <summary>
    /// Looks the name up in the music dictionary of the shared sound reference. A name that is not
    /// present throws KeyNotFoundException.
    /// </summary>
    static bool playing(string music) => common_sound_reference.instance.string2music.dict[music].GetComponent<AudioSource>().isPlaying;

    /// <summary>
    /// Fails if any line in the Host log mentions an exception.
    /// </summary>
    static void no_errors() => Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));

    [Fact]
    public void event_caller_runs_its_children_when_the_records_meet_its_conditions()
    {
        // The boss music is added under the save package's sound child before the menu starts the
        // game, so string2music can find it by name later. The 1.5 s run covers the start.
        World.reset();
        var package = Scenes.save_package();
        var music = Scenes.child(package.transform.Find("sound").gameObject, "boss_BGM", typeof(AudioSource), typeof(music_info_container), typeof(SceneSound));
        music.GetComponent<AudioSource>().clip = new AudioClip { length = 60 };
        var menu = Scenes.main_menu(package);
        Host.Step();
        menu.start_button();
        Host.Run(1.5f);

        // Conditions are written as "name,status". Status 1 is recorded before the callers exist,
        // so entering's pre condition holds and its hide condition does not. The checks right
        // after Build show its children have already run: door closed, boss shown, boss music on
        // and forest music off.
        event_recorder.addEvent("boss_room", 1);
        GameObject door = null, boss = null;
        event_caller entering = null, after = null;
        Host.Build(() =>
        {
            door = obj("door");
            entering = add<event_caller>(null, "entering");
            entering.conditions.pre_condition.Add("boss_room,1");
            entering.conditions.hide_condition.Add("boss_room,2");
            var close = add<set_activate_state>(entering.gameObject, "close_door");
            close.target = door;
            close.after_state = false;
            add<play_scene_music>(entering.gameObject, "boss_music").new_scene_music = "boss_BGM";
            boss = show(entering.gameObject, "boss");

            after = add<event_caller>(null, "after_the_fight");
            after.conditions.pre_condition.Add("boss_room,2");
            var open = add<set_activate_state>(after.gameObject, "open_door");
            open.target = door;
            open.after_state = true;
        });
        Assert.False(door.activeSelf);
        Assert.True(boss.activeSelf);
        Assert.True(playing("boss_BGM"));
        Assert.False(playing("forest_BGM"));

        // Status 2 meets after's pre condition, and executing it reactivates the door. entering's
        // hide condition "boss_room,2" now also holds, and calling its actions directly leaves the
        // door open.
        event_recorder.addEvent("boss_room", 2);
        after.execute();
        Assert.True(door.activeSelf);
        entering.call_actions();
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void a_container_runs_each_command_and_each_does_what_it_says()
    {
        var alice = World.new_game();
        command_container all = null;
        GameObject door = null, lamp = null, torch = null, chest = null, spot = null, statue = null, panel = null, view = null;
        Host.Build(() =>
        {
            // Every child of all is a command, and one execute on the container must run all of
            // them. The camera command on view is run on its own.
            all = add<command_container>(null, "all");
            var g = all.gameObject;
            door = obj("door");
            lamp = obj("lamp", active: false);
            torch = obj("torch");
            chest = Scenes.child(null, "chest", typeof(SpriteRenderer), typeof(Animator));
            spot = obj("spot", 4, 3);
            statue = Scenes.child(null, "statue", typeof(Animator), typeof(AutoFlipHelper));
            statue.GetComponent<AutoFlipHelper>().originally_face_right = true;
            panel = Scenes.child(null, "panel", typeof(RectTransform), typeof(UI_with_fade_ver2));
            panel.GetComponent<UI_with_fade_ver2>().fade_time = 0.2f;
            panel.SetActive(false);
            view = Scenes.child(null, "view", typeof(camera_controller_direct)).at(20, 2);
            Scenes.box(view, 8, 4, true);

            add<command_set_active>(g, "toggle_door").targe_object = door;
            var list = add<command_SetActiveByList>(g, "lights");
            list.to_active = new List<GameObject> { lamp };
            list.to_inactive = new List<GameObject> { torch };
            var move = add<command_set_position>(g, "move_chest");
            move.target = chest.transform;
            move.ref_position = spot.transform;
            var paint = add<command_changeSpriteColor>(g, "paint");
            paint.sp = chest.GetComponent<SpriteRenderer>();
            paint.new_color = Color.red;
            var open = add<command_playAnimation>(g, "open_chest");
            open.in_animator = chest.GetComponent<Animator>();
            open.animator_name = "open";
            var glow = add<command_play_anim>(g, "glow");
            glow.animator = statue.GetComponent<Animator>();
            glow.animation_name = "glow";
            add<command_change_timescale>(g, "slow").new_time_scale = 2;
            add<command_change_background>(g, "mountains").background_name = "mountains";
            var ui = add<command_UI_with_fade_ver2_Controller>(g, "panel");
            ui.UI_script = panel.GetComponent<UI_with_fade_ver2>();
            ui.activeUI = true;
            add<command_printMesg>(g, "print").mesg = "the gate opens";
            add<command_pause_player>(g, "pause").pause = true;
            add<command_AutoFlipHelper_Adapter>(g, "turn").flip_helper_container = statue;
            var read = add<command_InteractAdapter>(g, "read");
            read.interact_type = "interactable";
            read.interact_trigger = Scenes.child(null, "note", typeof(add_event_interact));
            read.interact_trigger.GetComponent<add_event_interact>().event_name = "note_read";
            read.interact_trigger.GetComponent<add_event_interact>().event_status = 1;
            view.AddComponent<command_use_cam_control>().priority = 1;
        });
        Host.Step();
        all.execute();
        view.GetComponent<command>().execute();
        Host.Run(2);

        // Each check matches one command. toggle_door turns the active door off, and lights swaps
        // lamp and torch. move_chest puts the chest at spot's (4, 3), while paint and open_chest
        // change its sprite and animator. glow plays on the statue, and turn flips it from facing
        // right to x scale -1.
        Assert.False(door.activeSelf);
        Assert.True(lamp.activeSelf);
        Assert.False(torch.activeSelf);
        Assert.Equal(new Vector3(4, 3, 0), chest.transform.position);
        Assert.Equal(Color.red, chest.GetComponent<SpriteRenderer>().color);
        Assert.True(chest.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("open"));
        Assert.True(statue.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("glow"));
        Assert.Equal(-1, statue.transform.localScale.x);
        // slow sets Time.timeScale to 2. mountains shows the first child of that background at
        // full alpha and hides forest's. The panel fades to alpha 1, print writes to the log,
        // pause puts Alice in pause, and read triggers the note, recording note_read as 1.
        Assert.Equal(2, Time.timeScale);
        var backgrounds = rolling_background_Manager.instance.transform;
        Assert.True(backgrounds.Find("mountains").GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, backgrounds.Find("mountains").GetChild(0).GetComponent<SpriteRenderer>().color.a);
        Assert.False(backgrounds.Find("forest").GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Contains("the gate opens", Host.log);
        Assert.Equal(State.pause, alice.currentState_name);
        Assert.Equal(1, event_recorder.getEventStatus("note_read"));
        // The view box is 8 by 4 at (20, 2). With its command run, the camera sits at x 20 to
        // whole units, with an orthographic size of 2.25 to one decimal.
        var cam = camera_reference.instance;
        Assert.Equal(20, cam.transform.position.x, 0);
        Assert.Equal(2.25f, cam.GetComponent<Camera>().orthographicSize, 1);

        // Running the view command a second time, and rerunning pause with its flag cleared, hands
        // the camera back. After 3 s it is within 0.5 of Alice and she is out of pause.
        view.GetComponent<command>().execute();
        all.transform.Find("pause").GetComponent<command_pause_player>().pause = false;
        all.transform.Find("pause").GetComponent<command>().execute();
        Host.Run(3);
        Assert.InRange(cam.transform.position.x, alice.transform.position.x - 0.5f, alice.transform.position.x + 0.5f);
        Assert.NotEqual(State.pause, alice.currentState_name);
    }

    [Fact]
    public void callers_run_their_commands_directly_by_name_by_index_and_on_wake_enable_disable_or_t()
    {
        World.reset();
        var shown = new Dictionary<string, GameObject>();
        command_caller_direct direct = null;
        command_caller_search_in_child search = null;
        CommandCaller_list list = null;
        GameObject toggled = null;
        caller_with_talk_event old = null;
        Host.Build(() =>
        {
            // direct runs the one command set as its target, a.
            direct = add<command_caller_direct>(null, "direct");
            shown["a"] = show(direct.gameObject, "a");
            direct.target = direct.transform.GetChild(0).gameObject;
            // search runs only the child named b, so b0 and b1 on either side of it stay hidden.
            search = add<command_caller_search_in_child>(null, "search");
            search.target_name = "b";
            foreach (var n in new[] { "b0", "b", "b1" }) shown[n] = show(search.gameObject, n);
            // The private commands list holds c then d, so callByName("c") and callByIndex(1) each
            // run one of them.
            list = add<CommandCaller_list>(null, "list");
            var commands = new List<Transform>();
            foreach (var n in new[] { "c", "d" }) { shown[n] = show(list.gameObject, n); commands.Add(list.transform.Find(n)); }
            inspector(list, "commands", commands);
            // wake's target e runs on wake, so it is already shown after the first frame.
            var wake = add<command_AwakeCaller>(null, "wake");
            shown["e"] = show(wake.gameObject, "e");
            wake.target = wake.transform.GetChild(0);
            // toggled is built inactive. Enabling it runs f, its first child, but not g; disabling
            // it then runs g.
            toggled = Scenes.child(null, "toggled", typeof(command_CallOnEnable), typeof(command_CallOnDisable));
            shown["f"] = show(toggled, "f");
            shown["g"] = show(toggled, "g");
            toggled.GetComponent<command_CallOnEnable>().target = toggled.transform.GetChild(0);
            toggled.GetComponent<command_CallOnDisable>().target = toggled.transform.GetChild(1);
            toggled.SetActive(false);
            // tester runs h when T is pressed.
            var tester = add<command_Tester>(null, "tester");
            shown["h"] = show(tester.gameObject, "h");
            tester.target = tester.transform.GetChild(0).gameObject;
            // The older caller runs its action_set_active child, turning i_target on. An empty
            // string passed to call_event is enough here.
            old = add<caller_with_talk_event>(null, "old");
            var action = add<action_set_active>(old.gameObject, "i");
            action.target = shown["i"] = obj("i_target", active: false);
            action.set_to_active = true;
        });
        Host.Step();
        Assert.True(shown["e"].activeSelf);
        Assert.False(shown["f"].activeSelf);

        direct.execute();
        search.execute();
        list.callByName("c");
        list.callByIndex(1);
        toggled.SetActive(true);
        Assert.True(shown["f"].activeSelf);
        Assert.False(shown["g"].activeSelf);
        toggled.SetActive(false);
        Host.Press(KeyCode.T);
        old.call_event("");

        // Each name is passed as the assertion message, so a failure says which target stayed
        // hidden.
        foreach (var n in new[] { "a", "b", "c", "d", "e", "f", "g", "h", "i" }) Assert.True(shown[n].activeSelf, n);
        Assert.False(shown["b0"].activeSelf);
        Assert.False(shown["b1"].activeSelf);
    }

    [Fact]
    public void plates_open_the_gate_while_their_combined_condition_holds()
    {
        var alice = World.new_game();
        GameObject gate = null;
        ConditionComposite plates = null;
        ConditionCaller_CommandImp gatekeeper = null;
        Rigidbody2D crate = null;
        Host.Build(() =>
        {
            gate = obj("gate");
            // The gate object is active while the gate is shut. open hides it and close shows it,
            // both with toggle off.
            gatekeeper = add<ConditionCaller_CommandImp>(null, "gatekeeper");
            var open = add<command_set_active>(gatekeeper.gameObject, "open");
            open.targe_object = gate;
            open.toggle = false;
            var close = add<command_set_active>(gatekeeper.gameObject, "close");
            close.targe_object = gate;
            close.toggle = false;
            close.active = true;
            gatekeeper.activating_commands = open.transform;
            gatekeeper.deactivating_commands = close.transform;
            plates = add<ConditionComposite>(null, "plates");
            gatekeeper.condition = plates.transform;
            // Two 2-by-1 trigger plates at x 3 and x 8 accept the player and crate tags. Both
            // report to gatekeeper, whose condition is the composite over both plates.
            foreach (var x in new[] { 3f, 8f })
            {
                var plate = add<Condition_InteractiveMech>(plates.gameObject, "plate", x, 0.5f);
                Scenes.box(plate.gameObject, 2, 1, true);
                plate.unlockable_tags = new List<string> { "player", "crate" };
                plate.caller = gatekeeper;
            }
            crate = body("crate", 20, 3);
            crate.tag = "crate";
            Scenes.box(crate.gameObject, 0.5f, 0.5f);
        });
        // Moves the crate to the plates' height and runs 0.05 s so the plate registers it.
        void move_crate(float x) { crate.transform.position = new Vector3(x, 0.5f, 0); Host.Run(0.05f); }

        // With the default operator, Alice on the plate at 3 alone leaves the gate shut. The crate
        // at 8.6, inside the plate spanning 7 to 9, completes the condition and the gate opens.
        // Alice walking away shuts it again.
        put(alice, 3);
        Assert.True(gate.activeSelf);
        move_crate(8.6f);
        Assert.False(gate.activeSelf);
        put(alice, -5);
        Assert.True(gate.activeSelf);

        // Switched to OR and re-evaluated by execute, the crate alone now opens the gate. Alice on
        // the plate at 8 keeps it open after the crate leaves for 20, and it shuts only when she
        // steps off too.
        plates.condition_operator = ConditionComposite.condition_state.OR;
        gatekeeper.execute();
        Assert.False(gate.activeSelf);
        put(alice, 7.4f);
        move_crate(20);
        Assert.False(gate.activeSelf);
        put(alice, -5);
        Assert.True(gate.activeSelf);
    }

    [Fact]
    public void marisa_popup_counts_its_spots_afresh_in_each_scene()
    {
        var alice = World.new_game();
        GameObject hint = null;
        Host.Build(() =>
        {
            // the popup goes with Alice through scene loads; the talk spots belong to the levels
            var popup = add<Marisa_PopupUI>(alice.gameObject, "marisa_popup");
            // A 0.3 box on the popup reacts to talk_spot tags. on shows the hint and off hides it,
            // both with toggle off.
            Scenes.box(popup.gameObject, 0.3f, 0.3f, true);
            popup.unlockable_tags = new List<string> { "talk_spot" };
            var on = add<command_set_active>(popup.gameObject, "on");
            var off = add<command_set_active>(popup.gameObject, "off");
            hint = Scenes.child(alice.gameObject, "hint");
            hint.SetActive(false);
            on.targe_object = off.targe_object = hint;
            on.toggle = off.toggle = false;
            on.active = true;
            popup.activating_commands = on.transform;
            popup.deactivating_commands = off.transform;
            // The first spot, a 2-by-2 trigger at (0, 1), belongs to the starting scene.
            obj("talk_spot", 0, 1).tag = "talk_spot";
            Scenes.box(GameObject.Find("talk_spot"), 2, 2, true);
        });
        // Level1-1 is built with its own spot at the same place.
        Host.Scene("Level1-1", () =>
        {
            Scenes.level1();
            obj("talk_spot", 0, 1).tag = "talk_spot";
            Scenes.box(GameObject.Find("talk_spot"), 2, 2, true);
        });
        // Alice overlaps that spot at the start, so the hint is on after 0.1 s.
        Host.Run(0.1f);
        Assert.True(hint.activeSelf);

        // The load goes through the scene_load on the camera's second child, and afterwards the
        // hint is on again. Once Alice moves to 5, beyond the new spot, it turns off; a count
        // still holding the old scene's spot would keep it on.
        camera_reference.instance.transform.GetChild(1).GetComponent<scene_load>().changeScene("Level1-1", "enter_by_CG1");
        Host.Run(1.5f);
        Assert.True(hint.activeSelf);
        put(alice, 5);
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void sequence_waits_for_blocking_steps_runs_others_alongside_loops_and_stops()
    {
        World.reset();
        coroutine_root root = null, pulse = null;
        Transform lift = null, wheel = null, walker = null;
        GameObject flag = null, drum = null;
        command_StopCoroutine stopper = null;
        Host.Build(() =>
        {
            // a looping sequence whose only step is a forever-looping container of one command: each goes round once a frame
            pulse = add<coroutine_root>(null, "pulse");
            pulse.looping = true;
            var beat = add<coroutine_container>(Scenes.child(pulse.gameObject, "steps"), "beat");
            beat.forever_looping = true;
            drum = show(beat.gameObject, "drum");
            // root's steps run in order. slide (lift from 0 to 2 in 0.8 s) and turn (wheel to 90
            // in 0.8 s) do not block. wait holds for 0.5 s, then flag is shown, then trip runs its
            // curve step and a non-blocking spin.
            root = add<coroutine_root>(null, "sequence");
            var steps = Scenes.child(root.gameObject, "steps");
            lift = obj("lift").transform;
            wheel = obj("wheel").transform;
            walker = obj("walker").transform;
            var slide = add<coroutine_MoveByLerp>(steps, "slide");
            slide.target = lift;
            slide.start_ref = obj("bottom").transform;
            slide.end_ref = obj("top", 2, 0).transform;
            slide.move_time = 0.8f;
            slide.blocking = false;
            var turn = add<coroutine_rotate>(steps, "turn");
            turn.target = wheel;
            turn.end_angle = 90;
            turn.time = 0.8f;
            turn.blocking = false;
            add<coroutine_wait>(steps, "wait").time = 0.5f;
            flag = show(steps, "flag");
            var trip = add<coroutine_container>(steps, "trip");
            // Each run of the sequence moves the walker about 2 along x, twice the 1-unit span of
            // its route.
            trip.loop_times = 1;
            var step = add<follow_curve>(trip.gameObject, "step");
            step.target = walker;
            step.move_time = 0.25f;
            // The step route sits at (0, 10), with straight-line control points from 0 to 1 along
            // x.
            step.curve = route("step_route", 0, 10, Vector3.zero, new Vector3(0.33f, 0, 0), new Vector3(0.67f, 0, 0), Vector3.right);
            var spin = add<coroutine_rotate>(trip.gameObject, "spin");
            spin.target = obj("fan").transform;
            spin.end_angle = 45;
            spin.time = 0.1f;
            spin.blocking = false;
            stopper = add<command_StopCoroutine>(null, "stopper");
            stopper.target = root;
        });
        // 0.25 s in, a linear slide puts the lift at 2 × 0.25 / 0.8 = 0.625, inside the 0.4 to 0.8
        // checked. The flag still waits on the 0.5 s wait, and by 0.6 s it is shown.
        root.execute();
        Host.Run(0.25f);
        Assert.InRange(lift.position.x, 0.4f, 0.8f);
        Assert.False(flag.activeSelf);
        Host.Run(0.35f);
        Assert.True(flag.activeSelf);
        // After 1.6 s the slide, turn and trip have all finished: lift at 2, wheel near 90 and
        // walker near 2. getOccupied reports the root as free.
        Host.Run(1);
        Assert.Equal(2, lift.position.x, 2);
        Assert.InRange(wheel.eulerAngles.z, 85, 90.5f);
        Assert.InRange(walker.position.x, 1.8f, 2.1f);
        Assert.False(root.getOccupied());

        // Looping from the start, the lift is back in its first range 0.25 s in, so each pass
        // restarts the slide from the bottom. After 1.25 s the walker has done a second pass, near
        // 4, and the lift is partway through another slide.
        root.looping = true;
        root.execute();
        Host.Run(0.25f);
        Assert.InRange(lift.position.x, 0.4f, 0.8f);
        Host.Run(1);
        Assert.InRange(walker.position.x, 3.6f, 4.2f);
        Assert.InRange(lift.position.x, 0.1f, 1);
        // Stopping freezes the lift mid-slide and leaves the walker where it is, and the root is
        // no longer occupied.
        stopper.execute();
        float x = lift.position.x;
        Host.Run(1);
        Assert.Equal(x, lift.position.x);
        Assert.InRange(walker.position.x, 3.6f, 4.2f);
        Assert.False(root.getOccupied());

        // pulse shows the drum within 0.1 s. After stop, the drum is hidden by hand and stays
        // hidden, so no further pass runs its show command.
        pulse.execute();
        Host.Run(0.1f);
        Assert.True(drum.activeSelf);
        pulse.stop();
        drum.SetActive(false);
        Host.Run(0.1f);
        Assert.False(drum.activeSelf);
        no_errors();
    }

    [Fact]
    public void each_step_moves_or_turns_its_target_as_its_code_says()
    {
        World.reset();
        coroutine_root root = null, bobbing = null;
        Rigidbody2D mover = null;
        Transform wheel = null, bob = null;
        var marks = new List<Transform>();
        show_actual_curve line = null;
        Host.Build(() =>
        {
            root = add<coroutine_root>(null, "sequence");
            var steps = Scenes.child(root.gameObject, "steps");
            mover = body("mover", 0, 0);
            wheel = obj("wheel").transform;
            // mark adds a command that, when the sequence reaches it, copies the mover's position
            // onto a new mark object. marks keeps those snapshots in order.
            void mark() { var m = add<command_set_position>(steps, "mark"); m.ref_position = mover.transform; m.target = obj("mark").transform; marks.Add(m.target); }

            // push drives the body right at 2 for 0.5 s, and go carries it to d1 at (3, 0) at
            // speed 4. halt is a moveAt with default settings, and the x velocity is checked as 0
            // after all steps. The first mark lands within 0.2 of x 3.
            var push = add<coroutine_moveAt>(steps, "push");
            push.target = mover.gameObject;
            push.dir = Vector3.right;
            push.speed = 2;
            push.time = 0.5f;
            var go = add<coroutine_moveTo_withSpeed>(steps, "go");
            go.target = mover.gameObject;
            go.destination = obj("d1", 3, 0).transform;
            go.speed = 4;
            add<coroutine_moveAt>(steps, "halt").target = mover.gameObject;
            mark();
            // lerp goes to (3, 2), slide goes from there to (5, 2) in 0.5 s, and rb_move goes to
            // (5, 4), where the second mark must be exact.
            var lerp = add<coroutine_moveTo_withSpeed_Lerp>(steps, "lerp");
            lerp.moving_target = mover.transform;
            lerp.destination = obj("d2", 3, 2).transform;
            lerp.speed = 4;
            var slide = add<coroutine_MoveByLerp>(steps, "slide");
            slide.target = mover.transform;
            slide.start_ref = lerp.destination;
            slide.end_ref = obj("d3", 5, 2).transform;
            slide.move_time = 0.5f;
            var rb_move = add<coroutine_moveWithSpeed_MovePositionImpl>(steps, "rb_move");
            rb_move.moving_target = mover.transform;
            rb_move.destination = obj("d4", 5, 4).transform;
            rb_move.speed = 4;
            mark();
            // hop is a Bezier route at (10, 0) whose points (0, 0), (0, 1), (1, 1) and (1, 0) are
            // set by route_set.
            var hop = route("hop", 10, 0);
            var setter = add<route_set>(null, "hop_setter");
            setter.route_scripts = hop;
            setter.set_points(Vector3.zero, Vector3.up, new Vector3(1, 1, 0), Vector3.right);
            // The relative curve step adds the route's 1-unit x span to the mover, taking it from
            // (5, 4) to (6, 4). The absolute one puts it at the route's end in world space: (10,
            // 0) plus (1, 0) gives (11, 0).
            var curve = add<coroutine_moveWithCurve>(steps, "curve");
            curve.curve_helper = hop;
            curve.target = mover.gameObject;
            curve.move_t = 0.5f;
            mark();
            var absolute = add<coroutine_moveWithCurve_absolute>(steps, "absolute");
            absolute.curve_helper = hop;
            absolute.target = mover.gameObject;
            absolute.move_t = 0.5f;
            mark();
            // a looping sequence whose only step is that curve: each pass goes on from where the last ended
            bobbing = add<coroutine_root>(null, "bobbing");
            bobbing.looping = true;
            var bob_curve = add<coroutine_moveWithCurve>(Scenes.child(bobbing.gameObject, "steps"), "curve");
            // bob starts at x 0 and gains 1 on each 0.5 s pass, so about ten passes in 5 s put it
            // between 8 and 10.
            bob = obj("bob", 0, 5).transform;
            bob_curve.curve_helper = hop;
            bob_curve.target = bob.gameObject;
            bob_curve.move_t = 0.5f;
            var jump = route("jump", 0, 0);
            // The initializer shapes jump from the mover's position, taken as its origin, to
            // landing at (13, 1), with both handles at (0, 1). Following it for 0.5 s leaves the
            // fifth mark near (13, 1).
            var init = add<CurveInitializer>(steps, "init");
            init.start_point_as_000 = true;
            init.route_script = jump;
            init.starting_point = mover.transform;
            init.ending_point = obj("landing", 13, 1).transform;
            var handles = obj("handles");
            init.p2_vec = Scenes.child(handles, "p2", typeof(scale_affected_vector)).at(0, 1).GetComponent<scale_affected_vector>();
            init.p3_vec = Scenes.child(handles, "p3", typeof(scale_affected_vector)).at(0, 1).GetComponent<scale_affected_vector>();
            var follow = add<follow_curve>(steps, "follow");
            follow.target = mover.transform;
            follow.curve = jump;
            follow.move_time = 0.5f;
            mark();
            // The first RotateTo keeps the default target angle, which is where the wheel already
            // is. The second turns it to 180 at 360 degrees a second, ending between 170 and
            // 180.5.
            var stay = add<coroutine_RotateTo>(steps, "turn_to_where_it_is");
            stay.target = wheel;
            stay.rotate_speed = 360;
            var turn = add<coroutine_RotateTo>(steps, "turn");
            turn.target = wheel;
            turn.target_angle = 180;
            turn.rotate_speed = 360;

            // The indicator samples hop at 5 points, t = 0, 0.25, 0.5, 0.75 and 1, drawn from chen
            // at (-2, 1). At t = 0.5 the cubic gives 0.125·(0,0) + 0.375·(0,1) + 0.375·(1,1) +
            // 0.125·(1,0) = (0.5, 0.75), so point 2 is (-1.5, 1.75). Point 4 is the end (1, 0)
            // shifted to (-1, 1).
            line = add<show_actual_curve>(null, "indicator");
            line.lineRenderer = Scenes.child(line.gameObject, "line", typeof(LineRenderer)).GetComponent<LineRenderer>();
            line.curve_indicatior = hop;
            line.num_points = 5;
            line.show_parent = obj("chen", -2, 1).transform;
        });
        root.execute();
        bobbing.execute();
        Host.Run(5);

        Assert.InRange(bob.position.x, 8, 10);
        Assert.InRange(marks[0].position.x, 2.8f, 3.2f);
        Assert.Equal(0, mover.velocity.x);
        Assert.Equal(new Vector3(5, 4, 0), marks[1].position);
        Assert.Equal(new Vector3(6, 4, 0), marks[2].position);
        Assert.Equal(new Vector3(11, 0, 0), marks[3].position);
        Assert.InRange(marks[4].position.x, 12.9f, 13.05f);
        Assert.InRange(marks[4].position.y, 0.95f, 1.15f);
        Assert.InRange(wheel.eulerAngles.z, 170, 180.5f);
        Assert.False(root.getOccupied());

        line.showRoute();
        Assert.Equal(new Vector3(-2, 1, 0), line.lineRenderer.GetPosition(0));
        Assert.Equal(new Vector3(-1.5f, 1.75f, 0), line.lineRenderer.GetPosition(2));
        Assert.Equal(new Vector3(-1, 1, 0), line.lineRenderer.GetPosition(4));
        no_errors();
    }

    [Fact]
    public void waiting_steps_hold_the_sequence_until_a_frame_a_click_a_call_or_the_enemies_fall()
    {
        World.reset();
        coroutine_root root = null;
        coroutine_block block = null;
        DamageTester_enemyAI enemy = null;
        var shown = new List<GameObject>();
        Host.Build(() =>
        {
            root = add<coroutine_root>(null, "sequence");
            var steps = Scenes.child(root.gameObject, "steps");
            // The steps alternate: a waiting step, then a show command whose target appears once
            // that wait lets go.
            add<coroutine_waitAFrame>(steps, "frame");
            shown.Add(show(steps, "a"));
            add<coroutine_BlockUntilKeyPress_interact>(steps, "click");
            shown.Add(show(steps, "b"));
            block = add<coroutine_block>(steps, "block");
            shown.Add(show(steps, "c"));
            enemy = add<DamageTester_enemyAI>(null, "dummy");
            enemy.shared_parameter = new EnemyAI_sharedParameterBase { health = 10, max_health = 10 };
            enemy.damage_text = enemy.gameObject.AddComponent<UnityEngine.UI.Text>();
            var monitor = add<coroutines_enemy_monitor>(steps, "enemies");
            monitor.enemyAI_ls.Add(enemy);
            var observer = enemy.gameObject.AddComponent<enemyDeathObserver>();
            observer.monitor = monitor;
            observer.enemy = enemy;
            shown.Add(show(steps, "d"));
        });
        // Right after execute, a is hidden; one frame later it is shown.
        Host.Step();
        root.execute();
        Assert.False(shown[0].activeSelf);
        Host.Step();
        Assert.True(shown[0].activeSelf);

        // The click step holds through a second of frames and lets go on the Mouse0 press.
        Host.Run(1);
        Assert.False(shown[1].activeSelf);
        Host.Press(KeyCode.Mouse0);
        Assert.True(shown[1].activeSelf);

        // coroutine_block holds until its own execute is called.
        Host.Run(1);
        Assert.False(shown[2].activeSelf);
        block.execute();
        Assert.True(shown[2].activeSelf);

        // The monitor holds for 2 s while the dummy lives. Setting its health to 0 and
        // deactivating it is enough for d to show without another frame.
        Host.Run(2);
        Assert.False(shown[3].activeSelf);
        enemy.shared_parameter.health = 0;
        enemy.gameObject.SetActive(false);
        Assert.True(shown[3].activeSelf);
        no_errors();
    }

    [Fact]
    public void c_next_to_an_interactable_runs_it_once_its_locks_allow()
    {
        var alice = World.new_game();
        GameObject hint = null, treasure = null, panel = null;
        PopupWindow_InteractTrigger popup = null;
        Host.Build(() =>
        {
            // The sign at (3, 1) is a 1-by-2 trigger. Its hint fades over 0.2 s and sits
            // mesg_height above the sign.
            var sign = add<tutorial>(null, "sign", 3, 1);
            Scenes.box(sign.gameObject, 1, 2, true);
            sign.fade_time = 0.2f;
            sign.mesg_height = 1.5f;
            hint = Scenes.child(sign.gameObject, "hint", typeof(SpriteRenderer));

            var chest = add<interact_with_command>(null, "chest", 6, 1);
            Scenes.box(chest.gameObject, 1, 2, true);
            treasure = show(chest.gameObject, "treasure");

            var note = add<add_event_interact>(null, "note", 9, 1);
            Scenes.box(note.gameObject, 1, 2, true);
            note.event_name = "note_read";
            note.event_status = 1;

            popup = add<PopupWindow_InteractTrigger>(null, "popup", 12, 1);
            Scenes.box(popup.gameObject, 1, 2, true);
            panel = Scenes.child(null, "explain", typeof(RectTransform), typeof(UI_with_fade_ver2));
            panel.GetComponent<UI_with_fade_ver2>().fade_time = 0.2f;
            panel.SetActive(false);
            popup.explain_UI = panel.GetComponent<UI_with_fade_ver2>();
            // The popup pauses Alice through popup_start. popup_end resumes her and runs a direct
            // caller aimed at the popup's own object.
            popup.pause_time_before_popup = 0.1f;
            popup.pause_time_after_popup = 0.1f;
            popup.command_conatiner_popup_start = Scenes.child(null, "popup_start", typeof(command_pause_player));
            popup.command_conatiner_popup_start.GetComponent<command_pause_player>().pause = true;
            popup.command_conatiner_popup_end = Scenes.child(null, "popup_end", typeof(command_container));
            add<command_pause_player>(popup.command_conatiner_popup_end, "resume");
            add<command_caller_direct>(popup.command_conatiner_popup_end, "unlock").target = popup.gameObject;
        });

        // Next to the sign, C fades the hint in to alpha 1 at y 1 + 1.5 = 2.5. A second C hides it
        // again.
        put(alice, 3);
        Host.Press(KeyCode.C);
        Host.Run(0.3f);
        Assert.True(hint.activeSelf);
        Assert.Equal(1, hint.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(2.5f, hint.transform.position.y, 2);
        Host.Press(KeyCode.C);
        Host.Run(0.3f);
        Assert.False(hint.activeSelf);

        // At the chest, C shows treasure at once; at the note it records note_read as 1.
        put(alice, 6);
        Host.Press(KeyCode.C);
        Assert.True(treasure.activeSelf);
        put(alice, 9);
        Host.Press(KeyCode.C);
        Assert.Equal(1, event_recorder.getEventStatus("note_read"));

        // At the popup, C pauses Alice and the panel fades to alpha 1 within 0.5 s. The C pressed
        // while it is open comes before buttonCloseUI. After closing, the panel is hidden and
        // Alice is unpaused, and one more C opens it again.
        put(alice, 12);
        Host.Press(KeyCode.C);
        Assert.Equal(State.pause, alice.currentState_name);
        Host.Run(0.5f);
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
        Host.Press(KeyCode.C);
        popup.buttonCloseUI();
        Host.Run(0.5f);
        Assert.False(panel.activeSelf);
        Assert.NotEqual(State.pause, alice.currentState_name);
        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void walking_in_fades_the_hints_in_and_walking_out_fades_them_out()
    {
        var alice = World.new_game();
        GameObject hint = null, text = null, gate = null;
        Host.Build(() =>
        {
            // auto_tut fades its hint over 0.2 s at mesg_height above the sign. board fades its
            // text, and door runs its child commands on walk-in.
            var sign = add<auto_tut>(null, "sign", 4, 1);
            Scenes.box(sign.gameObject, 2, 2, true);
            sign.fade_time = 0.2f;
            sign.mesg_height = 1.5f;
            hint = Scenes.child(sign.gameObject, "hint", typeof(SpriteRenderer));

            var board = add<auto_tut_for_text>(null, "board", 10, 1);
            Scenes.box(board.gameObject, 2, 2, true);
            board.fade_time = 0.2f;
            text = Scenes.child(board.gameObject, "text", typeof(RectTransform), typeof(CanvasGroup));

            var door = add<autoInteract_withCommand>(null, "door", 16, 1);
            Scenes.box(door.gameObject, 2, 2, true);
            gate = show(door.gameObject, "gate");
            // a toggle: run twice for one walk-in, it would hide the gate again
            door.GetComponentInChildren<command_set_active>().toggle = true;
        });
        Host.Step();
        Assert.False(hint.activeSelf);
        Assert.False(text.activeSelf);

        // 0.1 s after Alice walks into the 2-wide sign at 4, the hint is mid-fade, with alpha
        // between 0.2 and 0.8. After 0.3 s it is full, at y 1 + 1.5 = 2.5.
        put(alice, 4);
        Host.Run(0.1f);
        Assert.True(hint.activeSelf);
        Assert.InRange(hint.GetComponent<SpriteRenderer>().color.a, 0.2f, 0.8f);
        Host.Run(0.2f);
        Assert.Equal(1, hint.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(2.5f, hint.transform.position.y, 2);
        // At 10, outside the sign's span of 3 to 5, the hint is gone and the board's text is at
        // alpha 1. At 16 the text is hidden at alpha 0 and the gate is shown, so the toggle ran
        // once.
        put(alice, 10);
        Host.Run(0.3f);
        Assert.False(hint.activeSelf);
        Assert.Equal(1, text.GetComponent<CanvasGroup>().alpha);
        put(alice, 16);
        Host.Run(0.3f);
        Assert.False(text.activeSelf);
        Assert.Equal(0, text.GetComponent<CanvasGroup>().alpha);
        Assert.True(gate.activeSelf);
    }
}
