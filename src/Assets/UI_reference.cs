using UnityEngine;


//this script designed for referencing the UI, which holds the death screen

public class UI_reference : MonoBehaviour
{
    public static GameObject instance;
    public GameObject dead_scene;
    void Awake()
    {
        if (instance == null)
        {
            instance = gameObject;
        }
        else if (instance != gameObject)
        {
            Destroy(gameObject);
        }
    }

    public void open_dead_scene()
    {
        dead_scene.SetActive(true);
    }
}
