/*
 * Starts a fixed attack by executing three minion coroutine roots plus a rotation root. It hides
 * the minion objects on enable, and it cancels a running attack on retrieve in the same way as
 * follow_attack_way1.
 */
using UnityEngine;

public class follow_attack_way2 : MonoBehaviour
{
    public coroutine_root minion1_script;
    public coroutine_root minion2_script;
    public coroutine_root minion3_script;
    public coroutine_root rotate_script;

    public GameObject minion1;
    public GameObject minion2;
    public GameObject minion3;

    public coroutine_root retrieve_caller;

    public void attack(){

        minion1_script.execute();
        minion2_script.execute();
        minion3_script.execute();

        rotate_script.execute();
    }

    public void OnEnable(){
        reset();
    }

    void reset(){
        minion1.SetActive(false);
        minion2.SetActive(false);
        minion3.SetActive(false);
    }

    public void stopAttack_OnRetrieve(){

        if(this.isAttacking()){

            minion1_script.stop();
            minion2_script.stop();
            minion3_script.stop();

            retrieve_caller.execute();

        }
    }
    
    public bool isAttacking(){

        // Only the three minion roots are checked, and rotate_script is not included.
        if(minion1_script.getOccupied() 
        || minion2_script.getOccupied() 
        || minion3_script.getOccupied()){
            return true;
        }

        return false;
    }
}
