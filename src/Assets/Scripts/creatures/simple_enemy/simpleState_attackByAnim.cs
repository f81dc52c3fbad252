/*
 * Attack state that only stops movement, plays attack_animation and waits max_attack_time seconds
 * before requesting next_state_name every frame; the state itself deals no damage.
 */
using UnityEngine;

public class simpleState_attackByAnim : MonoBehaviour,MountableEnemyStates
{
    public int priority = 20; 
    public float max_attack_time = 3;
    public bool strong_transit;
    public string next_state_name = "attack_root";
    [SerializeField]
    private EnemyAI state_manager;

    public string attack_animation = "attack";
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
        // Stopping before the animation starts keeps the previous state's velocity from carrying
        // the enemy through the attack.
        timer = 0;
        state_manager.physicsManager.stopMove();
        state_manager.effectManager.playAnim(attack_animation);
    }

    public void OnUpdate()
    {
        if (timer < max_attack_time)
        {
            timer += Time.deltaTime;
        }
        else
        {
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
