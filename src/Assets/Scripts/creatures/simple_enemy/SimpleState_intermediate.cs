/*
 * Routing state with no behavior of its own: on entry it transitions at once to the attack state
 * if the view sees the player, and otherwise to the move state.
 */
using UnityEngine;

public class SimpleState_intermediate : MonoBehaviour,MountableEnemyStates
{
    public int priority;

    public simpleEnemyView view;

    [SerializeField]
    private EnemyAI state_manager;



    public string move_state_name;
    public string attack_state_name;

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
        if (view.playerFound())
        {
            // Both targets need a priority no lower than this state's, or the soft transition is
            // refused and the enemy stays here with nothing to move it on.
            state_manager.TransitionState(attack_state_name);
        }
        else
        {
            state_manager.TransitionState(move_state_name);

        }
    }

    public void OnUpdate()
    {
       
    }
    public void OnFixedUpdate()
    {
        
    }

    public void OnExit()
    {
    }
}
