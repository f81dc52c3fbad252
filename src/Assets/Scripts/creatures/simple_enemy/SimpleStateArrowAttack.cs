/*
 * Timed ranged-attack state with three internal phases. Charging fills the charging indicator and
 * re-aims the straight-line indicator along the current facing. Showing holds both indicators
 * fully charged. Attacking waits attacking_time before asking the enemy AI for next_state_name.
 * The launcher's side is fixed from the facing at OnEnter, and OnExit closes both indicators, so
 * an interrupting transition does not leave them open.
 */
using UnityEngine;

public class SimpleStateArrowAttack : MonoBehaviour,MountableEnemyStates
{
    [SerializeField]
    private EnemyAI state_manager;
    public int priority;
    public float charging_time;
    public float showing_time;
    public float attacking_time;
    public bool strong_transit;
    public string animation_name;

    public string next_state_name = "attack_root";
    public ChargingIndicator chargingIndicator;
    public StraightLineAttack_Indicator straightLineAttack_Indicator;
    public ArrowLauncher arrowLauncher;



    private enum states
    {
        charging,showing,attacking
    }
    private states currentState;
    private float timer;
    /// <summary>
    /// The GameObject name is the key that EnemyAI registers this state under.
    /// </summary>
    public string getName()
    {
        return name;
    }
    public void initialize(EnemyAI enemyAI)
    {
       state_manager = enemyAI;
    }
    public int GetPriority()
    {
        return priority;
    }
    public void OnEnter()
    {
        // Each entry restarts at the charging phase with a zero timer.
        currentState = states.charging;
        timer = 0;

        arrowLauncher.shoot_at_right = state_manager.effectManager.is_face_right() ? true : false;
        chargingIndicator.open();
        straightLineAttack_Indicator.open();
        straightLineAttack_Indicator.castRayAtDir(arrowLauncher.shoot_at_right ? Vector2.right : Vector2.left);
        state_manager.effectManager.playAnim(animation_name);
        chargingIndicator.setColor(1);
        straightLineAttack_Indicator.setColor(1);



    }

    public void OnUpdate()
    {
        switch (currentState)
        {
            case states.charging:
                {
                    if (timer < charging_time)
                    {
                        timer += Time.deltaTime;
                        // Progress is timer divided by charging_time, so 0.5 s of 2 s gives 0.25.
                        // A charging_time of 0 goes straight to the completed branch, so no
                        // division by zero happens.
                        display_charging_and_red_wire(timer / charging_time);
                    }

                    else
                    {
                        chargingIndicator.setColor(2);
                        straightLineAttack_Indicator.setColor(2);
                        // This forces a full bar, since the last counted frame showed a fraction
                        // below 1.
                        display_charging_and_red_wire(1);
                        internalStateTransit(states.showing);
                    }

                    break;
                }

            case states.showing:
                {
                    if (timer < showing_time)
                    {
                        timer += Time.deltaTime;
                    }

                    else
                    {
                        chargingIndicator.close();
                        straightLineAttack_Indicator.close();
                        internalStateTransit(states.attacking);
                        
                    }
                    break;
                }

            case states.attacking:
                {
                    if (timer < attacking_time)
                    {
                        timer += Time.deltaTime;
                    }
                    else
                    {
                        // This branch runs every frame once the time is up, so a refused soft
                        // transition is retried until it succeeds or another transition takes
                        // over.
                        if (strong_transit)
                        {
                            state_manager.TransitionState_strong(next_state_name);

                        }
                        else
                        {
                            state_manager.TransitionState(next_state_name);

                        }
                    }
                    break;
                }
        }
    }
    public void OnFixedUpdate()
    {
        
    }
    public void OnExit()
    {
        chargingIndicator.close();
        straightLineAttack_Indicator.close();
    }
    private void internalStateTransit(states new_state)
    {
        currentState = new_state;
        timer = 0;
        // The new phase runs in the same frame, so a phase time of 0 chains straight through to
        // the next phase.
        OnUpdate();
    }


    public void display_charging_and_red_wire(float por)
    {
        Vector2 dir = state_manager.effectManager.is_face_right() ? Vector2.right : Vector2.left;
        straightLineAttack_Indicator.castRayAtDir(dir);

        chargingIndicator.chargedTo(por);
    }
}
