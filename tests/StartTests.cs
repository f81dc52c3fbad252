/*
 * These tests drive the game the way a player would, through Host key presses, single steps and
 * timed runs on scenes put together by Scenes builders. They cover the main menu, new game and
 * continue, save points, doors, the map, death and pits. Each test starts from World.new_game or
 * World.reset. It then checks the active scene, alice's FSM state and parameters, the save file
 * and the static recorders. Those recorders and the .instance singletons are shared by every test,
 * which is why the assembly runs tests one at a time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = alice.StateType;

// the main menu, new game and continue, save points, doors, the map, death and pits
public class StartTests
{
    /// <summary>
    /// The panel is found by position, as the first child of the camera's second child, so
    /// reordering the camera's children breaks every fade assertion. It stays inactive after a new
    /// game and is active partway through a door transition.
    /// </summary>
    static GameObject fade_panel => camera_reference.instance.transform.GetChild(1).GetChild(0).gameObject;

    /// <summary>
    /// Builds a check point tagged "check_point" at (x, 1) with a 1 by 2 box and a save component.
    /// The component gets blank sprites for both of its states, so it has something to swap between
    /// when saving starts and stops.
    /// </summary>
    static save save_point(string name, float x)
    {
        var point = Scenes.child(null, name, typeof(SpriteRenderer)).at(x, 1);
        point.tag = "check_point";
        Scenes.box(point, 1, 2, true);
        var s = point.AddComponent<save>();
        s.saving = new Sprite();
        s.not_saving = new Sprite();
        return s;
    }

    /// <summary>
    /// The height of 0.75 matches the thorn placed at y 0.75 in the death test. The single
    /// Host.Step lets the game see the new position before the test presses a key.
    /// </summary>
    static void put(alice.FSM alice, float x)
    {
        alice.transform.position = new Vector3(x, 0.75f, 0);
        Host.Step();
    }

    [Fact]
    public void start_button_loads_the_first_level_at_its_entry()
    {
        // Per the asserts, a new game lands in Level1-0 at x 0 on the ground. It writes
        // World.save_file, marks Level1-0 on the map, starts forest_BGM and leaves the fade panel
        // off.
        var alice = World.new_game();

        Assert.Equal("Level1-0", SceneManager.GetActiveScene().name);
        Assert.Equal(0, alice.transform.position.x, 2);
        Assert.True(alice.ground());
        Assert.True(File.Exists(World.save_file));
        // The save is expected only at World.save_file, never as save1.txt under the data path.
        Assert.False(File.Exists(Path.Combine(Application.dataPath, "save1.txt")));
        Assert.Equal(1, map_manager.get_map_status("Level1-0"));
        Assert.True(common_sound_reference.instance.string2music.dict["forest_BGM"].GetComponent<AudioSource>().isPlaying);
        Assert.False(fade_panel.activeSelf);

        // Holding D for one second must carry alice past x 3 while she stays in idle_and_walk.
        Host.Hold(KeyCode.D);
        Host.Run(1);
        Assert.True(alice.transform.position.x > 3);
        Assert.Equal(State.idle_and_walk, alice.currentState_name);
    }

    [Fact]
    public void setting_loads_select_load_and_exit_quits()
    {
        World.reset();
        var menu = Scenes.main_menu(Scenes.save_package());
        Host.Step();
        // The settings button loads select_load, and afterwards no main_menu is left in the scene.
        menu.setting_button();
        Host.Step();
        Assert.Equal("select_load", SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<main_menu>());

        // A fresh menu is built because the old one is gone after the scene change.
        menu = Scenes.main_menu(Scenes.save_package());
        menu.exit_button();
        // The frame count is taken before the run. Comparing it afterwards checks that no frame
        // advanced once exit_button set Host.quit.
        int frame = Time.frameCount;
        Host.Run(1);
        Assert.True(Host.quit);
        Assert.Equal(frame, Time.frameCount);
    }

    [Fact]
    public void save_point_heals_hides_and_writes_the_save_until_c()
    {
        var alice = World.new_game();
        save point = null;
        Host.Build(() => point = save_point("save_point_1", 3));
        // Alice starts at 3.2, inside the point's box. Saving snaps her to the point's x of 3, as
        // the later assert on position checks.
        put(alice, 3.2f);
        alice.parameter.health = 40;
        alice.parameter.MP = 10;
        // The event is recorded before C is pressed, so it has to show up in the save text.
        event_recorder.addEvent("switch_attack", 1);

        // Pressing C at the point hides alice and turns off her sprite. It also raises health from
        // 40 and MP from 10 to 100 each.
        Host.Press(KeyCode.C);
        Assert.Equal(State.hiding, alice.currentState_name);
        Assert.False(alice.Sp.enabled);
        Assert.Equal(3, alice.transform.position.x, 2);
        Assert.Equal(100, alice.parameter.health);
        Assert.Equal(100, alice.parameter.MP);
        string save = File.ReadAllText(World.save_file);
        Assert.Contains("save_point_1", save);
        Assert.Contains("switch_attack", save);
        Assert.Contains("Level1-0", save);

        // Hiding lasts through a full second. Only the second C shows her again and clears
        // point.saved.
        Host.Run(1);
        Assert.Equal(State.hiding, alice.currentState_name);
        Host.Press(KeyCode.C);
        Assert.True(alice.Sp.enabled);
        Assert.False(point.saved);
        Assert.NotEqual(State.hiding, alice.currentState_name);
    }

    [Fact]
    public void continue_restores_the_records_and_goes_to_the_save_point()
    {
        World.reset();
        Host.Scene("Level1-0", () => { Scenes.level1(); save_point("save_point_1", 3); });
        var menu = Scenes.main_menu(Scenes.save_package());
        Host.Step();
        menu.start_button();
        Host.Run(1.5f);
        var alice = alice_reference.instance.GetComponent<alice.FSM>();
        // These values are changed just before the save so the continue run can tell they were
        // restored: max_health 120, fight_chen at 2 and one death in forest_cliff.
        alice.parameter.max_health = 120;
        event_recorder.addEvent("fight_chen", 2);
        deathRecorder.addDeath("forest_cliff");
        put(alice, 3);
        Host.Press(KeyCode.C);

        // a new run of the game: the load screen holds the package and the Continue button
        World.reset(keep_save: true);
        // Level1-0 is set up again for the second run, with the same save point at x 3.
        Host.Scene("Level1-0", () => { Scenes.level1(); save_point("save_point_1", 3); });
        var package = Scenes.save_package();
        game_start button = null;
        Host.Build(() =>
        {
            // The package is instantiated before the continue button, just as the load screen
            // holds both.
            Object.Instantiate(package);
            button = Scenes.child(null, "continue", typeof(game_start)).GetComponent<game_start>();
        });
        Host.Step();
        button.Game_start();
        Host.Run(1.5f);

        // Alice is looked up again, since the earlier reference belongs to the first run.
        alice = alice_reference.instance.GetComponent<alice.FSM>();
        Assert.Equal(2, event_recorder.getEventStatus("fight_chen"));
        Assert.Equal(1, deathRecorder.death_data["forest_cliff"]);
        Assert.Equal(1, map_manager.get_map_status("Level1-0"));
        Assert.Equal(120, alice.parameter.max_health);
        Assert.Equal("Level1-0", SceneManager.GetActiveScene().name);
        Assert.Equal(3, alice.transform.position.x, 2);
        Assert.Equal(State.hiding, alice.currentState_name);
    }

    [Fact]
    public void entry_runs_its_command_then_its_save_point_which_records_the_entry()
    {
        var alice = World.new_game();
        GameObject gate = null;
        Host.Scene("house", () =>
        {
            Scenes.level1();
            gate = Scenes.child(null, "house_gate");
            var command = Scenes.child(null, "open_gate", typeof(command_set_active)).GetComponent<command_set_active>();
            command.targe_object = gate;
            // The entry sits at x -4 and its save point at x -3. Loading the checkpoint at the
            // entry ends with alice hiding at -3, not at -4.
            var entry = Scenes.child(null, "house_entry", typeof(scene0_1_enternce)).at(-4, 1);
            entry.tag = "entrence";
            var point = Scenes.child(null, "house_save", typeof(SpriteRenderer)).at(-3, 1);
            var s = point.AddComponent<save_from_inactive>();
            s.enterence = entry;
            // The entry holds both the gate command and the save point. The asserts expect the
            // command to deactivate the gate and the save point to write house_entry to the file.
            entry.GetComponent<scene0_1_enternce>().house_gate_command = command.gameObject;
            entry.GetComponent<scene0_1_enternce>().check_point = s;
        });
        // The checkpoint names the entry, not the save point, so this covers the path from an
        // entry to its save point.
        world_reference.instance.transform.GetChild(0).GetComponent<last_check_point>().data = new check_point_data { scene_name = "house", check_point_name = "house_entry" };
        world_reference.instance.transform.GetChild(0).GetComponent<last_check_point>().Load_last_checkpoint();
        Host.Run(1.5f);

        Assert.False(gate.activeSelf);
        Assert.Equal(State.hiding, alice.currentState_name);
        Assert.Equal(-3, alice.transform.position.x, 2);
        Assert.Contains("house_entry", File.ReadAllText(World.save_file));
    }

    [Fact]
    public void door_loads_the_next_scene_at_its_entry_and_the_map_shows_it()
    {
        var alice = World.new_game();
        Host.Scene("Level1-1", () =>
        {
            Scenes.level1();
            // enter_by_CG1 is switched off, and the only "entrence" left is door_from_1_0 at x 10.
            GameObject.Find("enter_by_CG1").SetActive(false);
            Scenes.child(null, "door_from_1_0").at(10, 1).tag = "entrence";
        });
        Host.Build(() =>
        {
            var door = Scenes.child(null, "door", typeof(door_to_next_scene)).at(5, 1);
            Scenes.box(door, 1, 2, true);
            door.GetComponent<door_to_next_scene>().next_scene_name = "Level1-1";
            // transist_name has to match the name of the entrance object in Level1-1, because that
            // object decides where alice arrives.
            door.GetComponent<door_to_next_scene>().transist_name = "door_from_1_0";
        });
        put(alice, 5);

        Host.Press(KeyCode.C);
        // Within 0.3 s of pressing C the fade panel is up. After another 1.5 s the new scene is
        // active, alice and the camera are at x 10, and the panel is off again.
        Host.Run(0.3f);
        Assert.True(fade_panel.activeSelf);
        Host.Run(1.5f);
        Assert.Equal("Level1-1", SceneManager.GetActiveScene().name);
        Assert.Equal(10, alice.transform.position.x, 2);
        Assert.Equal(10, camera_reference.instance.transform.position.x, 1);
        Assert.False(fade_panel.activeSelf);
        Assert.Equal(1, map_manager.get_map_status("Level1-1"));

        var map = map_manager.instance;
        // After 0.5 s the map's CanvasGroup alpha reaches 1. The visited Level1-0 piece is shown,
        // and the player indicator sits on the Level1-1 piece.
        map.open_map();
        Host.Run(0.5f);
        Assert.Equal(1, map.UI_root.GetComponent<CanvasGroup>().alpha);
        Assert.True(map.map_root.Find("Level1-0").gameObject.activeSelf);
        Assert.Equal(map.map_root.Find("Level1-1").position, map.player_pos_indicator.transform.position);
        map.close_map();
        Host.Run(0.5f);
        Assert.False(map.UI_root.gameObject.activeSelf);
    }

    [Fact]
    public void death_opens_the_death_screen_and_counts_the_death_in_its_region()
    {
        var alice = World.new_game();
        Host.Build(() =>
        {
            var region = Scenes.child(null, "forest_region", typeof(deathMonitor)).at(0, 2);
            Scenes.box(region, 20, 10, true);
            // The thorn is on the enemy_bullet layer with damage 30. Against health 20 one hit is
            // fatal, since 20 - 30 is below zero.
            var bullet = Scenes.child(null, "thorn", typeof(fall_damage)).at(2, 0.75f);
            bullet.layer = LayerMask.NameToLayer("enemy_bullet");
            bullet.GetComponent<fall_damage>().damage = 30;
            Scenes.box(bullet, 0.5f, 0.5f, true);
        });
        alice.parameter.health = 20;
        put(alice, 2);
        Host.Run(0.2f);

        Assert.Equal(State.death, alice.currentState_name);
        Assert.True(UI_reference.instance.GetComponent<UI_reference>().dead_scene.activeSelf);
        // On death, alice's first child is expected to be switched off.
        Assert.False(alice.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, deathRecorder.death_data["forest_region"]);
        // The death is counted under forest_region, the region alice died in, and it also appears
        // in the serialized record.
        Assert.Contains("forest_region", deathRecorder.instance_script.getSerialized());
    }

    [Fact]
    public void pit_shows_the_black_screen_hurts_and_puts_alice_back_at_the_spawn_point()
    {
        var alice = World.new_game();
        Host.Build(() =>
        {
            // The pit at x 6 deals 10 damage, and the spawn point at x 2 is linked to it.
            var pit = Scenes.child(null, "pit", typeof(pit), typeof(fall_damage)).at(6, 0.5f);
            pit.GetComponent<fall_damage>().damage = 10;
            Scenes.box(pit, 1, 1, true);
            var spawn = Scenes.child(null, "spawn", typeof(sqawn_point)).at(2, 1);
            spawn.GetComponent<sqawn_point>().pit = pit;
            Scenes.box(spawn, 0.5f, 2, true);
        });

        Host.Hold(KeyCode.D);
        // D is held for at most 200 steps, stopping as soon as health drops from 100. The bound
        // keeps the test from hanging if alice never reaches the pit.
        for (int i = 0; i < 200 && alice.parameter.health == 100; i++) Host.Step();

        var black_screen = world_reference.instance.transform.GetChild(1).Find("black_screen").gameObject;
        Assert.True(black_screen.activeSelf);
        // 100 - 10 = 90. After the fall alice is back at the spawn's x of 2, in the hit state.
        Assert.Equal(90, alice.parameter.health);
        Assert.Equal(2, alice.transform.position.x, 1);
        Assert.Equal(State.hit, alice.currentState_name);
    }
}
