/*
 * Step that turns target around the z axis from start_angle to end_angle over time seconds, then
 * snaps to the end angle and calls callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
public class coroutine_rotate: coroutine_component
{
    public float start_angle;
    public float end_angle;
    public float time;
    public Transform target;


    public override IEnumerator action(Action callback)
    {

        float timer = 0;
        while( timer <= time){
            // Example: 0 to 90 degrees over 2 seconds gives 45 degrees at timer 1.
            target.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(start_angle, end_angle, timer/time));
            timer += Time.deltaTime;

            yield return null;
        }
        target.rotation = Quaternion.Euler(0, 0, end_angle);

        callback();
    }
}
