/*
 * Event hub for a pos minion's phases: each event_ method raises a start-of-phase or end-of-phase
 * event, and end events also carry the phase that follows. Raising an event with no subscribers
 * does nothing because of ?.Invoke. The class never changes current_state itself; callers set it
 * before raising, so handlers read the new phase. When retrieval finishes, and whenever the
 * component is disabled, all subscribers are dropped, so listeners must subscribe again for each
 * deployment.
 */
using UnityEngine;
public class pos_minion_states_manager : MonoBehaviour
{
    public enum pick_state
    {
        showing,
        putting,
        still,
        switching,      
        retrieving,

        fin
    }
    public delegate void StartOfState(pos_minion_states_manager minion);
    public delegate void EndOfState(pick_state next_state,pos_minion_states_manager minion); 

    public event StartOfState start_of_put;
    public event StartOfState start_of_still;
    public event StartOfState start_of_swtich;
    public event StartOfState start_of_retrieve;
    public event EndOfState end_of_put;
    public event EndOfState end_of_still;
    public event EndOfState end_of_swtich;
    public event EndOfState end_of_retrieve;

    /// <summary>
    /// Starts as putting, the only phase in which pickUp_helper reacts to trigger contacts.
    /// </summary>
    public pick_state current_state = pick_state.putting;
    public void event_PutMinion() 
    {
        start_of_put?.Invoke(this); // invoke the function if this is not null
    }
    public void event_PauseMinion() 
    {
        start_of_still?.Invoke(this);
    }
    public void event_SwitchMinion() 
    { 
        start_of_swtich?.Invoke(this);
    }
    public void event_RetrieveMinion()
    {
        start_of_retrieve?.Invoke(this);
    }
    public void event_PutMinionFin(pick_state next_state)
    {
        end_of_put?.Invoke(next_state,this);
    }
    public void event_PauseMinionFin(pick_state next_state)
    {
        end_of_still?.Invoke(next_state, this);
    }
    public void event_SwitchMinionFin(pick_state next_state)
    {
        end_of_swtich?.Invoke(next_state, this);
    }
    public void event_RetrieveFin() // reset all the event when retrieve fin
    {
        end_of_retrieve?.Invoke(pick_state.fin, this);
        resetAllEvent();
    }
    void OnDisable()
    {
        resetAllEvent();
    }
    public void resetAllEvent()
    {
        start_of_put = null;
        start_of_still = null;
        start_of_swtich = null;
        start_of_retrieve = null;
        end_of_put = null;
        end_of_still = null;
        end_of_swtich = null;
        end_of_retrieve = null;
    }
}
