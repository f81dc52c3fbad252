/*
 * Contract for objects that report whether a condition currently holds.
 */
using UnityEngine;

public interface Condition
{
    bool checkConditionStatus();
}
