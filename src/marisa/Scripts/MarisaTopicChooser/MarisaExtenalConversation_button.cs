/*
 * Registers every conversation box in all_data with the Marisa root under its object name. It then
 * asks for an option button that jumps to line jump_idx of starting_data, which is dropped when no
 * slot is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarisaExtenalConversation_button : MonoBehaviour, MarisaExternalConversation
{
    public string button_text;
    public List<ConversationData> all_data;
    public ConversationData starting_data;
    public int jump_idx;


    public void addInConversationBox(MarisaConversationData_Root marisaConversationData_Root)
    {
        foreach(ConversationData v in all_data)
        {
            Debug.LogFormat("Added {0}", v.gameObject.name);
            marisaConversationData_Root.addConversationBox(v.gameObject.name, v.gameObject);

        }
        marisaConversationData_Root.addNewConversationButton(button_text, starting_data.gameObject.name, jump_idx);
    }
}
