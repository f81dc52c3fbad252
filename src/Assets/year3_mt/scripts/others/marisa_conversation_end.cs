/*
 * A talk event that clears the starter's in_use flag when the conversation fires it, so that a new
 * conversation can begin.
 */
using UnityEngine;

public class marisa_conversation_end :MonoBehaviour,talk_event
{
    public marisa_conversation_starter manager;

    public void call_event(string none)
    {
        end_of_converstaion();
    }
    public void end_of_converstaion()
    {
        //自我终结。
        manager.set_in_use_to_false();
    }
}
