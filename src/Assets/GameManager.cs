/*
 * Keeps one scene-wide GameManager that writes and reads a single save file under
 * Application.persistentDataPath. Save collects JSON strings from the player FSM parameters, the
 * checkpoint on the world's first child, and the event, death and map recorders, wraps them in
 * Save_data and writes the result. Load reads the file back and hands each string to the same
 * components. The instance getter and Awake both run Initialize, which sets the path and calls
 * Load, so the save is applied the first time the manager is reached.
 */
using UnityEngine;
using System.IO;
using System;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Serializable so JsonUtility can write it; each field already holds JSON text from another
    /// component, so the file is JSON whose values are JSON strings.
    /// </summary>
    [Serializable]
    private class Save_data
    {
        public string player_data;
        public string checkpoint_data;
        public string event_records;
        public string death_records;
        public string map_records;
    }

    private Save_data save_data;
    private string save_dict_json;
    private string save_path;

    private static GameManager _instance;
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();

                // Initialize runs here when the getter reaches the manager before Awake; Awake
                // then sees _instance set and does not load a second time.
                _instance.Initialize();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<GameManager>();          // this instance is not set yet, but a GM instance already exist in a scene
            _instance.Initialize();
        }
        else if (_instance != this)
        {
            Destroy(gameObject);   // this script should NOT be attached other game object since it will self-destroy. Destroying the original GM instance may result in undefined behavior
        }
    }

    private void Initialize()
    {
        save_path = string.Format("{0}/{1}.txt", Application.persistentDataPath, "save1");
        save_data = new Save_data();
        Load();
    }

    public void Save()
    {
        // WriteAllText also creates a missing file, so the visible effect of this step is the log
        // of the new path.
        if (!File.Exists(save_path))
        {
            using (File.Create(save_path))
            {
                Debug.Log("created new save file.");
                Debug.Log(save_path);
            }
        }
        Debug.Log(save_data);
        // The checkpoint is read from the first child of the world object, the same place Load
        // writes it back to.
        save_data.player_data = JsonUtility.ToJson(alice_reference.instance.GetComponent<alice.FSM>().parameter);   //alice script data
        save_data.checkpoint_data = JsonUtility.ToJson(world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().data);  //checkpoint
        save_data.event_records = event_recorder.instance_script.getSerialized();
        save_data.death_records = deathRecorder.instance_script.getSerialized();
        save_data.map_records = map_manager.instance.getSerialized();

        save_dict_json = JsonUtility.ToJson(save_data);
        File.WriteAllText(save_path, save_dict_json);
        
    }

    public void Load()
    {
        if (!File.Exists(save_path))
        {
            using (File.Create(save_path))
            {
                Debug.Log("created new save file.");
                Debug.Log(save_path);
            }
            return;
        }

        save_dict_json = File.ReadAllText(save_path);
        Debug.Log(save_dict_json);

        // An empty file, such as one just created by Save or Load, ends loading and keeps the
        // defaults.
        if (save_dict_json == "") { return; }
        save_data = JsonUtility.FromJson<Save_data>(save_dict_json);

        // Each recorder receives its own JSON string; map_manager.loadSerialized ignores null or
        // empty input.
        event_recorder.instance_script.loadSerialized(save_data.event_records);

        deathRecorder.instance_script.loadSerialized(save_data.death_records);

        map_manager.instance.loadSerialized(save_data.map_records);

        FindObjectOfType<alice.FSM>().Load(JsonUtility.FromJson<alice.Parameter>(save_data.player_data));

        //load checkpoint
        var temp_data = JsonUtility.FromJson<check_point_data>(save_data.checkpoint_data);
        // Only a parsed checkpoint replaces the one in the world; otherwise the scene's current
        // checkpoint stays.
        if (temp_data != null)
        {
            world_reference.instance.transform.GetChild(0).gameObject.GetComponent<last_check_point>().data = temp_data;
        }
    }
}
