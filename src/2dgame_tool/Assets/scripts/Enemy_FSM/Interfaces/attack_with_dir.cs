/*
 * Contract for attacks that supply their direction as a 2D vector.
 */
using UnityEngine;

public interface attack_with_dir
{
    Vector2 get_attack_dir();
}
