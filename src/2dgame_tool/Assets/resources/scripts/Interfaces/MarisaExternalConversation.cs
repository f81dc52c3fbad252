/*
 * Contract for adding conversation data to a conversation box.
 */
using UnityEngine;

public interface MarisaExternalConversation
{
    void addInConversationBox(MarisaConversationData_Root marisaConversationData_Root);
}
