/// <summary>
/// Attack component for minion2 that adds nothing to player_attack_base.
/// </summary>
public class minion2_attack : player_attack_base
{
    
}
