/*
 * Base for enemies driven by a string-keyed state machine. Unity's Start has the subclass fill its
 * parameter objects and then its states dictionary, and Update runs the current state every frame.
 * TransitionState switches states under a priority rule, while TransitionState_strong always
 * switches. Hits arrive through OnTriggerStay2DCalled. They lower health, push the body away from
 * the attacker and move to "hit" or "death", and player_bullet_ls stops one bullet from hitting
 * again until its cooldown ends. The flip helpers keep the scale_unaffected child counter-scaled
 * whenever the sign of the body's x scale changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class base_Parameter
{
    public float still_time_after_hit;
    /// <summary>
    /// Lowered by was_hit; at or below 0 the enemy is sent to "death".
    /// </summary>
    public float health;
    public float max_health;
    public bool getHit;

    public float idleSpeed;
    public float idle_time;
    public float moveSpeed;

    /// <summary>
    /// Size of the knockback force that was_hit applies once per accepted hit.
    /// </summary>
    public float hit_force;
    public float death_time;
    public float attackInterval;
}

[System.Serializable]
public class base_static_Parameter
{
    // basic physics
    public GameObject attackPoint;
    public Animator animator;
    public GameObject pool;
    public LayerMask playerBulletLayer;
    /// <summary>
    /// Names of bullets that already hit and are still cooling down; was_hit ignores any bullet
    /// listed here.
    /// </summary>
    public List<string> player_bullet_ls;

    /// <summary>
    /// flip_pub keeps this counter-scaled so it does not mirror with the body.
    /// </summary>
    public Transform scale_unaffected;
}


public abstract class enemy_AI : MonoBehaviour
{
    /// <summary>
    /// Filled by assign_states. Keys are the names passed to TransitionState, and an unknown key
    /// makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    protected Dictionary<string, enemy_states> states = new Dictionary<string, enemy_states>();
    public string current_state_name;             // idle, patrol & hit
    public enemy_states currentState;
    public Rigidbody2D rig;

    [HideInInspector]
    public base_Parameter superclass_base_parameter;
    public base_static_Parameter superclass_base_static_parameter;

    public Dictionary<string, int> priority_list;

    public abstract void assign_states();

    public abstract void assgin_paramters();

    void Start()
    {
        // The Rigidbody2D is fetched first, then the parameters, then the states. assign_states
        // must set currentState because Update uses it from the first frame, and no OnEnter is
        // called for that first state here.
        rig = GetComponent<Rigidbody2D>();
        assgin_paramters();
        assign_states();
    }

    public virtual void found_enemy(Collider2D col)
    {

    }
    public virtual void lost_enemy()
    {

    }

    // Update is called once per frame
    void Update()
    {
        currentState.OnUpdate();
    }

    public virtual void TransitionState(string type)
    {
        // The switch is refused only when the current state's priority is strictly higher than the
        // target's. Equal priority is allowed, so asking for the current state again runs its
        // OnExit and then its OnEnter. Example: with current priority 2, a target of 1 is ignored,
        // while a target of 2 or 3 switches.
        if (currentState.GetPriority() > states[type].GetPriority())
        {
            return;
        }
        Debug.Log(type);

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
        // Same switch without the priority check, for changes that must happen whatever state is
        // running.
        Debug.Log(type);

        if (currentState != null)
        {
            currentState.OnExit();
        }
        currentState = states[type];
        current_state_name = type;
        currentState.OnEnter();
    }

    public bool is_face_right()
    {
        // A negative x scale means facing right, matching FlipDir, which makes x negative for
        // right.
        if(transform.localScale.x < 0)
        {
            return true;
        }
        return false;
    }

    // info managing
    public void FlipDir(bool left)
    {
        // Only the sign of x changes and its size is kept: left gives +|x| and right gives −|x|,
        // so a scale of 3 becomes −3 for right.
        if (left)
        {
            Vector3 local = transform.localScale;
            transform.localScale = new Vector3(Mathf.Abs(local.x), local.y, local.z);
        }
        else
        {
            Vector3 local = transform.localScale;
            transform.localScale = new Vector3(-1f * Mathf.Abs(local.x), local.y, local.z);
        }
        flip_pub(left);
    }
    public void FlipTo(Vector3 target)
    {
        // A target to the left faces the body left. At equal x the facing is kept, yet flip_pub
        // still runs with the current sign.
        if (transform.position.x > target.x)
        {
            Vector3 local = transform.localScale;
            transform.localScale = new Vector3(Mathf.Abs(local.x), local.y, local.z);
        }
        else if (transform.position.x < target.x)
        {
            Vector3 local = transform.localScale;
            transform.localScale = new Vector3(-1f * Mathf.Abs(local.x), local.y, local.z);
        }
        flip_pub(transform.localScale.x > 0);
    }

    public virtual void flip_pub(bool left)
    {
        // The child's x scale is set opposite to the parent's sign, so their product stays
        // positive: a parent x of −3 times a child x of −1 gives 3, and the child keeps its
        // unmirrored look.
        superclass_base_static_parameter.scale_unaffected.localScale = left? new Vector3(1, 1, 1): new Vector3(-1,1,1);
        Debug.Log(superclass_base_static_parameter.scale_unaffected.gameObject.name);
    }

    public void MoveTowards(Vector3 target, float speed)
    {
        // Works in the x-y plane only. The direction is normalized, so speed is units per second
        // whatever the distance. At the target, the zero vector normalizes to zero, so the body
        // stops.
        Vector3 cur_pos = transform.position;
        target.z = 0;
        cur_pos.z = 0;
        rig.velocity = (target - cur_pos).normalized * speed;
    }

    public void MoveAt(Vector3 dir, float speed)
    {
        // z is dropped before normalizing, so a z part cannot shrink the x-y speed.
        dir.z = 0;
        rig.velocity = new Vector2(dir.x, dir.y).normalized * speed;
    }
    public void MoveAt(Vector2 dir, float speed)
    {
        rig.velocity = dir.normalized * speed;
    }

    public void stopMove()
    {
        rig.velocity = new Vector2(0, 0);
    }

    // detection
    public bool checkInCircle(Vector3 target_pos, float distance)
    {
        // Inclusive 3D test: a point exactly distance away counts as inside, and z differences
        // count.
        if ((transform.position - target_pos).magnitude <= distance)
        {
            return true;
        }
        return false;
    }

    public float distance_to_target(Vector3 target_pos)
    {
        return (transform.position - target_pos).magnitude;
    }

    public float distance_to_target2D(Vector3 target_pos)
    {
        // Like distance_to_target but ignoring z: from (0,0,5) to (3,4,0) this gives 5, where the
        // 3D distance is about 7.07.
        target_pos.z = 0; 
        Vector3 cur_pos = transform.position;
        cur_pos.z = 0;
        return (cur_pos - target_pos).magnitude;
    }

    // hit manager
    public void OnTriggerStay2DCalled(one_time_damage_return damage_info, Collider2D col)
    {
        // Entry point for hit detection outside this class; it forwards to the overridable
        // was_hit.
        was_hit(damage_info, col);
    }

    public virtual void was_hit(one_time_damage_return damage_info, Collider2D col)
    {
        // A trigger can report the same bullet on many physics steps. A name already in the list
        // means this bullet hit within its cooldown, so the call is ignored.
        if(superclass_base_static_parameter.player_bullet_ls.Exists(x=> {return x == damage_info.bullet_name; }))
        {
            return;
        }

        superclass_base_parameter.health -= damage_info.damage;

        superclass_base_static_parameter.player_bullet_ls.Add(damage_info.bullet_name);

        // Knockback pushes away from the hitting collider: an attacker to the left pushes right,
        // and an attacker at equal x or to the right pushes left.
        if (col.transform.position.x < transform.position.x)
        {
            rig.AddForce(Vector2.right * superclass_base_parameter.hit_force);
        }
        else
        {
            rig.AddForce(Vector3.left * superclass_base_parameter.hit_force);
        }

        // Health is already lowered here, and TransitionState may still refuse either change when
        // the current state's priority is higher.
        if (superclass_base_parameter.health<=0)
        {
            TransitionState("death");
            // Returning here skips the cooldown coroutine, so the name of the bullet that killed
            // the enemy stays in player_bullet_ls.
            return;
        }
        else
        {
            TransitionState("hit");
        }

        StartCoroutine(player_bullet_ls_bullet(damage_info));
    }

    /// <summary>
    /// Waits the bullet's cooldown in seconds, then removes its name so the bullet can hit again.
    /// Example: with a cooldown of 0.5, an overlapping bullet hits at most once every 0.5 s.
    /// </summary>
    public IEnumerator player_bullet_ls_bullet(one_time_damage_return damage_info)
    {
        yield return new WaitForSeconds(damage_info.cooldown);

        superclass_base_static_parameter.player_bullet_ls.Remove(damage_info.bullet_name);
    }

    public void remove_name_from_cooldown(string name)
    {
        // Frees a name early. List.Remove returns false when the name is absent, so the
        // coroutine's later removal then does nothing.
        superclass_base_static_parameter.player_bullet_ls.Remove(name);
    }

    // some additional transistion requirements
    public virtual void check_for_transistion()
    {

    }

    /// <summary>
    /// Empty hooks that boss subclasses can override.
    /// </summary>
    public virtual void startBoss()
    {
        
    }

    public virtual void endBoss()
    {

    }

    public virtual void weak_spot_break()
    {
        Debug.Log("weak_spot_break detected, but it seems that you haven't implemented it yet");
    }

    public virtual void end_weak_spot_break()
    {
        Debug.Log("weak_spot_break ended, but it seems that you haven't implemented it yet");
    }

    public virtual bool in_break_down()
    {
        // By default the enemy is never reported as broken down.
        Debug.Log("weak_spot_break ended, but it seems that you haven't implemented it yet");
        return false;
    }

    public virtual Vector3 getCenterPos()
    {
        Debug.Log("it seems that you haven't implemented getCenterPos() yet");
        // Falls back to the transform position when a subclass gives no center.
        return this.transform.position;
    }
}
