using UnityEngine;

// this script carry out the pooling work for bullet1
// in the awake process, it will deactivate all bullets it owns

public class bullet1_pool : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {
        
    }

    void Awake(){
        // Hides every bullet during Awake, before any Start can draw one. The root itself is
        // matched by name and skipped.
        foreach(Transform child in GetComponentsInChildren<Transform>()){
            if(child.gameObject.name == "bullet1_pool")
                continue;
            
            child.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
