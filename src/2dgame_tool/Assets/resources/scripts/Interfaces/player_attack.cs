/// <summary>
/// Bundles damage, cooldown and bullet name for one hit, and is returned by both the player_attack
/// and enemy_attack contracts.
/// </summary>
public struct one_time_damage_return
{
    public float damage;
    public float cooldown;
    public string bullet_name;
}

public enum input_left_right {left, right, no};
public enum input_up_down { up, down, no };
public interface player_attack
{
    one_time_damage_return get_bullet_info();
    bool shoot_from_left();
}
