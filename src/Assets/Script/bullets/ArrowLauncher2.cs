/*
 * Launcher variant whose enable shot follows the inspector-set awake_shoot_dir instead of right or
 * left.
 */
using UnityEngine;

public class ArrowLauncher2 : ArrowLauncher
{
    public Vector2 awake_shoot_dir;
    public void OnEnable(){
        if(shoot_onEnable){
            shootAt(awake_shoot_dir);
        }
    }
}
