/*
 * Defines the states of an enemy FSM, and each one implements Istate with OnEnter, OnUpdate,
 * OnExit and GetPriority. Every state keeps the FSM and its shared Parameter, reading the target,
 * timers, speeds and animator from it. A state moves on by calling TransitionState, or
 * TransitionState_strong in Hit. The usual cycle is Idle or MoveBack around the default position,
 * then Chase once a target is set, then Attack when in range, then LittleMove back into Chase.
 * GetPriority returns 0 for these states, 1 for Hit and 2 for Death.
 */
using UnityEngine;

public class enemyAI_state : MonoBehaviour
{
}

/* state part */

public class IdleState : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;
    private Vector3 vel;

    public IdleState(FSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 0;
    }
    public void OnEnter()
    {
        parameter.animator.Play("Base Layer.idol");
        manager.stopMove();
        // Picks a random unit direction scaled to idleSpeed, so the idle drift has exactly that
        // speed unless the random point is zero.
        vel = Random.insideUnitCircle.normalized * parameter.idleSpeed;
        vel.z = 0;
        timer = 0;
        manager.rig.velocity = vel;
        manager.FlipDir(vel.x < 0);
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        // A seen target leads to Chase. There is no return here, so the timer check below still
        // runs in the same frame.
        if (parameter.target != null){ 
            manager.TransitionState(StateType.Chase);
        }
        // After idleTime the enemy heads home if it has drifted beyond limitDistanceInIdle of
        // defaultPosition. Otherwise it re-enters Idle, which picks a fresh random direction.
        if (timer >= parameter.idleTime){
            if(!manager.checkInCircle(parameter.defaultPosition.position, parameter.limitDistanceInIdle)){
                manager.TransitionState(StateType.MoveBack);
            }else{
                manager.TransitionState(StateType.Idle);
            }
        }
    }

    public void OnExit()
    {
        timer = 0;
    }
}



public class MoveBack : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;

    public MoveBack(FSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 0;
    }

    public void OnEnter()
    {
        parameter.animator.Play("Base Layer.idol");
        timer = 0;
        // Moves at idleSpeed along the unit direction toward defaultPosition. Re-entering MoveBack
        // after each idleTime recomputes this direction from the current position.
        Vector3 direction = (parameter.defaultPosition.position - manager.transform.position).normalized;
        manager.rig.velocity = new Vector2(direction.x, direction.y) * parameter.idleSpeed;
        manager.FlipDir(direction.x < 0);
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        if (timer >= parameter.idleTime){
            if(manager.checkInCircle(parameter.defaultPosition.position, parameter.limitDistanceInIdle)){
                manager.TransitionState(StateType.Idle);
            }else{
                manager.TransitionState(StateType.MoveBack);
            }
        }
    }

    public void OnExit()
    {
        timer = 0;
    }
}



public class Chase : Istate
{

    private FSM manager;
    private Parameter parameter;

    public Chase(FSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 0;
    }

    public void OnEnter()
    {
        parameter.animator.Play("Base Layer.idol");
        manager.stopMove();
    }

    public void OnUpdate()
    {

        // The checks run in order, and each transition returns at once. Leaving range comes before
        // attacking, attacking comes before losing the target, and only after all three does the
        // enemy move.
        if(!manager.checkInRange()){
            manager.TransitionState(StateType.MoveBack);
            return;
        }

        var col = Physics2D.OverlapCircle(manager.transform.position, parameter.attackArea, parameter.targetLayer);
        if (col){
            manager.TransitionState(StateType.Attack);
            return;
        }

        if(parameter.target == null){
            Debug.Log("player not found in chase state");
            manager.TransitionState(StateType.Idle);
            return;
        }

        manager.FlipTo(parameter.target);
        // Aims one unit above the target's position.
        manager.MoveTowards(parameter.target.transform.position + new Vector3(0,1f,0), parameter.chaseSpeed);

        return;
    }

    public void OnExit()
    {
        // Stops the chase movement so the next state starts at rest.
        manager.rig.velocity = new Vector2(0, 0);
    }
}


public class Attack : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;
    private bool fired;

    public Attack(FSM manager){
        this.manager = manager;
        parameter = manager.parameter;
    }

    public void OnEnter()
    {
        parameter.animator.Play("Base Layer.attack");
        manager.stopMove();
        fired = false;
        timer = 0;
    }

    public int GetPriority()
    {
        return 0;
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        
        // Fires once, halfway through the interval. With attackInterval 2, the shot leaves at 1
        // second and LittleMove follows at 2 seconds. The fired flag blocks repeat shots on later
        // frames.
        if(!fired && parameter.target != null && timer >= (parameter.attackInterval) / 2){
            fire(parameter.target);
            fired = true;
        }
            

        if(timer >= parameter.attackInterval)
            manager.TransitionState(StateType.LittleMove);

        // Losing the target sends the enemy back to Idle.
        if(parameter.target == null){
            manager.TransitionState(StateType.Idle);
        }

    }

    public void OnExit()
    {
        
    }

    GameObject Find_bullet1(){

        // Uses the same pool search as attack_bullet1. It includes inactive children, skips the
        // pool root by name, and activates and returns the first free bullet, or returns null.
        foreach(Transform child in parameter.pool.GetComponentsInChildren<Transform>(true)){

            if (child.gameObject.name == "bullet1_pool")
                continue;

            if(child.gameObject.activeSelf == false){
                child.gameObject.SetActive(true);
                return child.gameObject;
            }
        }

        Debug.Log("bullet1_pool empty");
        return null;
    }

    void fire(Transform target){

        
        // The bullet starts at the enemy and heads toward a point one unit above the target, at
        // speed 2, and lives 5 seconds. The ?. skips firing when the pool has no free bullet.
        Find_bullet1()?.GetComponent<bullet1>().move_straight_line(manager.transform.position,
                        target.position + new Vector3(0,1,0), 2f, 5);
    }
}


public class LittleMove : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;
    private Vector3 vel;

    public LittleMove(FSM manager){
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 0;
    }

    public void OnEnter()
    {
        
        parameter.animator.Play("Base Layer.idol");
        timer = 0;
        // Sets a short random drift at idleSpeed between attacks, which lasts idleTime before the
        // chase resumes.
        vel = Random.insideUnitCircle.normalized * parameter.idleSpeed;
        vel.z = 0;
        manager.rig.velocity = vel;
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        if (timer >= parameter.idleTime)
            manager.TransitionState(StateType.Chase);
    }

    public void OnExit()
    {

    }
}

public class Hit : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;

    public Hit(FSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 1;
    }

    public void OnEnter()
    {
        timer = 0;
        parameter.animator.Play("Base Layer.hit");
        manager.rig.velocity = new Vector2(0, 0);
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        // After idleTime the enemy leaves Hit for Chase through TransitionState_strong.
        if (timer >= parameter.idleTime)
            manager.TransitionState_strong(StateType.Chase);
    }

    public void OnExit()
    {
    }
}


public class Death : Istate
{
    private FSM manager;
    private Parameter parameter;
    private float timer;

    public Death(FSM manager)
    {
        this.manager = manager;
        parameter = manager.parameter;
    }

    public int GetPriority()
    {
        return 2;
    }

    public void OnEnter()
    {
        timer = 0;
        parameter.animator.Play("Base Layer.death");
        manager.rig.velocity = new Vector2(0, 0);
    }

    public void OnUpdate()
    {
        timer += Time.deltaTime;
        // After idleTime, health goes back to 10 and the state is set to Idle before the enemy
        // object is deactivated.
        if (timer >= parameter.idleTime){
            parameter.health = 10;
            manager.TransitionState(StateType.Idle);
            manager.gameObject.SetActive(false);
        }
    }

    public void OnExit()
    {
    }
}
