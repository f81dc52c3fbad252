using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// the program's start, in the Unity player's place: the main menu, one of its buttons, then the keys held for their seconds
// usage: start|setting|exit [KEY SECONDS]...   e.g. start D 1.5 W 0.2
public static class Program
{
    public static int Main(string[] args)
    {
        // A button plus key-seconds pairs always makes an odd count; "start D 1.5 W 0.2" is five.
        if (args.Length == 0 || args.Length % 2 == 0)
        {
            Console.WriteLine("usage: start|setting|exit [KEY SECONDS]...");
            return 2;
        }
        Host.Reset();
        // Saves go to alice_data in the temp folder.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "alice_data");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.layers();
        Host.Scene(Scenes.first_level, Scenes.level1);
        var menu = Scenes.main_menu(Scenes.save_package());
        Host.Step();

        switch (args[0])
        {
            case "start": menu.start_button(); break;
            case "setting": menu.setting_button(); break;
            case "exit": menu.exit_button(); break;
            default: Console.WriteLine($"no button '{args[0]}'"); return 2;
        }
        // the scene change: fade, load, fade back
        Host.Run(1.5f);
        // Stops early once the program has quit, as after the exit button.
        for (int i = 1; i < args.Length && !Host.quit; i += 2)
        {
            // Key names ignore case; an unknown name throws.
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), args[i], true);
            Host.Hold(key);
            // Invariant culture, so "1.5" parses whatever the machine's locale.
            Host.Run(float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture));
            Host.Release(key);
            Host.Step();
        }

        Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
        if (Host.quit) Console.WriteLine("the program has quit");
        var alice = alice_reference.instance;
        if (alice != null)
        {
            var fsm = alice.GetComponent<alice.FSM>();
            Console.WriteLine($"alice: at {alice.transform.position}, state {fsm.currentState_name}");
        }
        return 0;
    }
}
