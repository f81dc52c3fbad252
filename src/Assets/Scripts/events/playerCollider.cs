/*
 * Forwards each trigger-stay contact on this object to the alice_AI state machine.
 */
using UnityEngine;

public class playerCollider : MonoBehaviour
{
    public alice.FSM alice_AI;

    void OnTriggerStay2D(Collider2D col)
    {
        alice_AI.CalledOnTriggerStay2D(col);
    }
}
