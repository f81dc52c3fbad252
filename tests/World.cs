using System.IO;
using UnityEngine;

// a new run of the game for each test: the stand-in's loop, the game's static records and a save folder of its own
public static class World
{
    public static void reset(bool keep_save = false)
    {
        // The game keeps its records in statics, which is why the assembly runs tests one at a
        // time. Each record is replaced here.
        Host.Reset();
        event_recorder.event_data = new SerializableDictionary<string, int>();
        deathRecorder.death_data = new SerializableDictionary<string, int>();
        map_manager.map_recorder = new SerializableDictionary<string, int>();
        world_reference.interact_lock = 0;
        // One folder per process, so separate test runs do not share a save file.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "alice_tests_" + System.Environment.ProcessId);
        Directory.CreateDirectory(Application.persistentDataPath);
        // File.Delete does nothing for a missing file. keep_save leaves the last save for
        // Continue.
        if (!keep_save) File.Delete(save_file);
        Scenes.layers();
        Host.Scene(Scenes.first_level, Scenes.level1);
    }

    public static string save_file => Path.Combine(Application.persistentDataPath, "save1.txt");

    // the main menu's Start: the save package comes in and the first level is loaded at its entry
    public static alice.FSM new_game()
    {
        reset();
        var menu = Scenes.main_menu(Scenes.save_package());
        Host.Step();
        menu.start_button();
        Host.Run(1.5f);
        return alice_reference.instance.GetComponent<alice.FSM>();
    }
}
