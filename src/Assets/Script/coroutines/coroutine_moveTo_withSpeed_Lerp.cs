using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
public class coroutine_moveTo_withSpeed_Lerp : coroutine_component
{
    public Transform moving_target;   // 路徑緊密相關的物件
    public Transform destination;   // 路徑另一個端點
    public float speed;             // Speed = Distance / Time
    public float max_end_distance = .3f;        // lerp doesn't work in the end, each time you need to off its final position
    float move_time;
    Vector3 start_pos;
    Vector3 end_pos;

    float computeTime(){
        float dis_ = world_reference.dis_of_two(moving_target.position, destination.position);
        // Duration from distance and speed. For example, 4 units at 2 per second gives 2 seconds.
        return dis_ / speed;
    }

    public override IEnumerator action(Action callback)
    {
        move_time = computeTime();
        start_pos = moving_target.position;
        end_pos = destination.position;

        // let NPC move towards player or some target. 
        float timer = 0;
        // Inside the loop the fraction stays below 1, so the last frame stops short of end_pos.
        while( timer < move_time){
            moving_target.position = Vector3.Lerp(start_pos, end_pos, timer / move_time);

            timer += Time.deltaTime;
            yield return null;
        }

        // Snaps to the end only when already close. A larger gap is left as it is.
        if( world_reference.dis_of_two(moving_target.position, end_pos) < max_end_distance){
            moving_target.position = end_pos;
        }
        callback();
    }
    
}
