/*
 * Pool contract: pop_minion hands out a minion object and push_minion returns one.
 */
using UnityEngine;

public interface MinionPool_interface
{
    GameObject pop_minion();
    void push_minion(GameObject minion);
}
