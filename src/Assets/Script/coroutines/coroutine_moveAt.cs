/*
 * Movement step that sets target's Rigidbody2D velocity to dir normalized times speed for time
 * seconds, then calls callback. In continious mode the velocity is rewritten every frame to fight
 * other forces; otherwise it is set once and the step just waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
public class coroutine_moveAt : coroutine_component
{
    public GameObject target;   // 路徑緊密相關的物件
    public Vector3 dir;   // 速度方向
    public float speed;
    public float time;
    Rigidbody2D rig;
    Vector3 move_vector;

    public bool continious = false;

    void Start()
    {
        move_vector = dir.normalized * speed;
        rig = target.GetComponent<Rigidbody2D>();
    }
    public override IEnumerator action(Action callback)
    {
        // Covers action running before Start; move_vector is computed once, so later dir or speed
        // edits are not picked up.
        if(rig == null){
            move_vector = dir.normalized * speed;
            rig = target.GetComponent<Rigidbody2D>();
        }

        // pressure
        if(continious){            
            float timer = 0;
            while( timer <= time){
                rig.velocity = move_vector;
                yield return null;

                timer += Time.deltaTime;
            }
        }else{
            rig.velocity = move_vector;
            yield return new WaitForSeconds(time);
        }

        
        callback();
    }
    
}
