/*
 * Fills the topic selection dialogue with random topic buttons each time it runs as a command.
 * Topics come from the children of unlocked topic roots and are split into finished and unfinished
 * by recorded event status. Up to target_topic_displayed are drawn without repeats, leaning toward
 * finished ones by chance_of_displaying_finishedTopic, and written into the line slots listed in
 * avaiable_indexes, with finished picks marked grey. Start also builds a name index of
 * conversation boxes under the roots for outside lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarisaTopicChooser : MonoBehaviour, command
{
    public ConversationData select_topic_box;

    public int target_topic_displayed = 3;


    public List<Transform> topic_roots;
    private List<Transform> finished_topics = new List<Transform>();
    private List<Transform> unfinished_topics = new List<Transform>();

    public List<int> avaiable_indexes;







    public float chance_of_displaying_finishedTopic = 0.8f;


    private List<Transform> choosen_topics = new List<Transform>();
    /// <summary>
    /// Positions within choosen_topics that came from the finished list; loadChoosenTopics greys
    /// these.
    /// </summary>
    private List<int> choose_status = new List<int>();


    public void execute()
    {
        manageTopics();
    }


    private Dictionary<string, GameObject> finder = new Dictionary<string, GameObject>();





    public void manageTopics()
    {
        // The order matters: reload fills the lists that choose drains, and load reads what choose
        // picked.
        reloadTopics();
        chooseRandomTopic();
        loadChoosenTopics();
    }


    public void reloadTopics()
    {
        finished_topics.Clear();
        unfinished_topics.Clear();
        foreach (var mtc in topic_roots)
        {
            if (mtc.GetComponent<MarisaTopicContainer>().currentLevel_unlocked())
            {
                Debug.Log(mtc.gameObject.name);
                mtc.GetComponent<MarisaTopicContainer>().loadTopics(ref finished_topics, ref unfinished_topics);
            }

        }
    }

    public void chooseRandomTopic()
    {
        choose_status.Clear();

        choosen_topics.Clear();
        for (int i = 0; i < target_topic_displayed; i++)
        {
            int picked_idx = 0;

            // With the default 0.8 the test is roll <= 80, so a roll of exactly 80 still counts as
            // finished.
            bool select_from_finished = (world_reference.getRandomInt() % 100 
                <= chance_of_displaying_finishedTopic * 100) ? true : false;

            if (finished_topics.Count > 0)
            {
                // Falls back to the other list when the preferred one is empty; picked topics are
                // removed, so none repeats.
                if (select_from_finished || unfinished_topics.Count == 0)
                {
                    picked_idx = world_reference.getRandomInt() % finished_topics.Count;

                    choosen_topics.Add(finished_topics[picked_idx]);

                    finished_topics.RemoveAt(picked_idx);
                    Debug.LogFormat("added {0}", choosen_topics.Count - 1);

                    choose_status.Add(choosen_topics.Count - 1);
                    continue;
                }

            }

            if (unfinished_topics.Count > 0)
            {
                if (!select_from_finished || finished_topics.Count == 0)
                {
                    picked_idx = world_reference.getRandomInt() % unfinished_topics.Count;

                    choosen_topics.Add(unfinished_topics[picked_idx]);
                    unfinished_topics.RemoveAt(picked_idx);
                    continue;
                }

            }

            // Both lists are empty, so this pass adds nothing and fewer topics are shown.
            Debug.Log("both else then we are not loading");
        }
    }

    public void loadChoosenTopics()
    {
        int topic_idx = 0;


        Debug.LogFormat("loaded {0}", choosen_topics.Count);
        foreach (int i in avaiable_indexes)
        {
            // Every slot is blanked first so buttons from an earlier run don't linger when fewer
            // topics are chosen.
            select_topic_box.dialogueLines[i] = "inbuild-skip-None";
        }



        foreach (Transform v in choosen_topics)
        {
            string button_text = v.GetComponent<MarisaTopicInfo>().getButtonText();
            // avaiable_indexes needs at least as many entries as there are chosen topics.
            int replace_idx = avaiable_indexes[topic_idx];


            Debug.LogFormat("checking1 {0}", topic_idx);

            Debug.LogFormat("checking2 {0}", choose_status.IndexOf(topic_idx));
            if (choose_status.IndexOf(topic_idx) != -1)
            {
                select_topic_box.dialogueLines[replace_idx] = string.Format("inbuild-append_button-{0}-{1}-{2}-grey", button_text, v.gameObject.name, 0);
            }
            else
            {
                select_topic_box.dialogueLines[replace_idx] = string.Format("inbuild-append_button-{0}-{1}-{2}", button_text, v.gameObject.name, 0);

            }




            topic_idx++;
        }
    }



    void Start()
    {
        finder.Clear();
        foreach (Transform tr in topic_roots)
        {
            foreach(Transform tr1 in tr)
            {
                if (tr1.GetComponent<ConversationData>())
                {
                    // Dictionary.Add throws on a repeated key, so box names must be unique across
                    // all topic roots.
                    finder.Add(tr1.gameObject.name, tr1.gameObject);
                }
            }
        }
        
    }


    public GameObject getConversationBoxByName(string name)
    {
        if (finder.ContainsKey(name))
        {
            return finder[name];
        }
        return null;
    }

}
