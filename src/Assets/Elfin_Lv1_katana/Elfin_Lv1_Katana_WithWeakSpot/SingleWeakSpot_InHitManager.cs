/*
 * Judges whether an attack struck a weak spot by comparing the attack direction with a target
 * vector, counts qualifying hits in a time-windowed bullet_recorder2 and reports no hit, hit, or
 * hit and broken. The hit manager calls checkHit per hit and check_break when picking transitions;
 * Clear resets the count, and the enable and disable methods only toggle UI_container.
 */
using UnityEngine;

 

public class SingleWeakSpot_InHitManager : MonoBehaviour ,WeakSpot_InHitManager_interface
{   
    public HitManger_WithWeakSpot hitManager;

    /// <summary>
    /// E.g. 3 means the third qualifying hit within record_time returns hit_and_broke.
    /// </summary>
    public int hit_times_required;
    bullet_recorder2 bullet_counter;
    public float record_time;

    public scale_affected_vector angle_target;
    public float max_angle_from_center;

    private float current_check_time;
    private float last_check_time;

    public GameObject UI_container;
       
    // Start is called before the first frame update
    void Start()
    {
        // The counter is created here, so checkHit and check_break need Start to have run.
        bullet_counter=new bullet_recorder2(record_time);
    }

    public WeakSpot.hit_result checkHit(Collider2D col)
    {
        // Colliders without attack_with_dir always give no_hit.
        var  attack_component=col.gameObject.GetComponent<attack_with_dir>();
        if(attack_component!=null){
            if(check_dir(attack_component.get_attack_dir())){
                Debug.Log("ah you got weak spot");
                bullet_counter.addNewHit();
                if(check_break()){
                    return WeakSpot.hit_result.hit_and_broke;
                }
                else{
                    return WeakSpot.hit_result.hit;
                }
            }
        }
        return WeakSpot.hit_result.no_hit;

    }

    private bool check_dir(Vector2 dir){
        // A zero vector has no direction, so it can never match the target.
        if(dir.magnitude==0){
            return false;
        }

        var target=angle_target.get();
        var v2target=new Vector2(target.x,target.y);

        // Vector2.Angle is unsigned, so the cone is symmetric: with a limit of 45 and target
        // (1,0), dir (1,1) at 45 passes and (0,1) at 90 fails. The target's z is dropped.
        if(Vector2.Angle(dir,v2target)> max_angle_from_center){
            return false;
        }
        return true;

    }

    public bool check_break(){
        if(bullet_counter.Count()< hit_times_required){
            return false;
        }
        return true;

    }

    public void Clear(){
        bullet_counter.Clear();
    }


    public void enableWeakSpot(){
        UI_container.SetActive(true);
    }
    public void disableWeakSpot(){
        UI_container.SetActive(false);
    }




}
