using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// this is an examination to check if all minions in the level are eliminated.
public class coroutines_enemy_monitor : coroutine_component
{
    System.Action callback;
    bool executed;
    public List<EnemyAI> enemyAI_ls = new List<EnemyAI>();

    void Start(){
        // default
        blocking = enemyAI_ls.Count > 0;
    }

    // make callback off. Do not block. you need call monitor to extract.
    public override IEnumerator action(System.Action new_callback){
        callback = new_callback;
        executed = false;
        // Checks once after 1 s. Later checks rely on outside calls such as enemyDeathObserver.
        yield return new WaitForSeconds(1);
        if(blocking){
            checkMinionState();
        }
    }

    public void checkMinionState(){
        bool all_clear = true;
        foreach(EnemyAI enemy in enemyAI_ls){
            // Destroyed entries count as cleared.
            if(enemy != null && enemy.shared_parameter.health > 0){
                all_clear = false;
                break;
            }
        }
        // executed keeps the callback to once per run.
        if(all_clear && !executed){
            executed = true;
            callback();
        }
    }
}
