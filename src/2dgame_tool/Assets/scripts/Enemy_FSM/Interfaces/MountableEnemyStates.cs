/*
 * Enemy state contract with a name, EnemyAI initialization, priority and lifecycle hooks;
 * StateType lists the enemy states.
 */
using UnityEngine;

public enum StateType
{
    Idle, Chase, Attack, LittleMove, MoveBack, Hit, Death
}
public interface MountableEnemyStates
{
    string getName();
    void initialize(EnemyAI enemyAI);
    int GetPriority();
    void OnEnter();
    void OnUpdate();
    void OnFixedUpdate();
    void OnExit();
}
