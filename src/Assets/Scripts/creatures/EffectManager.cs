/*
 * Abstract base for an enemy's visual side: subclasses define facing and flipping, while playAnim
 * and playAnimFrom pass names to the Animator and skip null or empty names, so a state can leave
 * its animation blank. On Start it indexes the mounted_helper transforms by GameObject name in
 * mounted_helper_dict.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EffectManager : MonoBehaviour
{
    public Animator animator;
    public EnemyAI enemyAI;

    public List<Transform> mounted_helper;
    public Dictionary<string, GameObject> mounted_helper_dict;
    public List<Transform> scale_unaffected = new List<Transform>();


    public abstract bool is_face_right();


    public abstract void FlipDir(bool left);

    public abstract void FlipTo(Vector3 target);

    public abstract void flip_pub(bool left);

    public virtual void playAnim(string animation_name)
    {
        if (!string.IsNullOrEmpty(animation_name))
        {
            animator.Play(animation_name);
        }
    }

    public virtual void playAnimFrom(string animation_name,int layer,float por)
    {
        if (!string.IsNullOrEmpty(animation_name))
        {
            animator.Play(animation_name,layer,por);
        }
    }


    private void Start()
    {
        mounted_helper_dict = new Dictionary<string, GameObject>();
        foreach (Transform child in mounted_helper)
        {
            // Dictionary.Add throws on a repeated key, so each mounted helper needs a unique
            // GameObject name.
            mounted_helper_dict.Add(child.gameObject.name, child.gameObject);
        }
    }

}
