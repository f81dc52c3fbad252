/*
 * Enemy state machine keyed by the StateType enum with one flat Parameter object. Start registers
 * seven states, places the enemy at defaultPosition, builds the layer masks and enters Idle, after
 * which Update runs the current state each frame. Colliders on the player_bullet layer that
 * OnTriggerStay2D reports are passed to was_hit. was_hit applies damage once per bullet per
 * cooldown and switches to Hit or Death under the same priority rule as TransitionState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Parameter
{
    /// <summary>
    /// Reduced by was_hit; at or below 0 the enemy goes to Death.
    /// </summary>
    public float health;
    public float idleSpeed;
    public float moveSpeed;
    public float chaseSpeed;
    public float idleTime;
    /// <summary>
    /// The two corners that checkInRange reads, at index 0 and index 1.
    /// </summary>
    public Transform[] range;
    public float limitDistanceInIdle;
    public Transform defaultPosition;
    public Transform target;
    /// <summary>
    /// Start overwrites this with a mask for the "player" layer, replacing any inspector value.
    /// </summary>
    public LayerMask targetLayer;
    public LayerMask playerBulletLayer;
    public Transform attackPoint;
    public float attackArea;
    public Animator animator;
    public bool getHit;
    public float attackInterval;
    public GameObject pool;
    /// <summary>
    /// Names of bullets still cooling down; was_hit ignores any bullet listed here.
    /// </summary>
    public List<string> player_bullet_ls;
}


public class FSM : MonoBehaviour
{
    // declare the states
    Dictionary<StateType, Istate> states = new Dictionary<StateType, Istate>();
    // initialize current state and the Rigidbody2D for future movement of enemy
    public Istate currentState;
    public Rigidbody2D rig;
    // list up all the variables, can be manually changed when write enemyAi in monobehaviour
    public Parameter parameter;
    // start function of monobehaviour
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        states.Add(StateType.Idle, new IdleState(this));
        states.Add(StateType.MoveBack, new MoveBack(this));
        states.Add(StateType.Chase, new Chase(this));
        states.Add(StateType.Attack, new Attack(this));
        states.Add(StateType.LittleMove, new LittleMove(this));
        states.Add(StateType.Hit, new Hit(this));
        states.Add(StateType.Death, new Death(this));
        // Start snaps the enemy to defaultPosition, so defaultPosition must be assigned before
        // play.
        transform.position = parameter.defaultPosition.position;
        parameter.animator = GetComponent<Animator>();

        // One bit per layer: layer 8, for example, gives 1 << 8 = 256.
        parameter.targetLayer = 1 << LayerMask.NameToLayer("player");
        parameter.playerBulletLayer = 1 << LayerMask.NameToLayer("player_bullet");
        currentState = states[StateType.Idle];
        // The states and masks exist before Idle's OnEnter runs. Unlike enemy_AI, the first state
        // here does get OnEnter.
        currentState.OnEnter();
    }

    // Update is called once per frame update of monobehaviour
    void Update()
    {
        currentState.OnUpdate();
    }

    public void TransitionState(StateType type)
    {
        // Blocked only when the current priority is strictly higher than the target's; equal
        // priority re-enters the state.
        if(currentState.GetPriority() > states[type].GetPriority())
        {
            return;
        }
        if(currentState != null)
        {
            currentState.OnExit();
        }
        Debug.Log(states[type]);
        currentState = states[type];
        currentState.OnEnter();

    }

    public void TransitionState_strong(StateType type)
    {
        // Switches without any priority check.
        if (currentState != null)
        {
            currentState.OnExit();
        }
        Debug.Log(states[type]);
        currentState = states[type];
        currentState.OnEnter();
    }

    public void FlipDir(bool left)
    {
        // Sets an absolute scale of ±3, replacing any editor scale; a positive x means facing
        // left.
        if(left)
        {
            transform.localScale = new Vector3(3, 3, 3);
        }
        else
        {
            transform.localScale = new Vector3(-3, 3, 3);
        }
    }
    public void FlipTo(Transform target)
    {
        // A null target, or one at equal x, leaves the facing unchanged.
        if (target != null)
        {
            if (transform.position.x > target.transform.position.x)
            {
                transform.localScale = new Vector3(3, 3, 3);
            }
            else if (transform.position.x < target.transform.position.x)
            {
                transform.localScale = new Vector3(-3, 3, 3);
            }
        }
    }
    public void MoveTowards(Vector3 target, float speed)
    {
        // Moves only while parameter.target is set, yet the direction comes from the target
        // argument, and z differences are included.
        if (parameter.target != null)
        {
            rig.velocity = ((target - transform.position).normalized) * speed;
        }
    }
    public void stopMove()
    {
        rig.velocity = new Vector2(0, 0);
    }
    public bool checkInCircle(Vector3 target_pos, float distance)
    {
        // Inclusive: a point exactly at distance counts as inside.
        if((transform.position - target_pos).magnitude <= distance)
        {
            return true;
        }
        return false;
    }
    public bool checkInRange()
    {
        Vector3 current = transform.position;
        Vector3 lowerBound = parameter.range[0].position;
        Vector3 upperBound = parameter.range[1].position;
        // Inside when x lies strictly between the corners' x values, y is strictly below
        // range[0].y and y is strictly above range[1].y. Example: with corners (0,10) and (5,0),
        // the point (2,4) is inside.
        if (current.x > lowerBound.x && current.x < upperBound.x && current.y < lowerBound.y && current.y > upperBound.y)
        {
            return true;
        }
        return false;
    }


    /// the hit manager
    // This is the function attached to Rigidbody2D
    void OnTriggerStay2D(Collider2D col)
    {
        // The bit for the collider's layer is ANDed with the mask, and any nonzero result marks a
        // player bullet. The bullet's info then comes from its player_attack component.
        if((parameter.playerBulletLayer & (1<<col.gameObject.layer)) > 0)
        {
            one_time_damage_return damage_info = col.gameObject.GetComponent<player_attack>().get_bullet_info();
            was_hit(damage_info);
        }

        // A collider on the mark_adder layer is only logged.
        if(col.gameObject.layer == LayerMask.NameToLayer("mark_adder"))
        {
            Debug.Log("enemy hit by alice, switch attack");
        }
    }

    public void was_hit(one_time_damage_return damage_info)
    {
        // OnTriggerStay2D fires on every physics step of an overlap, so a listed name means this
        // bullet already hit within its cooldown. Example: with damage 10 and cooldown 0.5, an
        // overlapping bullet deals 10 every 0.5 s.
        if(parameter.player_bullet_ls.Exists(x => { return x == damage_info.bullet_name; }))
        {
            return;
        }
        parameter.health -= damage_info.damage;

        parameter.player_bullet_ls.Add(damage_info.bullet_name);

        // The cooldown starts before the state change, so here the name is released even when the
        // hit kills.
        StartCoroutine(player_bullet_ls_bullet(damage_info));

        if (parameter.health <= 0)
        {
            // An enemy already in Death is not sent to Death again, so later hits do not restart
            // it.
            if (currentState != states[StateType.Death])
            {
                TransitionState(StateType.Death);
            }
        }
        else
        {
            TransitionState(StateType.Hit);
        }
    }

    IEnumerator player_bullet_ls_bullet(one_time_damage_return damage_info)
    {
        // Waits the bullet's cooldown in seconds, then removes its name so the bullet can hit
        // again.
        yield return new WaitForSeconds(damage_info.cooldown);

        parameter.player_bullet_ls.Remove(damage_info.bullet_name);
    }

    public void remove_name_from_cooldown(string name)
    {
        // Frees a name early; the coroutine's later Remove then finds nothing and does nothing.
        parameter.player_bullet_ls.Remove(name);
    }

}
