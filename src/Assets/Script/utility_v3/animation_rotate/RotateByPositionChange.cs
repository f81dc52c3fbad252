/*
 * While auto_rotate is on, watches target's position each frame and passes the movement since the
 * last frame to its RotateBySpeed component.
 */
using UnityEngine;

public class RotateByPositionChange : MonoBehaviour
{
    public Vector3 last_recorded_pos = Vector3.zero;
    public bool auto_rotate;

    public Transform target;

    public RotateBySpeed target_rotate_script;

    void Start()
    {
        target_rotate_script = target.GetComponent<RotateBySpeed>();
        last_recorded_pos = target.position;
    }

    void Update()
    {
        if(auto_rotate){
            Vector3 dis = target.position - last_recorded_pos;
            // Skipping zero movement keeps the last facing when the target stands still.
            if(dis != Vector3.zero){
                target_rotate_script.rotateBySpeed(dis);
            }
            last_recorded_pos = target.position;
        }
    }


}
