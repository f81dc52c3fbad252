/*
 * Base for player attacks: reports its name, damage and cooldown. It says it shoots from the left
 * when its x scale is positive; a zero or negative scale counts as right.
 */
using UnityEngine;

public class player_attack_base : MonoBehaviour,player_attack
{
    public float MP_recharge;
    public float damage;
    public float damage_cooldown;
    public virtual one_time_damage_return get_bullet_info()
    {
        one_time_damage_return info;
        info.bullet_name = gameObject.name;
        info.damage = damage;
        info.cooldown = damage_cooldown;
        return info;
    }
    public virtual bool shoot_from_left()
    {
        if (transform.localScale.x > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
