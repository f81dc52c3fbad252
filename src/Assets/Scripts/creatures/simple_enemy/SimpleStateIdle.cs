/*
 * Idle state: on entry it restarts its animation from the beginning (layer -1, time 0), resets the
 * timer and optionally stops movement. After idle_time seconds it requests next_state_name every
 * frame until the transition happens.
 */
using UnityEngine;

public class SimpleStateIdle : MonoBehaviour,MountableEnemyStates
{
    public int priority = 10;
    public float idle_time = 3;
    public bool strong_transit;
    public string next_state_name = "attack_root";
    [SerializeField]
    private EnemyAI state_manager;
    public string animation_name;
    public bool stopMove = true;
    private float timer;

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
        state_manager.effectManager.playAnimFrom(animation_name, -1, 0);
        timer = 0;
        if (stopMove)
        {
            state_manager.physicsManager.stopMove();

        }
    }

  

    public void OnUpdate()
    {
        if (timer < idle_time)
        {
            timer += Time.deltaTime;
        }
        else
        {
            // A soft request is refused when this state's priority is above the target's; idle at
            // 10 cannot softly enter a state of priority 5.
            if (strong_transit)
            {
                state_manager.TransitionState_strong(next_state_name);

            }
            else
            {
                state_manager.TransitionState(next_state_name);

            }
        }
    }
    public void OnFixedUpdate()
    {
    }

    public void OnExit()
    {
        
    }

}
