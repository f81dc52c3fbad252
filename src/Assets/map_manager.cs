/*
 * Tracks which scenes the map shows through a static dictionary that maps scene name to a state;
 * GameManager saves and loads it as JSON. reload_map turns each child of map_root on when its
 * state is at least 1. The string overload also moves player_pos_indicator onto the child named
 * after the given scene. open_map activates the UI, refreshes it for the active scene and opens
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class map_manager : MonoBehaviour {



    /// <summary>
    /// Static, so the records are not tied to a single map_manager object.
    /// </summary>
    static public SerializableDictionary<string, int> map_recorder = new SerializableDictionary<string, int>();

    public Transform map_root;
    public GameObject player_pos_indicator;
    public UI_with_fade_ver2 UI_root;

    public static map_manager _instance;
    public static map_manager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<map_manager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<map_manager>();          // this instance is not set yet, but a GM instance already exist in a scene
        }
        else if (_instance != this)
        {
            Destroy(gameObject);   // this script should NOT be attached other game object since it will self-destroy. Destroying the original GM instance may result in undefined behavior
        }

    }

    public void open_map()
    {
        UI_root.gameObject.SetActive(true);
        reload_map(SceneManager.GetActiveScene().name);
        UI_root.open_UI();
    }

    public void close_map()
    {
        UI_root.close_UI();
    }

    public string getSerialized()
    {
        return JsonUtility.ToJson(map_recorder);
    }

    public void loadSerialized(string data)
    {
        // Null or empty text leaves the current records in place.
        if (data == null || data.Length == 0) return;
        map_recorder = JsonUtility.FromJson<SerializableDictionary<string, int>>(data);
    }

    public void reload_map()
    {
        
        foreach (Transform map in map_root)
        {
            // Unrecorded names give -1, and state 0 also keeps a map hidden.
            if (get_map_status(map.gameObject.name) >= 1) {
                map.gameObject.SetActive(true);
            }
            else
            {
                map.gameObject.SetActive(false);
            }
        }
    }

    public void reload_map(string scene_name)
    {
        GameObject floor = null;

        foreach (Transform map in map_root)
        {
            if (get_map_status(map.gameObject.name) >= 1)
            {
                map.gameObject.SetActive(true);
            }
            else
            {
                map.gameObject.SetActive(false);
            }

            // A child is matched only if it is named after the scene; without a match the
            // indicator stays where it is.
            if (scene_name == map.gameObject.name)
            {
                Debug.Log(map.gameObject.name);
                floor = map.gameObject;
            }
        }

        if (floor != null)
        {
            player_pos_indicator.transform.position = floor.transform.position;
        }
    }

    public void update_enter_map(string new_scene_name, int new_state)
    {
        if (!map_recorder.ContainsKey(new_scene_name))
        {
            map_recorder.Add(new_scene_name, new_state);
            return;
        }

        // States can only rise: with 2 recorded, 1 is rejected and 3 replaces it.
        if (new_state < map_recorder[new_scene_name])
        {
            Debug.Log("this event can't go back");
            return;
        }

        map_recorder[new_scene_name] = new_state;
    }

    public static int get_map_status(string scene_name)
    {
        if (!map_recorder.ContainsKey(scene_name))
        {
            return -1;
        }
        return map_recorder[scene_name];
    }
}
