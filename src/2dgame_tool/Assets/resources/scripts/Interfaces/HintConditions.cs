/*
 * Contract pairing a hint's trigger check with showing that hint.
 */
using UnityEngine;

public interface HintConditions
{
    bool checkCondition();
    void activateHint();
}
