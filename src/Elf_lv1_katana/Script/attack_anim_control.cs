using UnityEngine;


/// <summary>
/// Holds no state, and its Start and Update do nothing.
/// </summary>
public class attack_anim_control : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
