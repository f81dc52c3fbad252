/*
 * Rotates target about z from its current angle to target_angle at rotate_speed degrees per
 * second, then calls callback. The duration is the angle gap divided by the speed; for example, 30
 * to 120 at 45 gives 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class coroutine_RotateTo : coroutine_component
{

    public float target_angle;
    public float rotate_speed;
    public Transform target;

    float start_angle;
    public override IEnumerator action(System.Action callback){
        start_angle = target.rotation.eulerAngles.z;
        float rotation_time = Math.Abs(target_angle - start_angle)/rotate_speed;
        
        float timer = 0;
        
        while(timer < rotation_time){
            Debug.LogFormat("{0} moving at {1}",
                gameObject.name, Mathf.Lerp(start_angle, target_angle, timer / rotation_time));
            target.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(start_angle, target_angle, timer / rotation_time));
            timer += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact final angle, because the loop stops before the lerp fraction reaches
        // 1.
        target.rotation = Quaternion.Euler(0, 0, target_angle);
        callback();

    }

}
