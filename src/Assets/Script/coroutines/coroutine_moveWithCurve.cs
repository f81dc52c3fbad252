using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
// Curve是cubic beizer，建議使用 Curve_Initializer 去做初始化
public class coroutine_moveWithCurve : coroutine_component
{
    public Route curve_helper;

    public GameObject target;   // 路徑緊密相關的物件
    /// <summary>
    /// Ignored when move_with_player is set, because that branch is checked first.
    /// </summary>
    public Transform Move_parent; // 當不為空時優先使用，但固定疏於
    public float move_t = 1;
    /// <summary>
    /// Parallel to move_speed. Each entry is the share of move_t covered at the matching speed.
    /// </summary>
    public List<float> move_speed_time = new List<float>(); // %
    public List<float> move_speed = new List<float>(); // only activate when not using Move_parent
    [SerializeField] private float current_move_speed = 1; // only activate when not using Move_parent

    public bool move_with_player = false;


    void Start()
    {

        if(move_with_player){        // 用世界的位置
            Move_parent = world_reference.get_player().transform;
        }
    }

    public void set_move_speed(float new_move_speed){
        current_move_speed = new_move_speed;
    }

    /// <summary>
    /// Both lists must be long enough for idx. Otherwise this only logs and changes nothing.
    /// </summary>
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
        // Point 0 is the origin, so the curve is an offset from the target's position at the
        // start.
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
    /// Three modes in priority order: follow the player, then the plain start position, then
    /// Move_parent. Each adds the curve offset to a start captured here.
    /// </summary>
    public override IEnumerator action(Action callback)
    {
        // 想像sin(x)
        // Curve is push. Curve [0~move_t]
        // using world position (with player)
        if(move_with_player){
            // 起點
            Vector3 relative_start_pos = target.transform.position - world_reference.get_player_pos();
            float timer = 0;
            StartCoroutine(speed_change());             // ignore the return

            // move target with route curve t: [0~move_t]
            while( timer <= move_t){
                // Player position is read again every step, so the curve rides along with the
                // player.
                target.transform.position = world_reference.get_player_pos() + relative_start_pos + curve_helper.get_route(timer/move_t);
                // Advances by fixed time scaled by speed. For example, speed 2, move_t 1 and a
                // 0.02 step finish in 25 steps.
                timer += Time.fixedDeltaTime * current_move_speed;
                yield return new WaitForFixedUpdate();
            }

            // Final placement exactly at the end of the curve.
            target.transform.position = world_reference.get_player_pos() + relative_start_pos + curve_helper.get_route(1);
            // close this coroutine in order
            StopAllCoroutines();
            callback();

        }
        // not using any Transform for reference
        else if( Move_parent == null){
            // 起點
            Vector3 relative_start_pos = target.transform.position;
            float timer = 0;
            StartCoroutine(speed_change());             // ignore the return

            // move target with route curve t: [0~move_t]
            while( timer <= move_t){
                target.transform.position = relative_start_pos + curve_helper.get_route(timer/move_t);
                timer += Time.fixedDeltaTime * current_move_speed;
                yield return new WaitForFixedUpdate();
            }

            target.transform.position = relative_start_pos + curve_helper.get_route(1);
            // close this coroutine in order
            StopAllCoroutines();
            callback();

        }
        // using other object's transform for reference
        else{
            // 起點
            Vector3 relative_start_pos = target.transform.position - Move_parent.position;
            float timer = 0;
            StartCoroutine(speed_change());             // ignore the return

            // move target with route curve t: [0~move_t]
            while( timer <= move_t){
                target.transform.position = Move_parent.position + relative_start_pos + curve_helper.get_route(timer/move_t);
                timer += Time.fixedDeltaTime * current_move_speed;
                yield return new WaitForFixedUpdate();
            }

            target.transform.position = Move_parent.position + relative_start_pos + curve_helper.get_route(1);
            // close this coroutine in order
            StopAllCoroutines();
            callback();

        }

    }

    /// <summary>
    /// Speed schedule. Lists of different lengths, or empty lists, leave the speed unchanged. The
    /// last speed carries over into the next run.
    /// </summary>
    public IEnumerator speed_change(){
        if(move_speed_time.Count != move_speed.Count){
            yield break;
        }

        int length = move_speed_time.Count;
        for(int idx = 0; idx < length; idx++){
            set_move_speed(move_speed[idx]);
            // With move_t 2, an entry of 0.5 at speed 4 waits 0.25 s, during which timer advances
            // 1, which is half of move_t.
            yield return new WaitForSeconds(move_speed_time[idx]/current_move_speed * move_t);
        }
    }
}
