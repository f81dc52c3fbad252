using UnityEngine;


//this script designed for referencing the camera

public class camera_reference : MonoBehaviour
{
    public static GameObject instance;
    /// <summary>
    /// The first camera_reference to wake becomes the static instance. Later ones destroy their own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = gameObject;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
