/*
 * tests of conversations that build the dialogue UI, conversation roots and Marisa out of bare
 * scene objects, then drive them only through Host's key presses, holds and timed runs, reading
 * back the text shown, the buttons, Alice's state and the event_recorder flags. the conversation
 * tests build dialogue() first and keep its manager to read back. talk, box, marisa, lines and
 * marisa_boxes build the script each test plays, and choose and put stand in for clicking a button
 * and walking Alice somewhere. script lines are plain strings: "inbuild-" lines are commands to
 * the manager, "callback-" lines fire an object from the box's callback_funcs, and the rest are
 * shown as dialogue.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = alice.StateType;

// conversations: the dialogue panel, its script lines and choice buttons, talking to Marisa, her topics and the progress flags
public class ConversationTests
{
    /// <summary>
    /// makes a child with a RectTransform under parent and puts a Text on it; the name, the line
    /// and each button's label are made this way, so the tests read them all through Text.text.
    /// </summary>
    static Text text(GameObject parent, string name) => Scenes.child(parent, name, typeof(RectTransform)).AddComponent<Text>();

    // the dialogue panel as the scene holds it: the manager and its fade on one object, the panel with the speaker's name,
    // the line and the buttons' root, whose child 0 holds four buttons, each with its label as child 0
    static ConversationManager dialogue()
    {
        ConversationManager manager = null;
        // manager is filled in inside the Build callback and returned after Build, so callers get
        // the object the callback wired up.
        Host.Build(() =>
        {
            var root = Scenes.child(null, "dialogue", typeof(RectTransform), typeof(UI_with_fade_ver2));
            var panel = Scenes.child(root, "panel", typeof(RectTransform));
            // the panel starts hidden, the same state the tests expect again once a conversation
            // has closed (dialogueBox.activeSelf false).
            panel.SetActive(false);
            // the fade script on the root shows and hides this panel over 0.2 s; the tests wait at
            // least that long before checking that it closed.
            root.GetComponent<UI_with_fade_ver2>().UI = panel;
            root.GetComponent<UI_with_fade_ver2>().fade_time = 0.2f;
            manager = root.AddComponent<ConversationManager>();
            manager.dialogueBox = panel;
            manager.nameText = text(panel, "name");
            manager.dialogueText = text(panel, "line");
            // the buttons object carries its manager, placer and colorer together; the list must
            // be its first child, since buttons() and the choice test read it as Button_root's
            // child 0.
            var buttons = Scenes.child(panel, "buttons", typeof(RectTransform), typeof(ConversationButtonManager), typeof(ConversationButtonPlacer), typeof(ConversationButtonColorer));
            var list = Scenes.child(buttons, "list", typeof(RectTransform));
            var placer = buttons.GetComponent<ConversationButtonPlacer>();
            var colorer = buttons.GetComponent<ConversationButtonColorer>();
            placer.buttons = new List<RectTransform>();
            colorer.buttons_text = new List<Text>();
            colorer.white = Color.white;
            // only the red channel tells the two apart in the asserts: 0.5 for grey, finished
            // choices, and 1 for white.
            colorer.grey = new Color(0.5f, 0.5f, 0.5f, 1);
            // four buttons, no more: the choice test appends five and checks only these four
            // slots.
            for (int i = 0; i < 4; i++)
            {
                var button = Scenes.child(list, "button" + i, typeof(RectTransform));
                placer.buttons.Add((RectTransform)button.transform);
                colorer.buttons_text.Add(text(button, "label"));
                // every button starts inactive, and the asserts count a button as shown only while
                // its object is active.
                button.SetActive(false);
            }
            manager.buttonManager = buttons.GetComponent<ConversationButtonManager>();
            // the link back lets a button press reach the conversation manager; Button_root,
            // placer and colorer are what buttons() and the asserts then reach through
            // buttonManager.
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
        // the root sits at (x, 1) with a 1 by 2 box flagged the way Enemies.trigger flags its
        // boxes; the tests put it beside Alice when C should reach it, as the sign at x 0.3 does.
        var root = Scenes.child(null, name).at(x, 1);
        Scenes.box(root, 1, 2, true);
        var r = root.AddComponent<T>();
        // one ConversationData child per box, in the order given and named after the box; jump_box
        // and callback lines find boxes by these names, as "inbuild-jump_box-second-1" does.
        foreach (var (box, lines) in boxes)
        {
            var data = Scenes.child(root, box, typeof(ConversationData)).GetComponent<ConversationData>();
            data.dialogueLines = lines;
            // a fresh empty callback list per box; a callback line names its box and one object
            // here, so "callback-second-flag-x" needs the object called flag added to the second
            // box's list.
            data.callback_funcs = new List<GameObject>();
        }
        // child 0 is the first box passed, so a root built with no boxes fails here.
        r.first_conversation_data = root.transform.GetChild(0).GetComponent<ConversationData>();
        return r;
    }

    /// <summary>
    /// looks up a box among the root's direct children by name; an unknown name makes Find return
    /// null and the GetComponent call throw.
    /// </summary>
    static ConversationData box(Component root, string name) => root.transform.Find(name).GetComponent<ConversationData>();

    // Marisa as the scene holds her: the starter with its progress bar, popup, camera hold and her jump along a curve of four
    // control points; Marisa hidden; her conversation root, whose boxes may call back "end", "back" (she jumps back) and "cam"
    static marisa_conversation_starter marisa(params (string box, string[] lines)[] boxes)
    {
        marisa_conversation_starter starter = null;
        Host.Build(() =>
        {
            // the starter and her jump script share one object; its children are marisa, curve,
            // cam, marisa_UI, end and back, and one test later finds back by that name.
            starter = Scenes.child(null, "marisa_conversation", typeof(marisa_conversation_starter), typeof(MarisaJumpingOut)).GetComponent<marisa_conversation_starter>();
            var go = starter.gameObject;
            starter.marisa = Scenes.child(go, "marisa", typeof(SpriteRenderer), typeof(Animator), typeof(flip_helper));
            // she stays hidden until she jumps out; the tests read her activeSelf to tell whether
            // she is on screen.
            starter.marisa.SetActive(false);
            var jump = starter.marisa_jump_script = go.GetComponent<MarisaJumpingOut>();
            jump.marisa = starter.marisa;
            jump.marisa_jump_t = 0.5f;
            jump.marisa_curve_helper = Scenes.child(go, "curve", typeof(Route)).GetComponent<Route>();
            var points = new[] { (0, 0), (1, 2), (2, 2), (2, 0) };
            // controlPoints is private, so it is set by reflection; each point becomes a child of
            // the curve object, placed at its pair in the array's order.
            typeof(Route).GetField("controlPoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(jump.marisa_curve_helper,
                System.Array.ConvertAll(points, p => Scenes.child(jump.marisa_curve_helper.gameObject, "point").at(p.Item1, p.Item2).transform));
            var cam = Scenes.child(go, "cam", typeof(command_use_cam_control), typeof(camera_controller_direct));
            Scenes.box(cam, 8, 4.5f, true);
            starter.cam_control = cam.GetComponent<command_use_cam_control>();
            // Alice's child 0 is the point the tests measure Marisa against: she lands 2 to its
            // left or right, at its height.
            starter.center = alice_reference.instance.transform.GetChild(0);
            // only ground-layer colliders count here, so the walls in the tests are put on that
            // layer.
            starter.marisa_check_layermasks = LayerMask.GetMask("ground");

            var ui = Scenes.child(go, "marisa_UI", typeof(RectTransform), typeof(Canvas));
            starter.press_progressBar = Scenes.child(ui, "press_bar", typeof(RectTransform)).AddComponent<Image>();
            // the bar starts empty; the Shift test reads 0.5 from it after 0.5 s of holding and 0
            // again right after letting go.
            starter.press_progressBar.fillAmount = 0;
            var popup = starter.popup_window_UI_script = Scenes.child(ui, "popup", typeof(RectTransform), typeof(UI_moveable)).GetComponent<UI_moveable>();
            popup.UI = Scenes.child(popup.gameObject, "panel", typeof(RectTransform));
            popup.UI.SetActive(false);
            popup.damp_t = 0.05f;
            // the popup starts 100 below its place; the extra-topic test finds it at y 0 after
            // Alice has stood at the spot for 0.5 s.
            popup.start_pos = new Vector3(0, -100, 0);

            var root = starter.conversation_root = talk<MarisaConversationData_Root>("marisa_talk", -20, boxes);
            // firstData keeps the first box and the two lists start empty; the extra-topic test
            // fills them with the option line to replace and the list entry to use.
            root.firstData = root.first_conversation_data;
            root.replacable_dialoglineNum = new List<int>();
            root.usable_idx_in_list = new List<int>();
            var end = Scenes.child(go, "end", typeof(marisa_conversation_end));
            end.GetComponent<marisa_conversation_end>().manager = starter;
            var back = Scenes.child(go, "back", typeof(command_marisaJumpAdapter));
            back.GetComponent<command_marisaJumpAdapter>().jump_state = command_marisaJumpAdapter.state.jump_in;
            // every box gets end, back and cam, so the bye lines appended to any of these boxes
            // find the objects they name.
            foreach (Transform b in root.transform) b.GetComponent<ConversationData>().callback_funcs.AddRange(new[] { end, back, cam });
            root.gameObject.SetActive(false);
        });
        return starter;
    }

    /// <summary>
    /// appends the bye lines with {0} filled by the box name: lines("marisa_bye", "See you") gives
    /// "See you", "callback-marisa_bye-end-x", "callback-marisa_bye-back-x",
    /// "callback-marisa_bye-cam-x" and "inbuild-start_player".
    /// </summary>
    static string[] lines(string box, params string[] text) => text.Concat(bye.Select(l => string.Format(l, box))).ToArray();

    // Marisa's opening and her options box: three free lines for topics, then Bye, the question and a lock until a choice
    static (string, string[])[] marisa_boxes(params string[] opening) => new (string, string[])[] {
        ("marisa_start", new[] { "inbuild-skip-None" }.Concat(opening).Concat(new[] { "inbuild-jump_box-marisa_options-0" }).ToArray()),
        ("marisa_options", new[] { "inbuild-clear_buttons", "inbuild-skip-None", "inbuild-skip-None", "inbuild-skip-None",
            "inbuild-append_button-Bye-marisa_bye-0", "What shall we talk about?", "inbuild-add_talk_lock" }),
        ("marisa_bye", lines("marisa_bye", "See you")) };

    /// <summary>
    /// the label Texts under the list in child order; choose turns a label's position in this list
    /// into the index string detected_button_press takes.
    /// </summary>
    static List<Text> buttons(ConversationManager manager) => manager.buttonManager.Button_root.transform.GetChild(0).GetComponentsInChildren<Text>().ToList();

    static void choose(ConversationManager manager, string label)
    {
        // a label on no button gives index -1, so "-1" is passed.
        manager.buttonManager.detected_button_press(buttons(manager).FindIndex(t => t.text == label).ToString());
        // 2 s for the chosen box's first line to appear, then C moves past it, so a callback on
        // the following line has run before choose returns.
        Host.Run(2);
        Host.Press(KeyCode.C);
    }

    static void put(alice.FSM alice, float x)
    {
        // Alice stands at x on the floor height the tests use, then 0.5 s passes so the triggers
        // she now stands in can react; Enemies.put steps once instead.
        alice.transform.position = new Vector3(x, 0.75f, 0);
        Host.Run(0.5f);
    }

    /// <summary>
    /// each Marisa box ends on these: the end, back and cam callbacks in that order, then Alice is
    /// let go.
    /// </summary>
    static readonly string[] bye = { "callback-{0}-end-x", "callback-{0}-back-x", "callback-{0}-cam-x", "inbuild-start_player" };

    [Fact]
    public void c_beside_a_conversation_types_each_line_and_c_goes_on_until_it_closes()
    {
        World.new_game();
        var manager = dialogue();
        // a sign at x 0.3 with two plain lines and no inbuild or callback lines, so it shows each
        // line and ends after the last.
        Host.Build(() => talk<ConversationData_Root>("sign", 0.3f, ("start", new[] { "Hello there", "Bye" })));

        // the first C opens the sign Alice stands beside; after 0.2 s the line is part-typed, so
        // the shown text is a non-empty prefix shorter than 5 letters.
        Host.Press(KeyCode.C);
        Host.Run(0.2f);
        string shown = manager.dialogueText.text;
        Assert.True(manager.dialogueBox.activeSelf);
        Assert.True(shown.Length > 0 && shown.Length < 5 && "Hello there".StartsWith(shown));
        // C while a line is still typing completes it rather than moving on.
        Host.Press(KeyCode.C);
        Assert.Equal("Hello there", manager.dialogueText.text);
        // C on a finished line goes to the next one.
        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.Equal("Bye", manager.dialogueText.text);

        // C on the last line ends the talk: the panel hides, the manager is no longer in use and
        // Alice can interact again.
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
        command_talk_lock release = null;
        Host.Build(() =>
        {
            release = Scenes.child(null, "release", typeof(command_talk_lock)).GetComponent<command_talk_lock>();
            release.unlock = true;
            root = talk<ConversationData_Root>("sign", 5, ("start", new[] {
                "inbuild-change_speaker_name-Marisa", "inbuild-pause_player", "inbuild-jump_direct-4", "never", "inbuild-jump_box-second-1" }),
                ("second", new[] { "never", "callback-second-flag-x", "Line two", "inbuild-add_talk_lock", "inbuild-release_talk_lock",
                "inbuild-start_player", "inbuild-wait_a_click", "inbuild-exit", "never" }));
            var flag = Scenes.child(root.gameObject, "flag", typeof(command_add_event)).GetComponent<command_add_event>();
            flag.event_name = "met_marisa";
            flag.event_fin_state = 1;
            box(root, "second").callback_funcs.Add(flag.gameObject);
        });

        // one step passes before the root is started directly by execute, with no C press.
        Host.Step();
        root.execute();
        Host.Run(2);
        Assert.Equal("Marisa", manager.nameText.text);
        Assert.Equal("Line two", manager.dialogueText.text);
        Assert.Equal(1, event_recorder.getEventStatus("met_marisa"));
        Assert.Equal(State.pause, alice.currentState_name);
        // pause_player holds: with D held for 0.3 s Alice stays at x 0, to 2 places.
        Host.Hold(KeyCode.D);
        Host.Run(0.3f);
        Assert.Equal(0, alice.transform.position.x, 2);

        // the talk lock holds the line until something outside releases it
        Host.Press(KeyCode.C);
        // the lock line has run, so neither C moves on from "Line two".
        Host.Press(KeyCode.C);
        Assert.Equal("Line two", manager.dialogueText.text);
        // a command_talk_lock with unlock set lifts the lock from outside the conversation.
        release.execute();
        // this C runs release_talk_lock and start_player, so Alice leaves pause, then stops at
        // wait_a_click with the manager still in use.
        Host.Press(KeyCode.C);
        Assert.NotEqual(State.pause, alice.currentState_name);
        Assert.True(manager.in_use);
        // this click passes wait_a_click and exit closes the box; "Line two" stays as the last
        // text shown.
        Host.Press(KeyCode.C);
        Host.Run(0.5f);
        Assert.False(manager.dialogueBox.activeSelf);
        Assert.Equal("Line two", manager.dialogueText.text);
        // D is still held, so Alice walked right past x 1 once start_player freed her.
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
            ("tea", new[] { "Tea it is" }), ("cake", new[] { "never", "inbuild-clear_buttons", "inbuild-append_button-More-tea-0", "Cake it is" })));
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
            // only Cake, marked grey, has red 0.5; the rest are white at 1.
            Assert.Equal(i == 1 ? 0.5f : 1, button.GetChild(0).GetComponent<Text>().color.r);
            // slots sit 40 apart around the centre: i from 0 to 3 gives y 60, 20, -20 and -60.
            Assert.Equal((1.5f - i) * 40, ((RectTransform)button).anchoredPosition.y);
        }
        // the lock keeps "Which one?" up through a C; only a button press leaves it.
        Host.Press(KeyCode.C);
        Assert.Equal("Which one?", manager.dialogueText.text);

        manager.buttonManager.detected_button_press("1");
        Host.Run(2);
        Assert.Equal("Cake it is", manager.dialogueText.text);
        Assert.True(list.GetChild(0).gameObject.activeSelf);
        Assert.Equal("More", list.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // clear_buttons hid slots 1 to 3, and More reused slot 0.
        Assert.All(new[] { 1, 2, 3 }, i => Assert.False(list.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void holding_shift_fills_the_bar_and_calls_marisa_out_beside_alice_until_bye_sends_her_back()
    {
        var alice = World.new_game();
        var manager = dialogue();
        // one box: a skip, "Hi Alice", then the bye lines, so ending it sends her back.
        var starter = marisa(("hello", lines("hello", "inbuild-skip-None", "Hi Alice")));
        Host.Build(() =>
        {
            // a 1 by 4 ground wall at x 2.5, to Alice's right, which blocks her coming out on that
            // side.
            var wall = Scenes.child(null, "wall").at(2.5f, 1);
            wall.layer = LayerMask.NameToLayer("ground");
            Scenes.box(wall, 1, 4);
        });
        var marisa_body = starter.marisa;
        var follow = camera_reference.instance.GetComponent<simple_follow>();

        // released early: Alice plays on
        Host.Hold(KeyCode.LeftShift);
        // half a second of Shift fills the bar to 0.5, checked to 1 place, and Alice is paused
        // while it fills.
        Host.Run(0.5f);
        Assert.Equal(0.5f, starter.press_progressBar.fillAmount, 1);
        Assert.Equal(State.pause, alice.currentState_name);
        Host.Release(KeyCode.LeftShift);
        Host.Run(0.1f);
        // letting go early empties the bar at once and frees Alice, with Marisa still hidden.
        Assert.Equal(0, starter.press_progressBar.fillAmount);
        Assert.NotEqual(State.pause, alice.currentState_name);
        Assert.False(marisa_body.activeSelf);

        // held long enough: the wall on the right sends her out on the left, facing Alice, and she talks
        Host.Hold(KeyCode.LeftShift);
        // 1.2 s is past a full bar; later tests hold for 1.1 s, which also brings her out.
        Host.Run(1.2f);
        Host.Release(KeyCode.LeftShift);
        Assert.True(marisa_body.activeSelf);
        Assert.True(marisa_body.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.marisa_jump_out"));
        // mid-jump she is above y 1 and the camera has stopped following Alice.
        Assert.True(marisa_body.transform.position.y > 1);
        Assert.False(follow.follow_character);
        Host.Run(1);
        Vector3 center = alice.transform.GetChild(0).position;
        // she lands 2 left of Alice's centre at its height, the side away from the wall.
        Assert.Equal(center.x - 2, marisa_body.transform.position.x, 2);
        Assert.Equal(center.y, marisa_body.transform.position.y, 2);
        // a negative x scale is how she faces Alice from the left here.
        Assert.True(marisa_body.transform.localScale.x < 0);
        Assert.True(marisa_body.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.marisa_talk"));
        Assert.Equal("Hi Alice", manager.dialogueText.text);
        Assert.Equal(State.pause, alice.currentState_name);

        Host.Press(KeyCode.C);
        // C ends "Hi Alice" and the bye lines run: 0.3 s in she is still out, jumping back, and by
        // 0.8 s she is gone, the panel closed, the camera following and Alice free.
        Host.Run(0.3f);
        Assert.True(marisa_body.activeSelf);
        Host.Run(0.5f);
        Assert.False(marisa_body.activeSelf);
        Assert.False(manager.dialogueBox.activeSelf);
        Assert.True(follow.follow_character);
        Assert.NotEqual(State.pause, alice.currentState_name);
        // checkIfCanTalk is true again, so another call is allowed.
        Assert.True(starter.checkIfCanTalk());

        // walls on both sides: no room to jump, so she talks unseen, and comes out the next time there is room
        GameObject left = null;
        Host.Build(() =>
        {
            // a second ground wall at the very spot she landed, 2 left of Alice's centre, so
            // neither side has room.
            left = Scenes.child(null, "left_wall").at(alice.transform.GetChild(0).position.x - 2, 1);
            left.layer = LayerMask.NameToLayer("ground");
            Scenes.box(left, 1, 4);
        });
        Host.Hold(KeyCode.LeftShift);
        Host.Run(1.2f);
        Host.Release(KeyCode.LeftShift);
        Host.Run(1);
        // with no room she stays hidden, yet the conversation still plays.
        Assert.False(marisa_body.activeSelf);
        Assert.Equal("Hi Alice", manager.dialogueText.text);
        Host.Press(KeyCode.C);
        Host.Run(0.8f);
        // removing the left wall gives room again, and the next call brings her out.
        left.SetActive(false);
        Host.Hold(KeyCode.LeftShift);
        Host.Run(1.2f);
        Host.Release(KeyCode.LeftShift);
        Assert.True(marisa_body.activeSelf);
    }

    [Fact]
    public void marisa_offers_the_unlocked_topics_greys_the_finished_and_records_a_chosen_one()
    {
        World.new_game();
        var manager = dialogue();
        // the opening is a single callback line that fires the object called topics, the chooser
        // added below to marisa_start's list.
        var starter = marisa(marisa_boxes("callback-marisa_start-topics-x"));
        Host.Build(() =>
        {
            var chooser = Scenes.child(starter.gameObject, "topics", typeof(MarisaTopicChooser)).GetComponent<MarisaTopicChooser>();
            chooser.select_topic_box = box(starter.conversation_root, "marisa_options");
            // the option lines the chooser may fill with topic buttons: the three skip slots of
            // marisa_boxes.
            chooser.avaiable_indexes = new List<int> { 1, 2, 3 };
            chooser.topic_roots = new List<Transform>();
            MarisaTopicContainer former = null;
            foreach (var level in new[] { new[] { "Rain", "Sun" }, new[] { "Moon" } })
            {
                var container = Scenes.child(chooser.gameObject, "level", typeof(MarisaTopicContainer)).GetComponent<MarisaTopicContainer>();
                container.formerContainer = former;
                // each container links to the one before it; with least_TopicUnlockNeeded 1,
                // Moon's level shows only after one topic of the first level is done.
                container.least_TopicUnlockNeeded = 1;
                chooser.topic_roots.Add((former = container).transform);
                foreach (var name in level)
                {
                    var topic = Scenes.child(container.gameObject, "topic_" + name, typeof(MarisaTopicInfo), typeof(ConversationData));
                    topic.GetComponent<MarisaTopicInfo>().button_text = name;
                    topic.GetComponent<ConversationData>().dialogueLines = new[] { name + " talk", $"callback-topic_{name}-topic_{name}-x", "inbuild-jump_box-marisa_start-1" };
                    // the topic object is its own callback target, named topic_<name> to match the
                    // callback line above.
                    topic.GetComponent<ConversationData>().callback_funcs = new List<GameObject> { topic };
                }
            }
            starter.conversation_root.random_talk_loader = chooser;
            box(starter.conversation_root, "marisa_start").callback_funcs.Add(chooser.gameObject);
        });

        Host.Hold(KeyCode.LeftShift);
        Host.Run(1.1f);
        Host.Release(KeyCode.LeftShift);
        Host.Run(2);
        // at first only the first level shows, beside Bye; the labels are sorted, since the test
        // fixes no button order.
        Assert.Equal(new[] { "Bye", "Rain", "Sun" }, buttons(manager).Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).OrderBy(t => t));

        choose(manager, "Rain");
        Assert.Equal(1, event_recorder.getEventStatus("topic_Rain"));
        // a topic not chosen reads -1, the value of an unknown flag.
        Assert.Equal(-1, event_recorder.getEventStatus("topic_Sun"));
        var shown = buttons(manager).Where(t => t.gameObject.activeInHierarchy).ToList();
        // after Rain, Moon is unlocked and the finished Rain is still offered, now grey at red
        // 0.5.
        Assert.Equal(new[] { "Bye", "Moon", "Rain", "Sun" }, shown.Select(t => t.text).OrderBy(t => t));
        Assert.All(shown, t => Assert.Equal(t.text == "Rain" ? 0.5f : 1, t.color.r));
    }

    [Fact]
    public void a_spot_with_an_extra_topic_slides_the_popup_and_adds_its_button_until_the_talk_ends()
    {
        var alice = World.new_game();
        var manager = dialogue();
        var starter = marisa(marisa_boxes());
        var root = starter.conversation_root;
        root.optionData = box(root, "marisa_options");
        root.replacable_dialoglineNum.Add(3);
        root.usable_idx_in_list.Add(0);
        Host.Build(() =>
        {
            var spot = Scenes.child(null, "ghost_story", typeof(extra_conversation_with_marisa), typeof(MarisaExtenalConversation_button)).at(3, 1);
            Scenes.box(spot, 2, 2, true);
            var data = spot.GetComponent<extra_conversation_with_marisa>();
            // the spot's own lines end with the bye lines under its own name.
            data.dialogueLines = lines("ghost_story", "Ghosts are real");
            // it shares marisa_bye's callback list, the same list object, so its end, back and cam
            // callbacks resolve.
            data.callback_funcs = box(root, "marisa_bye").callback_funcs;
            var button = spot.GetComponent<MarisaExtenalConversation_button>();
            button.button_text = "Ghosts";
            button.all_data = new List<ConversationData> { data };
            button.starting_data = data;
        });
        var popup = starter.popup_window_UI_script.UI;

        // standing at the spot shows the popup, slid up from -100 to y 0 within 0.5 s.
        put(alice, 3);
        Assert.True(popup.activeSelf);
        Assert.Equal(0, ((RectTransform)popup.transform).anchoredPosition.y, 0);
        // walking off to x 6 hides it, and coming back shows it again.
        put(alice, 6);
        Assert.False(popup.activeSelf);
        put(alice, 3);
        Assert.True(popup.activeSelf);

        Host.Hold(KeyCode.LeftShift);
        Host.Run(1.1f);
        Host.Release(KeyCode.LeftShift);
        Host.Run(2);
        Assert.False(popup.activeSelf);
        Assert.Equal(new[] { "Ghosts", "Bye" }, buttons(manager).Where(t => t.gameObject.activeInHierarchy).Select(t => t.text));
        choose(manager, "Ghosts");
        // its first line shows, then the bye lines end the talk within 1 s.
        Assert.Equal("Ghosts are real", manager.dialogueText.text);
        Host.Run(1);
        Assert.False(manager.dialogueBox.activeSelf);
        Assert.Equal("inbuild-skip-None", root.optionData.dialogueLines[3]);
        Assert.Empty(root.conversationBoxIndexer);
    }

    [Fact]
    public void a_command_calls_marisa_out_for_another_conversation_and_her_adapter_jumps_her_back_and_out()
    {
        var alice = World.new_game();
        var manager = dialogue();
        var starter = marisa(marisa_boxes());
        command_marisaJumpAdapter out_left = null;
        marisa_conversation_external call = null;
        Host.Build(() =>
        {
            // a shout root at x 10 whose last line calls back "back", the starter's jump_in
            // adapter added below.
            var root = talk<ConversationData_Root>("shout", 10, ("shout", new[] { "Over here!", "callback-shout-back-x" }));
            box(root, "shout").callback_funcs.Add(starter.transform.Find("back").gameObject);
            call = Scenes.child(null, "call_marisa", typeof(marisa_conversation_external)).GetComponent<marisa_conversation_external>();
            // replaced_stater sets the conversation this call plays in place of Marisa's own
            // opening.
            call.replaced_stater = root;
            out_left = Scenes.child(null, "marisa_out", typeof(command_marisaJumpAdapter)).GetComponent<command_marisaJumpAdapter>();
            out_left.jump_out_dir = -1;
            out_left.flip_to_left = true;
        });
        var marisa_body = starter.marisa.transform;
        Host.Step();

        call.execute();
        Host.Run(1.5f);
        // with no wall on either side she lands 2 right of Alice's centre.
        Assert.Equal(alice.transform.GetChild(0).position.x + 2, marisa_body.position.x, 2);
        Assert.Equal("Over here!", manager.dialogueText.text);
        Host.Press(KeyCode.C);
        Host.Run(1);
        // the back callback jumps her in; after 1 s she is hidden and the panel closed.
        Assert.False(marisa_body.gameObject.activeSelf);
        Assert.False(manager.dialogueBox.activeSelf);

        // out_left has jump_out_dir -1 and flip_to_left set: she lands 2 left of centre with a
        // positive x scale.
        out_left.execute();
        Host.Run(1);
        Assert.Equal(alice.transform.GetChild(0).position.x - 2, marisa_body.position.x, 2);
        Assert.True(marisa_body.localScale.x > 0);
    }

    [Fact]
    public void progress_flags_only_go_up_read_minus_one_unknown_and_load_back_from_their_record()
    {
        var alice = World.new_game();
        command_add_event gate = null;
        command_unlockSkill unlock = null;
        Host.Build(() =>
        {
            // a note at x 0.3 that sets gate to 1 when Alice presses C beside it.
            var note = Scenes.child(null, "note", typeof(add_event_interact)).at(0.3f, 1).GetComponent<add_event_interact>();
            Scenes.box(note.gameObject, 1, 2, true);
            note.event_name = "gate";
            note.event_status = 1;
            gate = Scenes.child(null, "open_gate", typeof(command_add_event)).GetComponent<command_add_event>();
            gate.event_name = "gate";
            // a command that sets gate to 2.
            gate.event_fin_state = 2;
            unlock = Scenes.child(null, "learn", typeof(command_unlockSkill)).GetComponent<command_unlockSkill>();
            unlock.new_skill_name = "switch_attack";
            // the skill packs Alice reloads, holding no skills here, and their choosing UI
            var ui = Scenes.child(null, "skill_UI", typeof(RectTransform), typeof(skill_choose_UI));
            Scenes.child(ui, "skills", typeof(RectTransform));
            var packs = Scenes.child(null, "skill_packs");
            alice.static_parameter.minion_cast_script = Scenes.child(packs, "minion", typeof(skill_pack)).GetComponent<skill_pack>();
            alice.static_parameter.skill_cast_script = Scenes.child(packs, "quick", typeof(quick_cast_pack)).GetComponent<quick_cast_pack>();
            alice.static_parameter.minion_cast_script.UI_controller = alice.static_parameter.skill_cast_script.UI_controller = ui.GetComponent<skill_choose_UI>();
        });

        // an unknown flag reads -1.
        Assert.Equal(-1, event_recorder.getEventStatus("gate"));
        Host.Press(KeyCode.C);
        Assert.Equal(1, event_recorder.getEventStatus("gate"));
        gate.execute();
        // pressing C at the note again leaves gate at 2: the note's 1 does not lower it.
        Host.Press(KeyCode.C);
        Assert.Equal(2, event_recorder.getEventStatus("gate"));
        Assert.False(alice.parameter.switch_attack_unlocked);
        unlock.execute();
        // the unlock sets Alice's switch_attack_unlocked and, as read below, also records
        // switch_attack as 1.
        Assert.True(alice.parameter.switch_attack_unlocked);

        string record = event_recorder.instance_script.getSerialized();
        // the live record is swapped for an empty one, so the two values read next can only come
        // from the serialized string.
        event_recorder.event_data = new SerializableDictionary<string, int>();
        event_recorder.instance_script.loadSerialized(record);
        Assert.Equal(2, event_recorder.getEventStatus("gate"));
        Assert.Equal(1, event_recorder.getEventStatus("switch_attack"));
    }
}
