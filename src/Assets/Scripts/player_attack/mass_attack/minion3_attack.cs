/*
 * Minion3 attack component that adds nothing to player_attack_base.
 */
using UnityEngine;

public class minion3_attack : player_attack_base
{
}
