using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
// Curve is a cubic beizer
public class coroutine_moveWithCurve_absolute : coroutine_component
{
    public Route curve_helper;

    public GameObject target;   // 路徑緊密相關的物件
    public float move_t = 1;
    public List<float> move_speed_time = new List<float>(); // %
    public List<float> move_speed = new List<float>(); // only activate when not using Move_parent
    [SerializeField] private float current_move_speed = 1; // only activate when not using Move_parent


    public void set_move_speed(float new_move_speed){
        current_move_speed = new_move_speed;
    }

    public void set_speed_and_time(int idx, float speed, float time){
        if(idx < move_speed.Count && idx < move_speed_time.Count){
            move_speed_time[idx] = time;
            move_speed[idx] = speed;
        }else{
            Debug.Log("coroutine_moveWithCurve: idx out of bound");
        }
    }

    // set point not first but relative
    public void set_point_relative(Vector3 pos2, Vector3 pos3, Vector3 pos4){
        curve_helper.set_point(0, Vector3.zero);
        curve_helper.set_point(1, pos2);
        curve_helper.set_point(2, pos3);
        curve_helper.set_point(3, pos4);
    }
    // point 1 for pos2
    public void set_point_relative(int idx, Vector3 pos){
        curve_helper.set_point(idx, pos);

    }

    /// <summary>
    /// Positions come from get_absolute_route, not offsets from the target's start.
    /// </summary>
    public override IEnumerator action(Action callback)
    {
        // 想像sin(x)
        // using other object's transform for reference, t: [0~move_t]

        float timer = 0;
        StartCoroutine(speed_change());             // ignore the return

        // move target with route curve t: [0~move_t]
        while( timer <= move_t){
            target.transform.position = curve_helper.get_absolute_route(timer/move_t);
            // Advances by fixed time scaled by speed. For example, speed 2 and a 0.02 step add
            // 0.04 each step.
            timer += Time.fixedDeltaTime * current_move_speed;
            yield return new WaitForFixedUpdate();
        }

        target.transform.position = curve_helper.get_absolute_route(1);
        // close this coroutine in order
        StopAllCoroutines();
        callback();
        
    }

    /// <summary>
    /// Different list lengths skip the schedule. The last speed carries over into the next run.
    /// </summary>
    public IEnumerator speed_change(){
        if(move_speed_time.Count != move_speed.Count){
            yield break;
        }

        int length = move_speed_time.Count;
        for(int idx = 0; idx < length; idx++){
            set_move_speed(move_speed[idx]);
            // Each entry is the share of move_t covered at that speed, for example 0.5 at speed 2
            // with move_t 1 gives 0.25 s.
            yield return new WaitForSeconds(move_speed_time[idx]/current_move_speed * move_t);
        }
    }
}
