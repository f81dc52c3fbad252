/*
 * Decides whether to launch a follow attack. It needs a target in the detector, no attack already
 * running and at least one pos minion still in the pool whose cooldown has run out. When all hold,
 * it aims at the detector's first position.
 */
using UnityEngine;

public class minion_follow_attack_manager : MonoBehaviour
{
    public static minion_follow_attack_manager instance;

    public follow_attack_detector detector;
    public follow_attack_way1 follow_attack;
    public pos_minion_pool pos_pool;     // minions left in the pool follow alice

    void Awake(){
        if(instance == null){
            instance = this;
        }else if(instance != this){
            Destroy(gameObject);
        }
    }

    // called on every ground attack of alice
    public void call_for_attack(){

        // Returns before any cooldown is touched.
        if(detector.isEmpty() || follow_attack.isAttacking()){
            return;
        }

        bool any_ready = false;
        foreach(Transform child in pos_pool.transform){

            // put out by the player, not following alice
            if(child.gameObject.activeSelf)
                continue;

            follow_attack_minion minion = child.GetComponent<static_minion_pos_minion>().follow_attack_minion_script;
            if(minion.get_next_attack_time() <= Time.time){
                // Every ready minion gets its cooldown restarted, though they all share one
                // attackAt call.
                minion.attacked();
                any_ready = true;
            }
        }

        if(any_ready){
            follow_attack.attackAt(detector.returnFirstPosision());
        }
    }
}
