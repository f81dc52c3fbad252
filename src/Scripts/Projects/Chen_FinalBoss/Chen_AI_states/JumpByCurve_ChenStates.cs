/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using Chen;

public class JumpByCurve_ChenStates : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        
    }
}
