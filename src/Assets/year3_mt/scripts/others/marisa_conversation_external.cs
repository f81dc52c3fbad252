/*
 * A command that starts the given conversation root through the shared starter without the camera
 * move; the coroutine runs on this component.
 */
using UnityEngine;
public class marisa_conversation_external : MonoBehaviour, command
{
    public ConversationData_Root replaced_stater;
    public void execute()
    {
        StartCoroutine(marisa_conversation_starter.instance.conversationEvent_butExternalConverstaion(replaced_stater));
    }
}
