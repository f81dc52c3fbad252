using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
// lerp seems more precise and linear, and lower cost than curve
public class coroutine_MoveByLerp : coroutine_component
{
    public Transform target;        // 路徑緊密相關的物件
    // c# lerp 嚴格區分 Vector3, Vector2
    public Transform start_ref;
    public Transform end_ref;
    Vector3 start_pos;
    Vector3 end_pos;

    public bool use_move_parent;
    public Transform move_parent;
    Vector3 move_parent_init_pos;

    float timer = 0;
    public float move_time;
    public override IEnumerator action(Action callback)
    {
        getParams();
        timer = 0;

        // 想像sin(x)
        // using other object's transform for reference, t: [0~move_t]
        while( timer <= move_time){
            // Moves the target from start_ref to end_ref over move_time, using positions sampled
            // when the step starts.
            target.position = getTargetPosAt(timer/move_time);
            timer += Time.deltaTime;
            yield return null;
        }

        // After the loop, timer is past move_time, and Vector3.Lerp clamps at 1, so the target
        // lands on end_pos.
        target.position = getTargetPosAt(1);
        if(isBlocking())
            callback();
    }

    Vector3 getTargetPosAt(float por){
        Vector3 lerp_ = Vector3.Lerp(start_pos, end_pos, timer/move_time);
        // 相信自己所設計 當move parent 有移動的時候， 確實有自動去跟隨
        // some example: player might be knockback
        if(use_move_parent){
            // Adds how far move_parent has moved since the start. For example, a parent shift of
            // (0,-1) moves every point by (0,-1).
            lerp_ += move_parent.position - move_parent_init_pos;
        }
        return lerp_;
    }

    void getParams(){
        // Sampled once per run. Moving start_ref or end_ref later has no effect.
        start_pos = start_ref.position;
        end_pos = end_ref.position;

        if(use_move_parent){
            move_parent_init_pos = move_parent.position;
        }
    }
    
}
