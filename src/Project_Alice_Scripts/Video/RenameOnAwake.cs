/*
 * Appends an underscore and world_reference.getRandomInt() to the object's name on Awake.
 */
using UnityEngine;

public class RenameOnAwake : MonoBehaviour
{
    private void Awake()
    {
        gameObject.name = string.Format("{0}_{1}", gameObject.name, world_reference.getRandomInt());            
    }
}
