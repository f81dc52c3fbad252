/*
 * Turns an object left or right by swapping its local scale between two cached copies that differ
 * only in the sign of x. The copy is chosen so the facing stays correct in the world even when the
 * parents are mirrored.
 */
using UnityEngine;

public class flip_helper :MonoBehaviour
{
    //当正对的时候，如果origin scale不是 (one, one)的时候
    //这个设定有几种情况需要允许的：
    //（1）由于某种特殊情况，物体正对的时候会看向left（有可能）
    //（2）物体的scale是负数一开始的时候。
    //因此，将face left when by default当作一个变量来控制物体面向方向是否正。

    public bool face_left_when_pos = true;
    private Vector3 original_scale = new Vector3(1f, 1f, 1f);
    private Vector3 fliped_scale = new Vector3(-1f, 1f, 1f);
    void Start()
    {
        // Start keeps the initial y and z and stores one copy with positive x and one with
        // negative x, so an object authored with negative x still flips correctly.
        original_scale = transform.localScale;
        fliped_scale = original_scale;
        original_scale.x = Mathf.Abs(original_scale.x);
        fliped_scale.x = Mathf.Abs(original_scale.x) * -1f;
    }

    public void flip(bool to_left)
    //按照当时物体的scale和里面的情况来判断是否翻转
    {
        //这是transform的同符号判断方式，在这里，如果同符号，为true，异符号为false
        if (!((transform.lossyScale.x > 0) ^ (transform.localScale.x > 0)))
        {
            if (to_left)
            {
                transform.localScale = face_left_when_pos ? original_scale : fliped_scale;
            }
            else
            {
                transform.localScale = face_left_when_pos ? fliped_scale : original_scale;
            }
        }
        else
        {
            if (to_left)
            {
                transform.localScale = face_left_when_pos ? fliped_scale : original_scale;
            }
            else
            {
                transform.localScale = face_left_when_pos ? original_scale : fliped_scale;
            }
        }
    }
}
