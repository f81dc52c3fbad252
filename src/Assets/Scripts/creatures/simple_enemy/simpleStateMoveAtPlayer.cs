/*
 * Movement state: on entry it plays its animation and moves toward or away from the player. It
 * updates the direction every physics step only when continous is set; otherwise the direction
 * from entry is not updated again. After max_move_time seconds it requests next_state_name every
 * frame, and OnExit can stop the body.
 */
using UnityEngine;

public class simpleStateMoveAtPlayer : MonoBehaviour,MountableEnemyStates
{
    public int priority = 20;
    public float max_move_time = 3;
    public bool strong_transit;
    public string next_state_name = "attack_root";
    [SerializeField]
    private EnemyAI state_manager;
    public string animation_name;
    private float timer;
    public float speed = 1;

    public bool towards_player= true;

    public bool stop_move_at_end= true;

    public bool continous;
    public bool lock_y;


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
        state_manager.effectManager.playAnim(animation_name);
        timer = 0;
        move(speed);

    }

    public void OnUpdate()
    {
        if (timer < max_move_time)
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
        if (continous)
        {
            move(speed);



        }
    }

    public void OnExit()
    {
        if (stop_move_at_end)
        {
            state_manager.physicsManager.stopMove();

        }
    }
    private void move(float move_speed)
    {
        Vector3 self_pos = state_manager.physicsManager.getCenterPos();


        Vector3 dir = world_reference.get_player_pos() - self_pos;
        Vector2 passing_dir;

        if (lock_y)
        {
           

            // Example: the player at (5, 2) and self at (1, 1) give dir (4, 1); with lock_y this
            // becomes (4, 0) toward the player or (-4, 0) away.
            passing_dir = towards_player ?new Vector2(dir.x,0):new Vector2(-1* dir.x,0);
            state_manager.physicsManager.MoveAt(passing_dir, move_speed);
        }

        else
        {
            passing_dir = towards_player ? dir : -1 * dir;
            state_manager.physicsManager.MoveAt(passing_dir, move_speed);

        }

        // When the horizontal part is 0, as with the player straight above under lock_y, MoveAt
        // gets a zero direction, so there is no movement, and FlipDir receives false.
        state_manager.effectManager.FlipDir(passing_dir.x < 0);
    }
}
