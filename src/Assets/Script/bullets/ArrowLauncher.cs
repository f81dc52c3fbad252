/*
 * Fires arrows taken from pool_script from shoot_center at a fixed speed; with shoot_onEnable set,
 * each enable fires one arrow straight right or left.
 */
using UnityEngine;

public class ArrowLauncher: MonoBehaviour, launcher
{
    public Transform arrow_pool;
    public Transform shoot_center;

    public pool pool_script;

    public float speed;

    public bool shoot_onEnable;     // -> shoot at left or right.
    public bool shoot_at_right;
    
    void Awake(){
        if(shoot_center == null){
            // Without a set shoot point, arrows start at the launcher's own position.
            shoot_center = transform;
        }
    }

    public void shootAt(Vector3 shoot_dir){
        // The popped object must carry an Arrow component, or this call fails.
        pool_script.pop().GetComponent<Arrow>().shoot(shoot_center.position, shoot_dir, speed);
    }
    public void shoot(Vector3 start, Vector3 end){
    }

    public void OnEnable(){
        if(shoot_onEnable){
            shootAt(shoot_at_right ? Vector3.right : Vector3.left);
        }
    }
    
}
