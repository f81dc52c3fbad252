/*
 * Adapts caller to talk_event: any call_event runs all child actions and ignores its string
 * argument.
 */
using UnityEngine;

public class caller_with_talk_event : caller, talk_event
{
    public void call_event(string para)
    {
        call_actions();
    }
}
