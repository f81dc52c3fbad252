/*
 * On disable, asks monitor to recheck its enemy list if the watched enemy is gone or its health is
 * at most zero.
 */
using UnityEngine;

// obsolete
public class enemyDeathObserver : MonoBehaviour
{
    public coroutines_enemy_monitor monitor;
    public EnemyAI enemy;
    void OnDisable()
    {
        if(enemy == null || enemy.shared_parameter.health <= 0){
            monitor.checkMinionState();
        }
    }
}
