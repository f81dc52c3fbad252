/*
 * Exposes the interaction's activated flag as a Condition and asks caller to re-evaluate whenever
 * InteractiveMech reports activation or deactivation.
 */
using UnityEngine;

public class Condition_InteractiveMech : InteractiveMech, Condition
{
    public ConditionCaller_CommandImp caller;


    public bool checkConditionStatus(){
        return activated;
    }

    protected override void activationCall(Collider2D collision)
    {
        activated = true;
        // activated is set first so that the caller's check sees the new state.
        caller.execute();
    }

    protected override void deactivationCall(Collider2D collision)
    {
        activated = false;
        caller.execute();
    }
}
