/*
 * Flips a target horizontally by switching between two stored local scales whose x values are
 * negatives of each other. initialization fills them from the target's current scale or from
 * face_right_scale, and flip runs it lazily if Start has not yet. The parent's lossy scale sign is
 * folded in so the facing stays correct under a mirrored parent.
 */
using UnityEngine;

 
public class AutoFlipHelper : MonoBehaviour
{   
    public Transform target;

    public Vector3 face_right_scale;
    private Vector3 face_left_scale;
    public bool auto_assign_scale=true;
    public bool originally_face_right;
    public bool auto_assign_target=true;
    private bool initialized=false;
    // Start is called before the first frame update
    void Start()
    {
       
        initialization();
         
    }

    public void forced_initialization(){
        initialization();
    }


    
    /// <summary>
    /// Without a target and with auto_assign_target off, target stays null and the scale steps that
    /// read it throw.
    /// </summary>
    public void initialization(){ 
        Debug.Log("assigning scales" );
        
        //auto_assgin_target
        if(target==null && auto_assign_target){
            target=transform;
        }
        //auto_assgin scale
        if(auto_assign_scale){
            autoAssignScale();
        }
        else{
            Debug.Log("assigning scales" );
            // Manual mode mirrors only x, e.g. face_right_scale (2,2,1) gives face_left_scale
            // (-2,2,1).
            face_left_scale=new Vector3(-1*face_right_scale.x,face_right_scale.y,face_right_scale.z);
        }
        initialized=true;
    }

    private void autoAssignScale(){
        
        // When exactly one of originally_face_right and a positive parent holds, the current scale
        // is taken as left-facing: originally right under a positive parent gives false, so the
        // current scale becomes face_right_scale.
        if(originally_face_right ^ parentXIsPositive() ){
            face_left_scale=target.localScale;
            face_right_scale=new Vector3(-1*face_left_scale.x,face_left_scale.y,face_left_scale.z);
        }
        else
        {
            face_right_scale=target.localScale;
            face_left_scale=new Vector3(-1*face_right_scale.x,face_right_scale.y,face_right_scale.z);            
        }
    }

    public void flip(bool to_left){
        if(!initialized){
            initialization();
        }
        
        Debug.Log(  face_right_scale);
        Debug.Log(  face_left_scale);
        // The conditional binds looser than ^, so under a positive parent to_left false picks
        // face_right_scale and true picks face_left_scale; under a negative parent the choice
        // swaps, cancelling the parent's mirroring.
        target.localScale=(parentXIsPositive()) ^ to_left? face_right_scale:face_left_scale;
        Debug.LogFormat("flipped to {0}",target.localScale);
    }
    
    //check if the parent gameobject flipped.
    private bool parentXIsPositive(){
        // No parent is treated like a parent with positive x scale.
        if(target.parent==null){
            return true;
        }
        //if there is parent, check
        return target.parent.lossyScale.x >0;
    }
}
