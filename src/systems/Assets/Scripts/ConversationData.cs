/*
 * Holds one conversation box: its dialogue lines, including command lines, and the objects its
 * callback lines may call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConversationData : MonoBehaviour
{
    [TextArea(2,5)]
    public string[] dialogueLines;

    [SerializeField]
    public List<GameObject> callback_funcs;

    public void change_content_of_dialog(int idx, string text){
        dialogueLines[idx] = text;
    }
}
