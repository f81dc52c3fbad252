/*
 * Hit manager variant whose after-hit effect is an empty override.
 */
using UnityEngine;

public class DamgeTester_hitManager : simpleHitManager
{
    public override void effectAfterHit()
    {
        
    }
}
