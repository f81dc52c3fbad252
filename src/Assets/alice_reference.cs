/*
 * Keeps a static handle to the first alice object that wakes, and destroys any later copy.
 */
using UnityEngine;


//this script designed for referencing alice

public class alice_reference : MonoBehaviour
{
    public static GameObject instance;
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
}
