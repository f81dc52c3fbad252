/*
 * Extends the conversation root with slots that other scripts fill for one conversation: extra
 * conversation boxes by name, a starting jump line in firstData and extra option buttons in
 * optionData. Each slot is written as an inbuild command string. reset restores each one to
 * default_skip_line and runs at the end of every conversation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class MarisaConversationData_Root : ConversationData_Root
{
    public Dictionary<string, GameObject> conversationBoxIndexer = new Dictionary<string, GameObject>();

    // default entry replace
    public ConversationData firstData;
    public int firstData_replacable_idx;
    private bool replaced = false;
    public string default_skip_line = "inbuild-skip-None";

    // default button replace
    public ConversationData optionData;
    public List<int> replacable_dialoglineNum;
    public List<int> usable_idx_in_list;
    public MarisaTopicChooser random_talk_loader;


    public void addConversationBox(string name, GameObject newBox)
    {
        // A name already present keeps its first box; later boxes with that name are ignored.
        if (!conversationBoxIndexer.ContainsKey(name))
        {
            conversationBoxIndexer.Add(name, newBox);
        }

    }

    public void removeConversationBox(string name)
    {
        if (conversationBoxIndexer.ContainsKey(name))
        {
            conversationBoxIndexer.Remove(name);
        }
    }

    public void resetConversationBox()
    {
        conversationBoxIndexer.Clear();
    }

    // returns the conversation box by name.
    public override GameObject getConversationBoxByName(string name)
    {
        Debug.LogFormat("Looking for {0}", name);
        // Lookup order is this object's direct children, then registered boxes, then the random
        // topic loader; null if none of them has the name.
        foreach (Transform t in transform)
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }


        if (conversationBoxIndexer.ContainsKey(name))
        {
            return conversationBoxIndexer[name];
        }

        GameObject potential_choice = random_talk_loader.getConversationBoxByName(name);
        if (potential_choice != null)
        {
            return potential_choice;
        }
        Debug.Log("conversation box is not found.");
        return null;
    }


    public void setNewStartingDialogs(string conversation_box_name, int jump_line)
    {
        // Only the first call after a reset takes effect; later calls are ignored until
        // resetNewStartingDialogs runs.
        if (replaced == false)
        {
            firstData.dialogueLines[firstData_replacable_idx] = string.Format("inbuild-jump_box-{0}-{1}", conversation_box_name, jump_line);
            replaced = true;
        }
    }

    public void resetNewStartingDialogs()
    {
        replaced = false;
        firstData.dialogueLines[firstData_replacable_idx] = default_skip_line;
    }

    public void addNewConversationButton(string button_text, string conversation_box_name, int jump_line)
    {
        if (usable_idx_in_list.Count > 0)
        {
            int replace_choice_num = replacable_dialoglineNum[usable_idx_in_list[0]];
            usable_idx_in_list.RemoveAt(0);

            optionData.dialogueLines[replace_choice_num] = string.Format("inbuild-append_button-{0}-{1}-{2}", button_text, conversation_box_name, jump_line);
        }
    }

    public void resetNewConversationButton()
    {
        // Refills the free slot list with every position from 0 to Count-1 in
        // replacable_dialoglineNum.
        usable_idx_in_list = Enumerable.ToList(Enumerable.Range(0, replacable_dialoglineNum.Count));
        for (int i = 0; i < replacable_dialoglineNum.Count; i++)
        {
            optionData.dialogueLines[replacable_dialoglineNum[i]] = default_skip_line;
        }
    }


    public void reset()
    {
        resetConversationBox();
        resetNewConversationButton();
        resetNewStartingDialogs();
    }

    public override void end_of_conversation()
    {
        reset();
    }


}
