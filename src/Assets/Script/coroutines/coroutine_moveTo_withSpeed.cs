/*
 * Movement step that sends a target toward destination and calls callback when done. With
 * move_player, the current player is moved through its FSM's MoveTowards. Otherwise the target's
 * Rigidbody2D gets a fixed velocity toward destination. The duration comes from distance divided
 * by speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// c++ struct 的道理!
public class coroutine_moveTo_withSpeed : coroutine_component
{
    public GameObject target;   // 路徑緊密相關的物件
    public Transform destination;   // 路徑另一個端點
    public float speed;
    [SerializeField] private float time;
    Rigidbody2D rig;
    Vector3 move_vector;

    public bool continious = false;

    public bool move_player = false;

    void Start()
    {
        // The player is looked up at action time, so only a non-player target is cached here.
        if(!move_player){        // 用世界的位置
            rig = target.GetComponent<Rigidbody2D>();
        }
    }

    public override IEnumerator action(Action callback)
    {
        if(move_player){
            target = world_reference.get_player();
            rig = target.GetComponent<Rigidbody2D>();

            // time <default: -> 使用NPC速度至路徑端點
            float dis_ = world_reference.dis_of_two(target.transform.position, destination.position);
            // Example: distance 5 and speed 2 give a 2.5 second wait.
            time = dis_ / speed;

            // pressure
            if(continious){
                float timer = 0;
                // This loop ends on reaching within 0.5 units, not on time, so an unreachable
                // destination keeps it running.
                while(world_reference.dis_of_two(target.transform.position, destination.position) > 0.5f){
                    target.GetComponent<alice.FSM>().MoveTowards(destination.position, speed);

                    yield return null;
                    timer += Time.deltaTime;
                }
            }else{
                // use speed
                target.GetComponent<alice.FSM>().MoveTowards(destination.position, speed);
                yield return new WaitForSeconds(time);
            }

        }else{
            // let NPC move towards player or some target, counting with "speed"
            float dis_ = world_reference.dis_of_two(target.transform.position, destination.position);
            // Direction is taken once at the start, so a moving destination is not followed.
            move_vector = (destination.position - target.transform.position).normalized * speed;              
            // time <default: -> 使用NPC速度至路徑端點
            time = dis_ / speed;
            if(rig == null){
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

        }

        callback();
    }
    
}
