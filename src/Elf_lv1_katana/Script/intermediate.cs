/*
 * Pass-through state with priority 0 and no per-frame work: entering it calls the manager's
 * check_for_transistion to choose the next state, so it serves as a hand-off between states.
 */
using UnityEngine;
 
public class intermediate : enemy_states
{
    private enemy_AI manager;

    public intermediate(enemy_AI in_manager){
        manager=in_manager;
    }

    public int GetPriority()
    {
        return 0;
    }

    public void OnEnter()
    {
        manager.check_for_transistion();

    }

    

    public void OnExit()
    {
        
    }
    

    public void OnFixedUpdate()
    {
        
    }

    public void OnUpdate()
    {
        
    }
}
