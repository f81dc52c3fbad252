using UnityEngine;

/// <summary>
/// Three timed phases, charging, then showing, then attacking, before switching to next_state_name.
/// </summary>
public class DownwardArrowAttackState : MonoBehaviour, MountableEnemyStates
{
    // you need one state manager per each entity
    [SerializeField] private EnemyAI state_manager;

    // priority - mountable component
    public int priority;
    
    // state timer - self managment
    public float charging_time;
    public float showing_time;
    public float attacking_time;

    // animation interrupt and interruptible - self management
    public bool strong_transit = false;

    // animations - auto detect name
    public string animation_name;

    // visual indicator
    public ChargingIndicator chargingIndicator;
    public StraightLineAttack_Indicator straightLineAttack_Indicator;

    // attacking indicator
    public ArrowLauncher2 arrowLauncher;

    public string next_state_name = "attack_root";

    // state related
    private states currentState;
    public Vector2 attack_dir;

    private float timer;

    /*
        Start of MountableEnemyStates
    */
    public string getName(){
        return gameObject.name;
    }
    public void initialize(EnemyAI enemyAI){
        state_manager = enemyAI;
    }
    public int GetPriority(){
        return priority;
    }
    
    /// <summary>
    /// Entering always restarts at charging with both indicators open and aimed at attack_dir.
    /// </summary>
    public void OnEnter()
    {
        currentState = states.charging;
        timer = 0;
        chargingIndicator.open();
        straightLineAttack_Indicator.open();
        straightLineAttack_Indicator.castRayAtDir(attack_dir);

        // animation
        state_manager.effectManager.playAnim(animation_name);
        
        chargingIndicator.setColor(1);
        // Color 1 is used while charging, and color 2 from the end of charging on.
        straightLineAttack_Indicator.setColor(1);       // nothing is visible hopefully
    }

    // called at every animator.set(update) for each rendered frame by animator
    public void OnUpdate()
    {
        switch(currentState){
            case states.charging:
                // Fill grows from 0 to 1 over charging_time. For example, a timer of 0.5 with
                // charging_time 2 gives 0.25.
                if(timer < charging_time){
                    timer += Time.deltaTime;
                    display_charging_and_red_wire(timer/charging_time);
                }else{
                    chargingIndicator.setColor(2);
                    straightLineAttack_Indicator.setColor(2);
                    // Last frame's fraction is below 1, so the fill is forced to full.
                    display_charging_and_red_wire(1);        // make sure it is 1
                    internalStateTransit(states.showing);
                }
                break;
            case states.showing:
                if(timer < showing_time){
                    timer += Time.deltaTime;
                }else{
                    // Indicators close as showing ends, before the attacking phase.
                    chargingIndicator.close();
                    straightLineAttack_Indicator.close();

                    internalStateTransit(states.attacking);
                }
                break;
            case states.attacking:
                // Attacking only waits out attacking_time before the transition.
                if(timer < attacking_time){
                    timer += Time.deltaTime;
                    
                }else{
                    // strong_transit: call BaseState.exitState();
                    if(strong_transit){
                        state_manager.TransitionState_strong(next_state_name);
                    }
                    // weak_transit: call interruptable state.
                    else{
                        state_manager.TransitionState(next_state_name);
                    }
                    
                }
                break;
            
        }
    }
    // phsical update of OnUpdate()
    public void OnFixedUpdate()
    {
        
    }
    // call BaseState.exitState();
    public void OnExit()
    {
        // Also closes the indicators when the state is left during charging or showing.
        chargingIndicator.close();
        straightLineAttack_Indicator.close();
    }
    /*
        End of MountableEnemyState - STARTING of internal states
    */
    private enum states {charging, showing, attacking};

    // all internal states control
    private void internalStateTransit(states new_state){    // setter
        currentState = new_state;
        // Each phase's time counts from that phase's own start.
        timer = 0;          // 這一個XDD
        // Runs the new phase in the same frame. A zero showing_time passes straight on to
        // attacking.
        OnUpdate();         // force immidiate effect
    }
    
    public void display_charging_and_red_wire(float por){       // getter
        // Recast every charging frame along attack_dir.
        straightLineAttack_Indicator.castRayAtDir(attack_dir);
        chargingIndicator.chargedTo(por);
    }

}
