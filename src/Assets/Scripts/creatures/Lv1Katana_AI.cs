/*
 * Enemy AI that adds no parameters or states of its own, so all its states come from its mount
 * points.
 */
using UnityEngine;

public class Lv1Katana_AI : EnemyAI
{
    public override void assign_states()
    {
    }

    public override void assgin_paramters()
    {
    }
}
