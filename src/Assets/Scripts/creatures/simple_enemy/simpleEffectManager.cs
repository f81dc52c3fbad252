/*
 * Facing is stored in the sign of flip_target's x scale, and faceRight_whenPos says which sign
 * counts as facing right. Start caches a positive-x scale and its mirror for FlipDir to choose
 * between.
 */
using UnityEngine;

public class simpleEffectManager : EffectManager
{
    public bool faceRight_whenPos;

    public Vector3 original_scale;
    public Vector3 fliped_scale;

    public Transform flip_target;

    private void Start()
    {
        original_scale = flip_target.localScale;
        original_scale.x = Mathf.Abs(original_scale.x);

        fliped_scale = original_scale;
        fliped_scale.x *= -1;

    }

    public override bool is_face_right()
    {
        // With faceRight_whenPos true, scale.x 1 gives true ^ true = false, so this returns true,
        // while scale.x -1 returns false.
        if((faceRight_whenPos ^ (flip_target.localScale.x > 0)))
        {
            return false;
        }

        return true;

    }


    public override void FlipDir(bool left)
    {
        // With faceRight_whenPos true, left true selects original_scale and left false selects
        // fliped_scale.
        flip_target.localScale = ((faceRight_whenPos ^ left) ? original_scale : fliped_scale);
        flip_pub(left);

    }

    public override void FlipTo(Vector3 target)
    {
        if(enemyAI.physicsManager.getCenterPos().x > target.x)
        {
            FlipDir(true);

        }
        else
        {
            FlipDir(false);
        }
    }

    public override void flip_pub(bool left)
    {
    }
}
