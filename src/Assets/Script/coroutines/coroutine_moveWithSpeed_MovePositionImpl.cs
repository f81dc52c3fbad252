using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
// 解決了rb.velocity 連續影格算速度常常出問題， 並著重於計算速度＆time。
// 解決了coroutine_moveTo_withSpeed_Lerp 需要在最後 關掉近乎0px的移動的問題。
public class coroutine_moveWithSpeed_MovePositionImpl : coroutine_component
{
    public Transform moving_target;   // 路徑緊密相關的物件
    public Transform destination;   // 路徑另一個端點
    public float speed;             // Speed = Distance / Time

    float move_time;

    bool moving;

    // impl for fixedupdate
    Vector3 target_pos;

    // parameter for Lerp
    Vector3 start_pos;
    Vector3 end_pos;

    // for rb.movePosition
    Rigidbody2D rb;

    float computeTime(){
        float dis_ = world_reference.dis_of_two(moving_target.position, destination.position);
        return dis_ / speed;
    }

    /// <summary>
    /// The coroutine only computes target_pos. FixedUpdate applies it with MovePosition, so
    /// moving_target needs a Rigidbody2D.
    /// </summary>
    public override IEnumerator action(Action callback)
    {
        move_time = computeTime();
        start_pos = moving_target.position;
        end_pos = destination.position;

        // let NPC move towards player or some target. 
        float timer = 0;

         // impl for fixedupdate
        moving = true;
        rb = moving_target.GetComponent<Rigidbody2D>();

        // LerpPositionTowardsTarget
        while( timer < move_time){
            // impl for fixedupdate
            target_pos = Vector3.Lerp(start_pos, end_pos, timer / move_time);

            timer += Time.deltaTime;
            yield return null;
        }

        // impl for fixedupdate. use move_time to calculate ending, not distance
        moving = false;
        moving_target.position = end_pos;

        callback();
    }
    
    // sync with rg.movePosition Impl.
    void FixedUpdate(){
         // impl for fixedupdate
        if(moving){
            rb.MovePosition(target_pos);
        } 
    }
    
    /// <summary>
    /// Clears moving so FixedUpdate stops too. The callback is not called.
    /// </summary>
    public override void stop(){
        moving = false;
        StopAllCoroutines();
    }
}
