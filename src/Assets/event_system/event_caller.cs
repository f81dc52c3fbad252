/*
 * Runs each child's event_action, or else its command, when the recorded event states meet
 * configured conditions. Conditions are "name,state" strings checked against
 * event_recorder.event_data: satisfied hide conditions suppress the actions, and satisfied pre
 * conditions allow them. It runs in Awake when call_actions_on_wake is set, and again on every
 * execute call.
 */
using System.Collections.Generic;
using UnityEngine;
 
   
public class event_caller : MonoBehaviour , command
{   
    public bool call_actions_on_wake=true;
    public event_conditions conditions=new event_conditions();
    /// <summary>
    /// Each entry has the form "name,state", e.g. "door,2".
    /// </summary>
    [System.Serializable]
    public class event_conditions{
        public List< string > pre_condition=new List<string>();
        public List< string > hide_condition=new List<string>();
    }

    // Start is called before the first frame update
    void Awake()
    {
        Debug.Log(GameManager.instance);
        if(call_actions_on_wake){
            call_actions();
        }
    }

    public void execute()
    {
        call_actions();
    }
    public void call_actions(){
        if(check_if_action_required()){
            // Each child needs an event_action or a command, since the command branch calls
            // execute on whatever GetComponent returns.
            foreach ( Transform child in transform)
            {
                var action= child.GetComponent<event_action>();
                if(action!=null){
                    action.act();
                }
                else{
                    child.GetComponent<command>().execute();
                }
            }
        }
    }

    public bool check_if_action_required()
    {
        // The Count check matters because an empty list counts as all satisfied and would
        // otherwise hide every action.
        if (conditions.hide_condition.Count >0 && check_if_all_condition_satisfied( conditions.hide_condition))
        {
            return false;
        }
        // An empty pre_condition list passes, so with no preconditions the actions run unless
        // hidden.
        if(check_if_all_condition_satisfied( conditions.pre_condition))
        {
            return true;
        }
        return false;
    }
    public  bool check_if_all_condition_satisfied(List<string> conditions){
        foreach (var item in conditions)
        {
            // "door,2" passes when door is recorded at 2 or higher and fails when missing or
            // lower; an entry without a comma, or with a non-numeric state, throws.
            var  event_name=item.Split(new char[]{','})[0];
            var  event_state=int.Parse(item.Split(new char[]{','})[1]);
        
            if(!event_recorder.event_data.ContainsKey(event_name)){
                return (false);
            }
            else if(event_recorder.event_data[event_name]<event_state){
                return (false);
            }
            
        }
        return true;
    }
    


 
}
