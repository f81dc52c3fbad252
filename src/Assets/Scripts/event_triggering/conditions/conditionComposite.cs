/*
 * Combines the Condition components on its direct children with AND or OR and stops at the first
 * child that decides the result.
 */
using UnityEngine;

public class ConditionComposite: MonoBehaviour, Condition{
    
    public enum condition_state{AND, OR};
    public condition_state condition_operator;

    public bool checkConditionStatus(){
        if (condition_operator == condition_state.AND){
            // With no children, AND yields true and OR yields false.
            foreach (Transform stimulus in transform){
                if (! stimulus.GetComponent<Condition>().checkConditionStatus()){
                    return false;
                }
            }
            return true;
        }else if (condition_operator == condition_state.OR){
            foreach (Transform stimulus in transform){
                if (stimulus.GetComponent<Condition>().checkConditionStatus()){
                    return true;
                }
            }
            return false;
        }
        return false;
    }
}
