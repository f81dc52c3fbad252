/*
 * Contract for talk-triggered events that take a string parameter.
 */
using UnityEngine;

public interface talk_event
{
    void call_event(string para);
}
