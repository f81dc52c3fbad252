/*
 * Keeps a list of transforms tagged enemy or enemy_bullet that are inside this trigger.
 * returnFirstPosision gives the earliest one still present, and the list is emptied on each
 * enable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class follow_attack_detector : MonoBehaviour
{
    [SerializeField] private List<Transform> enemy_found = new List<Transform>();

    public bool isEmpty(){
        return !enemy_found.Any();
    }

    public Vector3 returnFirstPosision(){
        if (isEmpty()){
            // Vector3.zero is returned for an empty list. isEmpty tells this apart from a real
            // target at the origin.
            return Vector3.zero;
        }else{
            return enemy_found[0].position;
        }
    }

    void OnTriggerEnter2D(Collider2D col){
        if(col.CompareTag("enemy")){
            enemy_found.Add(col.gameObject.transform);
        }else if(col.CompareTag("enemy_bullet")){
            enemy_found.Add(col.gameObject.transform);
        }
    }

    void OnTriggerExit2D(Collider2D col){
        if(col.CompareTag("enemy")){
            enemy_found.Remove(col.gameObject.transform);
        }else if(col.CompareTag("enemy_bullet")){
            enemy_found.Remove(col.gameObject.transform);
        }
    }


    void OnEnable(){

        enemy_found.Clear();
    }
}
