/*
 * Conversation data that also works as a topic trigger: while a collider tagged "player" overlaps
 * it, the topic counter on marisa_conversation_starter.instance stays raised, which keeps the
 * popup open.
 */
using UnityEngine;

public class extra_conversation_with_marisa : ConversationData
{
    public string button_dialog;
    public Transform old_parent;
    private void Start()
    {
        if (transform.parent == null)
        {
            Debug.LogFormat("Hi, you might need a parent for {0}, cause the thing is a mountable conversation.",gameObject.name);
        }
        // The parent is cached once here so that dismount can put this object back under it after
        // it has been moved elsewhere.
        old_parent = transform.parent;
    }
    //预想中的碰撞模式。
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("player"))
        {
            //这里就让他显示一下这个知识点
            marisa_conversation_starter.instance.addCollidedTopic();
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("player"))
        {
            //这里让他消除掉这个知识点
            marisa_conversation_starter.instance.removeColliderTopic();
        }
    }

    public void dismount()//由正确的controller调用
    {
        transform.parent = old_parent;
    }
}
