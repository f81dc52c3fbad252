/*
 * Enemy attack contract: bullet info plus a hook for hitting the player.
 */
using UnityEngine;

public interface enemy_attack
{
    one_time_damage_return get_bullet_info();
    void hit_player(GameObject player);
}
