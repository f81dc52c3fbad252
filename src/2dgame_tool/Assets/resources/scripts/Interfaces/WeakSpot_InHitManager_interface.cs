/*
 * Hit-manager weak spot: checkHit classifies a collider's hit as none, hit or hit-and-broke.
 */
using UnityEngine;

namespace WeakSpot
{
    public enum hit_result { no_hit, hit, hit_and_broke }
}

public interface WeakSpot_InHitManager_interface
{
    WeakSpot.hit_result checkHit(Collider2D col);
    bool check_break();
    void enableWeakSpot();
    void disableWeakSpot();
}
