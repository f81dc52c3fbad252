using UnityEngine;

public class save_and_load : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // DontDestroyOnLoad keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Save()
    {
        
    }

    void Load()
    {

    }

    private void Update() 
    {

    }
}
