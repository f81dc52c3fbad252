/*
 * Damage source that reports its object name, damage and cooldown through get_bullet_info;
 * touching the player leaves the bullet itself unchanged.
 */
using UnityEngine;

// this script have the one time_damage property
public class basic_bullet1 : MonoBehaviour, enemy_attack
{
    public float damage;
    public float damage_cooldown;
    public one_time_damage_return get_bullet_info(){
        one_time_damage_return return_;
        return_.bullet_name = gameObject.name;
        return_.damage = damage;
        return_.cooldown = damage_cooldown;
        return return_;
    }

    public void hit_player(GameObject player){
    }
}
