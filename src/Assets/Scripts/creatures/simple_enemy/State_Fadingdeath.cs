/*
 * Death state: on entry it starts moving away from the player, plays the death animation and runs
 * the fade command, then keeps retreating every physics step. After wait_time_to_set_inactive
 * seconds it calls endBoss, which destroys the enemy's root object. Its default priority of 50
 * lets soft transitions enter it from lower-priority states and refuses soft transitions out to
 * them.
 */
using UnityEngine;

public class State_Fadingdeath : MonoBehaviour,MountableEnemyStates
{
    public int priority = 50;
    [SerializeField]
    private EnemyAI state_manager;
    private EffectManager effectManager;

   
    public sprite_with_fade fade_script;
    public string death_animation_name;
    public float wait_time_to_set_inactive;
    private float timer;

    public float move_away_speed;
    public bool lock_y;


    public string getName()
    {
        return name;
    }

    public void initialize(EnemyAI enemyAI)
    {
        state_manager = enemyAI;
        effectManager = state_manager.effectManager;
    }

    public int GetPriority()
    {
        return priority;
    }

    public void OnEnter()
    {
        move(move_away_speed);
        state_manager.effectManager.playAnim(death_animation_name);


        timer = 0;

        fade_script.execute();

    }
    public void OnUpdate()
    {
        if(timer < wait_time_to_set_inactive)
        {
            timer += Time.deltaTime;
        }
        else
        {
            state_manager.endBoss();

        }
    }
    public void OnFixedUpdate()
    {
        move(move_away_speed);
    }

    public void OnExit()
    {
    }
    private void move(float move_speed)
    {
        Vector3 self_pos = state_manager.physicsManager.getCenterPos();


        // The direction is negated to move away, and with lock_y only the horizontal part is kept,
        // so the player at x 5 and self at x 2 give (-3, 0).
        Vector3 dir = world_reference.get_player_pos() - self_pos;
        Vector2 passing_dir;

        if (lock_y)
        {
            passing_dir = new Vector2(-1* dir.x, 0);
            state_manager.physicsManager.MoveAt(passing_dir, move_speed);
        }

        else
        {
            
            passing_dir = -1 * dir;
            state_manager.physicsManager.MoveAt(passing_dir, move_speed);

        }

        state_manager.effectManager.FlipDir(passing_dir.x > 0);
    }
}
