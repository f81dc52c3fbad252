/*
 * Forwards player-bullet contacts to the enemy: each physics step, a trigger overlap whose layer
 * bit is in playerBulletLayer passes that bullet's damage info to OnTriggerStay2DCalled.
 */
using UnityEngine;


public class Chen_HitBox : MonoBehaviour
{
    public enemy_AI state_manager;
    void OnTriggerStay2D(Collider2D col)
    {
        if ((state_manager.superclass_base_static_parameter.playerBulletLayer.value & (1 << col.gameObject.layer)) > 0)
        {
            one_time_damage_return damage_info = col.gameObject.GetComponent<player_attack>().get_bullet_info();
            state_manager.OnTriggerStay2DCalled(damage_info, col);
        }
    }

}
