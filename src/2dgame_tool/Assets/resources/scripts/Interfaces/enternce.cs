/*
 * Contract for an entrance that loads the given player object.
 */
using UnityEngine;

public interface enternce
{
    void load(GameObject player);
}
