/*
 * Groups topics as children and unlocks them in levels. A container is unlocked when it has no
 * former container, or when the former one has at least least_TopicUnlockNeeded finished children.
 * Only the immediate predecessor is checked, not the whole chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarisaTopicContainer : MonoBehaviour
{
    public int least_TopicUnlockNeeded;
    public MarisaTopicContainer formerContainer;




    public bool completeEnoughTopicToNextLevel()
    {
        Debug.LogFormat("topic fined: {0} / {1}", getTopicFined(), least_TopicUnlockNeeded);

        return getTopicFined() >= least_TopicUnlockNeeded;
    }

    private int getTopicFined()
    {
        int cnt = 0;
        foreach (Transform t in transform)
        {
            // Every child needs a MarisaTopicInfo component here.
            if (t.GetComponent<MarisaTopicInfo>().checkTopicFin())
            {
                cnt++;
            }
        }
        return cnt;
    }

    public bool currentLevel_unlocked()
    {
        if (formerContainer == null)
        {
            return true;
        }
        return formerContainer.GetComponent<MarisaTopicContainer>().completeEnoughTopicToNextLevel();
    }

    public void loadTopics(ref List<Transform> finished_topics, ref List<Transform> unfinished_topics)
    {
        foreach (Transform t in transform)
        {
            // A topic counts as finished once the event status under its object name is 1 or more,
            // the same test MarisaTopicInfo uses.
            if (checkTopicFin(t.gameObject.name))
            {
                finished_topics.Add(t);
            }
            else
            {
                unfinished_topics.Add(t);
            }
        }
    }

    public bool checkTopicFin(string topic_name)
    {
        return event_recorder.getEventStatus(topic_name) >= 1;
    }


}
