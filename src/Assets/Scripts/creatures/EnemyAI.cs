/*
 * State machine base for an enemy: MountableEnemyStates components found under the
 * states_mounting_points transforms are registered by name and driven from Update and FixedUpdate
 * through currentState. Hit managers, states, commands and animator calls switch states by name,
 * either softly through TransitionState, which respects priorities, or strongly through
 * TransitionState_strong. EnemyAI_sharedParameterBase carries the health and flags that these
 * components share.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyAI_sharedParameterBase
{
    public float health;
    public float max_health;
    public int invincible_count = 0;

    public bool fin = false;
}

public class EnemyAI_sharedObjectParameterBase
{
}


public abstract class EnemyAI : MonoBehaviour
{
    
    public Transform root;
    public string current_state_name;
    public MountableEnemyStates currentState;
    protected Dictionary<string, MountableEnemyStates> states = new Dictionary<string, MountableEnemyStates>();
    public EnemyAI_sharedParameterBase shared_parameter;
    public EnemyAI_sharedObjectParameterBase shared_object_parameter;
    public PhysicsManager physicsManager;
    public HitManager hitManager;
    public EffectManager effectManager;
    public string default_starting_state;
    

    public List<KeyValuePair<string, string>> avoided_transition = new List<KeyValuePair<string, string>>();


    public List<Transform> states_mounting_points;
    public abstract void assign_states();
    public abstract void assgin_paramters();

    private void Start()
    {
        // Order matters: subclass parameters, then subclass states, then the mount-point scan, and
        // only then the default state lookup; that state's OnEnter is not called here.
        assgin_paramters();
        assign_states();
        initializeStates();
        currentState = states[default_starting_state];
        current_state_name = default_starting_state;
    }

    public virtual void initializeStates()
    {
        foreach (Transform mount_point in states_mounting_points)
        {
            foreach (Transform child in mount_point)
            {
                MountableEnemyStates state = child.GetComponent<MountableEnemyStates>();
                if (state!= null)
                {
                    
                    state.initialize(this);
                    // A later state with the same name replaces an earlier one, and any name that
                    // was never registered makes states[name] throw on lookup.
                    states[state.getName()] = state;
                }
            }
        }

    }


    void Update()
    {
        currentState.OnUpdate();
    }

    private void FixedUpdate()
    {
        currentState.OnFixedUpdate();

    }



    public virtual void TransitionState(string type)
    {

        Debug.Log(type);
            // A soft transition is refused only when the current priority is strictly higher;
            // equal priority passes. Idle at 10 may go to a move state at 20, but the move state
            // cannot go back to idle softly.
            if (currentState.GetPriority() > states[type].GetPriority())
            {
                return;
            }
            if (currentState != null)
            {
                currentState.OnExit();
            }

            currentState = states[type];
            current_state_name = type;
            currentState.OnEnter();
        
        
        

    }
    
    public virtual void TransitionState_strong(string type)
    {
        Debug.Log(type);

            // Priority is ignored here, and a transition to the current state still runs its
            // OnExit and then its OnEnter.
            if (currentState != null)
            {
                currentState.OnExit();
            }

            currentState = states[type];
            current_state_name = type;
            currentState.OnEnter();
        
        
    }

    public virtual void TransitionState_byEventCall(string event_name, string transiting_state, bool strong)
    {
        if (strong)
        {
            TransitionState_strong(transiting_state);
        }
        else
        {
            TransitionState(transiting_state);
        }


    }

    public virtual bool check_for_transistion()
    {
        return false;
    }



    public virtual void startBoss()
    {
        
    }
    public virtual void endBoss()
    {
        shared_parameter.fin = true;
        Destroy(root.gameObject);
    }

}
