/*
 * Common play and stop interface used by containers, groups and commands.
 */
using UnityEngine;

public abstract class sound: MonoBehaviour
{
    public abstract void Play_music();
    public abstract void Stop_music();
}
