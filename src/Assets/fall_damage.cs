/*
 * Enemy attack source: get_bullet_info returns its damage and cooldown, labelled with this
 * object's name, and hit_player takes no action.
 */
using UnityEngine;

public class fall_damage : MonoBehaviour, enemy_attack
{
    public float damage;
    public float damage_cooldown;

    public one_time_damage_return get_bullet_info()
    {
        one_time_damage_return message;

        message.bullet_name = gameObject.name;
        message.damage = damage;
        message.cooldown = damage_cooldown;

        return message;
    }

    public void hit_player(GameObject player)
    {
    }
}
