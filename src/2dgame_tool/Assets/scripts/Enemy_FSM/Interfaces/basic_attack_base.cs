using System.Collections.Generic;
using UnityEngine;

/* 
 * need to get all animations time
 */
public interface basic_attack_base : launcher
{
    /// <summary>
    /// Launcher that also exposes its animation name and timings.
    /// </summary>
    List<float> return_times();
    string get_animation_name();
}
