using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = alice.StateType;

// conversations: the dialogue panel, its script lines and choice buttons, talking to Marisa, her topics and the progress flags
public class ConversationTests
{
    static Text text(GameObject parent, string name) => Scenes.child(parent, name, typeof(RectTransform)).AddComponent<Text>();

    // the dialogue panel as the scene holds it: the manager and its fade on one object, the panel with the speaker's name,
    // the line and the buttons' root, whose child 0 holds four buttons, each with its label as child 0
    static ConversationManager dialogue()
    {
        ConversationManager manager = null;
        Host.Build(() =>
        {
            var root = Scenes.child(null, "dialogue", typeof(RectTransform), typeof(UI_with_fade_ver2));
            var panel = Scenes.child(root, "panel", typeof(RectTransform));
            panel.SetActive(false);
            root.GetComponent<UI_with_fade_ver2>().UI = panel;
            root.GetComponent<UI_with_fade_ver2>().fade_time = 0.2f;
            manager = root.AddComponent<ConversationManager>();
            manager.dialogueBox = panel;
            manager.nameText = text(panel, "name");
            manager.dialogueText = text(panel, "line");
            var buttons = Scenes.child(panel, "buttons", typeof(RectTransform), typeof(ConversationButtonManager), typeof(ConversationButtonPlacer), typeof(ConversationButtonColorer));
            var list = Scenes.child(buttons, "list", typeof(RectTransform));
            var placer = buttons.GetComponent<ConversationButtonPlacer>();
            var colorer = buttons.GetComponent<ConversationButtonColorer>();
            placer.buttons = new List<RectTransform>();
            colorer.buttons_text = new List<Text>();
            colorer.white = Color.white;
            colorer.grey = new Color(0.5f, 0.5f, 0.5f, 1);
            for (int i = 0; i < 4; i++)
            {
                var button = Scenes.child(list, "button" + i, typeof(RectTransform));
                placer.buttons.Add((RectTransform)button.transform);
                colorer.buttons_text.Add(text(button, "label"));
                button.SetActive(false);
            }
            manager.buttonManager = buttons.GetComponent<ConversationButtonManager>();
            manager.buttonManager.conversationManager = manager;
            manager.buttonManager.Button_root = buttons;
            manager.buttonManager.buttonPlacer = placer;
            manager.buttonManager.buttonColorer = colorer;
        });
        return manager;
    }

    // a conversation root at x with its boxes as children, named by their box names; the first box starts it
    static T talk<T>(string name, float x, params (string box, string[] lines)[] boxes) where T : ConversationData_Root
    {
        var root = Scenes.child(null, name).at(x, 1);
        Scenes.box(root, 1, 2, true);
        var r = root.AddComponent<T>();
        foreach (var (box, lines) in boxes)
        {
            var data = Scenes.child(root, box, typeof(ConversationData)).GetComponent<ConversationData>();
            data.dialogueLines = lines;
            data.callback_funcs = new List<GameObject>();
        }
        r.first_conversation_data = root.transform.GetChild(0).GetComponent<ConversationData>();
        return r;
    }

    static ConversationData box(Component root, string name) => root.transform.Find(name).GetComponent<ConversationData>();

    [Fact]
    public void c_beside_a_conversation_types_each_line_and_c_goes_on_until_it_closes()
    {
        World.new_game();
        var manager = dialogue();
        Host.Build(() => talk<ConversationData_Root>("sign", 0.3f, ("start", new[] { "Hello there", "Bye" })));

        Host.Press(KeyCode.C);
        Host.Run(0.2f);
        string shown = manager.dialogueText.text;
        Assert.True(manager.dialogueBox.activeSelf);
        Assert.True(shown.Length > 0 && shown.Length < 5 && "Hello there".StartsWith(shown));
        Host.Press(KeyCode.C);
        Assert.Equal("Hello there", manager.dialogueText.text);
        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.Equal("Bye", manager.dialogueText.text);

        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.False(manager.dialogueBox.activeSelf);
        Assert.False(manager.in_use);
        Assert.True(world_reference.availableForInteract());
    }

    [Fact]
    public void script_lines_name_the_speaker_pause_alice_jump_call_back_lock_and_exit()
    {
        var alice = World.new_game();
        var manager = dialogue();
        ConversationData_Root root = null;
        Host.Build(() =>
        {
            root = talk<ConversationData_Root>("sign", 5, ("start", new[] {
                "inbuild-change_speaker_name-Marisa", "inbuild-pause_player", "inbuild-jump_direct-4", "never", "inbuild-jump_box-second-1" }),
                ("second", new[] { "never", "callback-second-flag-x", "Line two", "inbuild-add_talk_lock", "inbuild-release_talk_lock",
                "inbuild-start_player", "inbuild-wait_a_click", "inbuild-exit", "never" }));
            var flag = Scenes.child(root.gameObject, "flag", typeof(command_add_event)).GetComponent<command_add_event>();
            flag.event_name = "met_marisa";
            flag.event_fin_state = 1;
            box(root, "second").callback_funcs.Add(flag.gameObject);
        });

        Host.Step();
        root.execute();
        Host.Run(2);
        Assert.Equal("Marisa", manager.nameText.text);
        Assert.Equal("Line two", manager.dialogueText.text);
        Assert.Equal(1, event_recorder.getEventStatus("met_marisa"));
        Assert.Equal(State.pause, alice.currentState_name);
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
        Assert.Equal(0, alice.transform.position.x, 2);

        // the talk lock holds the line until something outside releases it
        Host.Press(KeyCode.C);
        Host.Press(KeyCode.C);
        Assert.Equal("Line two", manager.dialogueText.text);
        Host.Build(() => Scenes.child(null, "unlock", typeof(command_talk_lock)).GetComponent<command_talk_lock>().unlock = true);
        Object.FindObjectOfType<command_talk_lock>().execute();
        Host.Press(KeyCode.C);
        Assert.NotEqual(State.pause, alice.currentState_name);
        Assert.True(manager.in_use);
        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.False(manager.dialogueBox.activeSelf);
        Assert.Equal("Line two", manager.dialogueText.text);
        Assert.True(alice.transform.position.x > 1);
    }

    [Fact]
    public void choice_buttons_stack_up_to_four_grey_for_finished_and_jump_where_they_point()
    {
        World.new_game();
        var manager = dialogue();
        ConversationData_Root root = null;
        Host.Build(() => root = talk<ConversationData_Root>("sign", 5, ("start", new[] { "inbuild-clear_buttons",
            "inbuild-append_button-Tea-tea-0", "inbuild-append_button-Cake-cake-1-grey", "inbuild-append_button-Jam-tea-0",
            "inbuild-append_button-Milk-tea-0", "inbuild-append_button-Salt-tea-0", "Which one?", "inbuild-add_talk_lock" }),
            ("tea", new[] { "Tea it is" }), ("cake", new[] { "never", "Cake it is" })));
        Host.Step();
        root.execute();
        Host.Run(2);
        Host.Press(KeyCode.C);

        var list = manager.buttonManager.Button_root.transform.GetChild(0);
        var labels = new[] { "Tea", "Cake", "Jam", "Milk" };
        for (int i = 0; i < 4; i++)
        {
            var button = list.GetChild(i);
            Assert.True(button.gameObject.activeSelf);
            Assert.Equal(labels[i], button.GetChild(0).GetComponent<Text>().text);
            Assert.Equal(i == 1 ? 0.5f : 1, button.GetChild(0).GetComponent<Text>().color.r);
            Assert.Equal((1 - i) * 40, ((RectTransform)button).anchoredPosition.y);
        }
        Host.Press(KeyCode.C);
        Assert.Equal("Which one?", manager.dialogueText.text);

        manager.buttonManager.detected_button_press("1");
        Host.Run(2);
        Assert.Equal("Cake it is", manager.dialogueText.text);
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.False(list.GetChild(i).gameObject.activeSelf));
    }
}
