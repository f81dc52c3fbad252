/*
 * Base for enemy movement: subclasses implement MoveAt(Vector3, speed), and the helpers route
 * through it. They aim from getCenterPos toward a target, widen a Vector2 with z = 0, or stop by
 * passing speed 0.
 */
using UnityEngine;


public abstract class PhysicsManager : MonoBehaviour
{
    public EnemyAI enemyAI;
    public abstract void MoveAt(Vector3 dir, float speed);
    public void MoveAtTarget(Vector3 target, float speed)
    {

        Vector3 self_pos = getCenterPos();

        MoveAt(target - self_pos, speed);
    }

    public void MoveAt (Vector2 dir,float speed)
    {
        Vector3 actual_dir = new Vector3(dir.x, dir.y, 0);


        MoveAt(actual_dir, speed);
    }

    public void stopMove()
    {
  
        MoveAt(Vector3.right,0 );

    }

    public virtual Vector3 getCenterPos()
    {
        return this.transform.position;
    }

}
