/*
 * Enemy attack that reports its damage, its damage cooldown and this object's name as the bullet
 * name through get_bullet_info.
 */
using UnityEngine;

public class simpleEnemyAttack : MonoBehaviour, enemy_attack{
	public float damage;
    public float damage_cooldown;
    public one_time_damage_return get_bullet_info(){
        one_time_damage_return return_struct;
        return_struct.bullet_name = gameObject.name;
        return_struct.damage = damage;
        return_struct.cooldown = damage_cooldown;
        return return_struct; 
    }
    
    public void hit_player(GameObject player){

    }
}
