/*
 * Drives a three-minion attack toward a point. attackAt picks the side from the point's x relative
 * to this object, flips each minion, builds one four-point route per minion and hands it to
 * minion_move_by_curve before starting it. Every route starts and ends at Vector3.zero, so each
 * minion goes out and comes back relative to its start. getAttackPos keeps the strike point within
 * unit_circle_radius of a center on the chosen side. stopAttack_OnRetrieve and isAttacking read
 * the minions' occupied flags to cut an attack short and run retrieve_caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class follow_attack_way1 : MonoBehaviour
{
    public Vector3 attack_at_right_center = Vector3.right * 2;
    public float unit_circle_radius = 1;

    public minion_move_by_curve minion1_script;
    public minion_move_by_curve minion2_script;
    public minion_move_by_curve minion3_script;

    private List<Vector3> route1 = new List<Vector3>();
    private List<Vector3> route2 = new List<Vector3>();
    private List<Vector3> route3 = new List<Vector3>();

    private Vector3 attack_at_left_center;
    public coroutine_root retrieve_caller;

    void Start(){
        // The left center mirrors the right one across x. It is set in Start, so it follows
        // attack_at_right_center's value at that time.
        attack_at_left_center = new Vector3(-1*attack_at_right_center.x, attack_at_right_center.y, attack_at_right_center.z);
    }

    void OnEnable(){
        minion1_script.reset();
        minion2_script.reset();
        minion3_script.reset();
    }

    public void attackAt(Vector3 attack_pos){

        // Equal x counts as left.
        bool attack_at_right = attack_pos.x > this.transform.position.x;
        managerFlip(attack_at_right);


        // Routes are relative to this object. The minion keeps a reference to the list, so the
        // next attackAt clears and refills that same list.
        setRoute1(attack_pos - transform.position, attack_at_right);
        minion1_script.setWaypoints(route1);
        minion1_script.attack();

        setRoute2(attack_pos - transform.position, attack_at_right);
        minion2_script.setWaypoints(route2);
        minion2_script.attack();

        setRoute3(attack_pos - transform.position, attack_at_right);
        minion3_script.setWaypoints(route3);
        minion3_script.attack();

    }

    private void managerFlip(bool to_right){
        minion1_script.flipAttacker(to_right);
        minion2_script.flipAttacker(to_right);
        minion3_script.flipAttacker(to_right);
    }

    Vector3 getAttackPos(Vector3 relative_pos, bool attack_at_right){

        if(attack_at_right){
            Vector3 attack_pos = attack_at_right_center;

            // Points farther than unit_circle_radius from the center are pulled onto the circle.
            // With center (2,0,0), radius 1 and target (5,0,0), the distance is 3, giving (3,0,0).
            // Closer targets are used as they are.
            if(world_reference.dis_of_two(relative_pos, attack_at_right_center) > unit_circle_radius){
                Vector3 normalized_helper = relative_pos - attack_at_right_center;
                attack_pos = attack_at_right_center + normalized_helper.normalized * unit_circle_radius;
            }else{
                attack_pos = relative_pos;
            }


            return attack_pos;
        }
        else{
            Vector3 attack_pos = attack_at_left_center;

            if(world_reference.dis_of_two(relative_pos, attack_at_left_center) > unit_circle_radius){
                Vector3 normalized_helper = relative_pos - attack_at_left_center;
                attack_pos = attack_at_left_center + normalized_helper.normalized * unit_circle_radius;
            }else{
                attack_pos = relative_pos;
            }

            return attack_pos;
        }

        
    }

    void setRoute1(Vector3 relative_pos, bool attack_at_right){

        Vector3 attack_pos = getAttackPos(relative_pos, attack_at_right);

        if(attack_at_right){
            route1.Clear();
            route1.Add(Vector3.zero);
            // The two middle points sit up-left and then down-right of the strike point. The
            // left-side route mirrors these x offsets.
            route1.Add(attack_pos + new Vector3(-.5f, .5f, 0)); 
            route1.Add(attack_pos + new Vector3(.5f, -.5f, 0));
            route1.Add(Vector3.zero);
        }else{
            // attack_at_left

            route1.Clear();
            route1.Add(Vector3.zero);
            route1.Add(attack_pos + new Vector3(.5f, .5f, 0)); 
            route1.Add(attack_pos + new Vector3(-.5f, -.5f, 0));
            route1.Add(Vector3.zero);
        }
    }

    void setRoute2(Vector3 relative_pos, bool attack_at_right){

        Vector3 attack_pos = getAttackPos(relative_pos, attack_at_right);

        if(attack_at_right){

            route2.Clear();
            route2.Add(Vector3.zero);
            // Minion 2's middle points sit below the strike point, starting farther behind it. The
            // left branch mirrors the x offsets.
            route2.Add(attack_pos + new Vector3(-1.5f,-1f, 0));
            route2.Add(attack_pos + new Vector3(.5f,-.75f, 0));
            route2.Add(Vector3.zero);
        
        }else{

            // attack_at_left

            route2.Clear();
            route2.Add(Vector3.zero);
            route2.Add(attack_pos + new Vector3(1.5f,-1f, 0));
            route2.Add(attack_pos + new Vector3(-.5f,-.75f, 0));
            route2.Add(Vector3.zero);
        }
    }

    void setRoute3(Vector3 relative_pos, bool attack_at_right){

        Vector3 attack_pos = getAttackPos(relative_pos, attack_at_right);

        if(attack_at_right){
            route3.Clear();
            route3.Add(Vector3.zero);
            // Minion 3's middle points sit about two units behind the strike point, first above it
            // and then below it.
            route3.Add(attack_pos + new Vector3(-2f, 1f, 0));
            route3.Add(attack_pos + new Vector3(-1.75f, -.50f, 0));
            route3.Add(Vector3.zero);

        }else{
            // attack_at_left

            route3.Clear();
            route3.Add(Vector3.zero);
            route3.Add(attack_pos + new Vector3(2f, 1f, 0));
            route3.Add(attack_pos + new Vector3(1.75f, -.50f, 0));
            route3.Add(Vector3.zero);
        }

        

    }


    public void stopAttack_OnRetrieve(){

        // Nothing happens when no minion is busy, so retrieve_caller only runs to end an attack in
        // progress.
        if(this.isAttacking()){

            minion1_script.stop();
            minion2_script.stop();
            minion3_script.stop();

            retrieve_caller.execute();

        }
    }

    public bool isAttacking(){

        // Returns true if any one of the three minions reports occupied.
        if(minion1_script.getOccupied() 
        || minion2_script.getOccupied() 
        || minion3_script.getOccupied()){
            return true;
        }

        return false;
    }


        
    
    
}
