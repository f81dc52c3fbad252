/*
 * Target contract exposing a centre position and whether the target is alive.
 */
using UnityEngine;

public interface default_executable_target
{
    Vector3 getCenterPos();
    bool checkAlive();
}
