/*
 * Contract for callers that launch a follow attack in a direction.
 */
using UnityEngine;

public interface follow_attack_caller
{
    void attack_at_dir();
}
