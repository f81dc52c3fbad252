/*
 * Moves by setting velocity to the unit direction, with z dropped, times speed: (3, 4, 5) at speed
 * 2 gives (1.2, 1.6).
 */
using UnityEngine;

public class simplePhysicsManager : PhysicsManager
{
    public Rigidbody2D rig;

    private void Start()
    {
        if(rig == null)
        {
            rig = GetComponent<Rigidbody2D>();
        }
    }
    public override void MoveAt(Vector3 dir, float speed)
    {
        dir.z = 0;
        rig.velocity = (dir.normalized * speed);

    }
}
