/*
 * Runs one of two command objects when a condition changes. execute re-reads the Condition on
 * condition and fires activating_commands on a false-to-true change, or deactivating_commands on a
 * true-to-false change. activated_status remembers the last reported state, so repeated calls with
 * an unchanged result do nothing.
 */
using UnityEngine;

public class ConditionCaller_CommandImp : MonoBehaviour, ConditionCaller, command{
    public Transform condition;
    public bool activated_status = false;
    public Transform activating_commands;
    public Transform deactivating_commands;

    public virtual void activationCall(){
        activated_status = true;
        activating_commands.GetComponent<command>().execute();
    }
    public virtual void deactivationCall(){
        activated_status = false;
        deactivating_commands.GetComponent<command>().execute();
    }

    public void execute(){
        checkAction();
    }

    public void checkAction(){
        if (getActivationState()){
            if (!activated_status){
                activationCall();
            }
        }
        else{
            if (activated_status){
                deactivationCall();
            }
        }
    }

    public bool getActivationState(){
        return (condition.GetComponent<Condition>().checkConditionStatus());
    }
}
