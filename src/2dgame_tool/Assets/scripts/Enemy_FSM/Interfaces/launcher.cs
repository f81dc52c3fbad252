/*
 * Launcher contract: shoot along a direction or between a start point and an end point.
 */
using UnityEngine;

public interface launcher
{
    void shootAt(Vector3 dir);
    void shoot(Vector3 start, Vector3 end);
}
