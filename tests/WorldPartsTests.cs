/*
 * Tests that build small scenes of the game's parts in code, drive them through Host frame by
 * frame, and check what the parts did to positions, sprites, sounds and shared state. Each test
 * starts from World.reset or World.new_game, so static records, the interact lock and the save
 * folder begin empty. Objects are made inside Host.Build, and a Host.Step or Host.Run follows
 * before the first check so their start-up code has run. The helpers obj, mover, door_lock, room,
 * sounds and track assemble fixtures, while move and put teleport an object and advance time so
 * triggers and cameras can react.
 */
using System;
using UnityEngine;
using Xunit;

// keys and locks, cameras, sound, backgrounds and the small UI parts
public class WorldPartsTests
{
    /// <summary>
    /// Makes a root object (no parent) carrying the given components and places it at x, y through
    /// at.
    /// </summary>
    static GameObject obj(string name, float x, float y, params Type[] components) => Scenes.child(null, name, components).at(x, y);

    // something that moves into triggers: a kinematic body with a box
    static GameObject mover(string name, float x, float y, string tag = "Untagged", string layer = "Default")
    {
        // Kinematic so the body neither falls nor gets pushed, yet still reports trigger contacts;
        // its 0.5 box is passed no trigger flag, unlike the trigger boxes on keys and rooms.
        var g = obj(name, x, y, typeof(Rigidbody2D));
        g.GetComponent<Rigidbody2D>().isKinematic = true;
        g.tag = tag;
        g.layer = LayerMask.NameToLayer(layer);
        Scenes.box(g, 0.5f, 0.5f);
        return g;
    }

    /// <summary>
    /// Teleports rather than moves, then lets time pass so trigger enter and exit callbacks fire
    /// and any easing can progress.
    /// </summary>
    static void move(GameObject g, float x, float y, float seconds = 0.1f)
    {
        g.transform.position = new Vector3(x, y, 0);
        Host.Run(seconds);
    }

    // a lock whose children are its keys, and the door it slides between two marks
    static locks door_lock(float x, params Type[] key_types)
    {
        // The door starts on locked_position at y 3, and unlock_position is 3 above it, so door_y
        // reads 3 when shut and 6 when open.
        var l = obj("lock", x, 0, typeof(locks)).GetComponent<locks>();
        l.controlled_door = obj("door", x, 3);
        l.locked_position = obj("locked_position", x, 3);
        l.unlock_position = obj("unlock_position", x, 6);
        for (int i = 0; i < key_types.Length; i++)
        {
            // Key i sits 4 units further right than key i-1, which is why boxes dropped at x 0 and
            // x 4 land on keys 0 and 1; each type passed must derive from keys for the cast to
            // hold.
            var key = (keys)Scenes.child(l.gameObject, "key" + i, typeof(SpriteRenderer)).at(i * 4, 0).AddComponent(key_types[i]);
            Scenes.box(key.gameObject, 1, 1, true);
            key.unlockable_tags.Add("box");
            // Fresh sprites give each state a distinct object, so Assert.Same can tell which one
            // the renderer shows.
            key.activated_image = new Sprite();
            key.unactivated_image = new Sprite();
        }
        return l;
    }

    /// <summary>
    /// Keys are found by child order, which matches the order door_lock created them.
    /// </summary>
    static keys key(locks l, int i) => l.transform.GetChild(i).GetComponent<keys>();
    static float door_y(locks l) => l.controlled_door.transform.position.y;

    [Fact]
    public void keys_light_while_a_box_stands_on_them_and_all_lit_slide_the_door_open()
    {
        World.reset();
        locks l = null;
        GameObject box1 = null, box2 = null;
        Host.Build(() =>
        {
            l = door_lock(0, typeof(keys), typeof(keys));
            box1 = mover("box1", -10, 0, "box");
            box2 = mover("box2", -12, 0, "box");
        });
        // One step lets each key apply its unactivated sprite before anything touches it.
        Host.Step();
        Assert.Same(key(l, 0).unactivated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);

        // Only key 0 is lit here, so the door must stay at 3: all keys have to be lit before it
        // moves.
        move(box1, 0, 0, 1);
        Assert.True(key(l, 0).activated);
        Assert.Same(key(l, 0).activated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, door_y(l), 2);

        // With both keys lit the door eases toward 6, hence the looser 0.15 tolerance instead of
        // exact decimal places.
        move(box2, 4, 0, 1);
        Assert.Equal(6, door_y(l), 0.15f);

        // Taking a box off unlights its key and the door eases back to the locked mark.
        move(box1, -10, 0, 1);
        Assert.False(key(l, 0).activated);
        Assert.Same(key(l, 0).unactivated_image, key(l, 0).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(3, door_y(l), 0.15f);
    }

    [Fact]
    public void a_hit_key_stays_lit_and_disappears_and_a_door_holder_unlocks_by_hand()
    {
        World.reset();
        locks l = null, held = null;
        GameObject bullet = null, player = null;
        door_holder holder = null;
        Host.Build(() =>
        {
            // A single key_hit key, so one hit is enough to open this lock.
            l = door_lock(0, typeof(key_hit));
            ((key_hit)key(l, 0)).time_to_disappear = 0.5f;
            bullet = mover("bullet", -10, 0, layer: "player_bullet");
            held = door_lock(20, typeof(keys));
            holder = obj("door_holder", 30, 0, typeof(SpriteRenderer), typeof(door_holder)).GetComponent<door_holder>();
            Scenes.box(holder.gameObject, 1, 1, true);
            holder.door = held.gameObject;
            holder.locked_sprite = new Sprite();
            holder.unlock_sprite = new Sprite();
            player = mover("player", 10, 0, "player");
        });
        Host.Step();

        // The bullet touches the key for 0.1 s and leaves 0.2 s later, about 0.3 s after the hit,
        // still under the 0.5 s time_to_disappear, so the key must stay lit and visible without
        // anything touching it.
        move(bullet, 0, 0);
        move(bullet, -10, 0, 0.2f);
        Assert.True(key(l, 0).activated);
        Assert.True(key(l, 0).GetComponent<SpriteRenderer>().enabled);
        // Another 0.3 s brings the total to about 0.6 s, past 0.5, so the key's renderer is off
        // while the door stays open.
        Host.Run(0.3f);
        Assert.False(key(l, 0).GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(6, door_y(l), 0.15f);

        Assert.Same(holder.locked_sprite, holder.GetComponent<SpriteRenderer>().sprite);
        // The player-tagged mover enters the holder's trigger at x 30, which swaps its sprite and
        // opens the held lock's door even though that lock's own key was never touched.
        move(player, 30, 0, 1);
        Assert.Same(holder.unlock_sprite, holder.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(6, held.controlled_door.transform.position.y, 0.15f);
    }

    /// <summary>
    /// Both read the camera of the level World.new_game loaded.
    /// </summary>
    static Transform cam => camera_reference.instance.transform;
    static float cam_size => camera_reference.instance.GetComponent<Camera>().orthographicSize;

    // a room camera: a trigger as wide as the view it shows
    static void room<T>(float x, float width, int priority) where T : Component
    {
        // The three room camera types are set up alike; priority is reached by reflection, so each
        // must have a public instance field of that exact name. The 8-tall trigger is centered at
        // y 3.
        Host.Build(() =>
        {
            var r = obj(typeof(T).Name, x, 3, typeof(T)).GetComponent<T>();
            Scenes.box(r.gameObject, width, 8, true);
            typeof(T).GetField("priority").SetValue(r, priority);
        });
    }

    /// <summary>
    /// A 0.1-unit distance tolerance; the message prints the actual value on failure.
    /// </summary>
    static void near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 0.1f, $"{actual} is not {expected}");

    /// <summary>
    /// One step after the teleport lets triggers register Alice's new position.
    /// </summary>
    static void put(alice.FSM alice, float x, float y = 0.75f)
    {
        alice.transform.position = new Vector3(x, y, 0);
        Host.Step();
    }

    [Fact]
    public void room_cameras_take_the_camera_by_priority_and_give_it_back_with_a_blend()
    {
        var alice = World.new_game();
        room<camera_controller_puzzel_room_ver2>(14, 12, 1);
        room<camera_controller_puzzel_room2_following_y_ver2>(18, 4, 2);

        // At x 10 Alice is only inside the first room, which spans 8 to 20; the second spans 16 to
        // 20.
        put(alice, 10);
        Host.Run(2);
        near(new Vector2(14, 3), cam.position);
        // At a 16:9 view, width 12 gives half-width 6, and 6 * 9 / 16 = 3.375; likewise width 4
        // gives 1.125 below.
        Assert.Equal(3.375f, cam_size, 1);

        // the higher room takes over and follows the ground under Alice in y, its offset scaled with the view: 1 * 1.125 / 5
        put(alice, 18);
        Host.Run(2);
        Assert.Equal(18, cam.position.x, 1);
        Assert.Equal(0.225f, cam.position.y, 1);
        Assert.Equal(1.125f, cam_size, 1);

        // Leaving the higher room returns the camera to the lower one that still contains Alice.
        put(alice, 10);
        Host.Run(2);
        near(new Vector2(14, 3), cam.position);

        // Outside every room, the camera blends back to following Alice: after 0.3 s it is caught
        // midway in both x and size.
        put(alice, 0);
        Host.Run(0.3f);
        Assert.InRange(cam.position.x, 3, 12);
        Assert.InRange(cam_size, 3.5f, 4.8f);
        // Once the blend ends the camera sits on Alice at x 0, one unit over her ground, at the
        // default size 5.
        Host.Run(2);
        Assert.Equal(0, cam.position.x, 1);
        Assert.Equal(1, cam.position.y, 1);
        Assert.Equal(5, cam_size, 1);

        // the older room camera eases the camera over to its room as well
        room<camera_controller_puzzel_room>(30, 6, 1);
        // x 30 is inside only the older room camera's trigger.
        put(alice, 30);
        Host.Run(2);
        near(new Vector2(30, 3), cam.position);
    }

    [Fact]
    public void camera_follows_alice_x_directly_and_y_smoothly_over_the_ground_and_a_command_hands_it_over()
    {
        var alice = World.new_game();
        command_use_cam_control command = null;
        Host.Build(() =>
        {
            var platform = obj("platform", 12, 1.5f);
            platform.layer = LayerMask.NameToLayer("ground");
            Scenes.box(platform, 4, 1);
            var view = obj("cutscene_view", 30, 4, typeof(camera_controller_direct), typeof(command_use_cam_control));
            Scenes.box(view, 8, 4, true);
            command = view.GetComponent<command_use_cam_control>();
            command.priority = 5;
        });
        // Walking right for 2 s; matching to 3 decimals shows x follows with no lag.
        Host.Hold(KeyCode.D);
        Host.Run(2);
        Assert.Equal(alice.transform.position.x, cam.position.x, 3);
        Assert.Equal(1, cam.position.y, 2);

        // a jump leaves the camera on the ground line
        Host.Release(KeyCode.D);
        Host.Press(KeyCode.W);
        Host.Run(0.2f);
        // Alice is airborne, yet the camera y stays one above the ground she left.
        Assert.True(alice.transform.position.y > 2);
        Assert.Equal(1, cam.position.y, 2);

        // ground 2 higher: the camera rises there smoothly
        put(alice, 12, 2.75f);
        // The platform's top is at 2, so the target is 3; a single step after the teleport leaves
        // y partway between the old and new heights.
        Assert.InRange(cam.position.y, 1.01f, 2.9f);
        Host.Run(1);
        Assert.Equal(3, cam.position.y, 1);

        // With priority 5, executing the command hands the camera to the view at 30, 4; width 8
        // gives half-width 4 and 4 * 9 / 16 = 2.25.
        command.execute();
        Host.Run(2);
        near(new Vector2(30, 4), cam.position);
        Assert.Equal(2.25f, cam_size, 1);
        // A second execute gives the camera back, and within 3 s it is on Alice at size 5 again.
        command.execute();
        Host.Run(3);
        Assert.Equal(alice.transform.position.x, cam.position.x, 1);
        Assert.Equal(5, cam_size, 1);
    }

    static T sound<T>(GameObject parent, string name, float length) where T : Component
    {
        var g = Scenes.child(parent, name, typeof(AudioSource));
        // The clip is set before the component is added, because Unity runs a new component's
        // Awake inside AddComponent.
        g.GetComponent<AudioSource>().clip = new AudioClip { length = length };
        return g.AddComponent<T>();
    }

    static AudioSource audio(Component c) => c.GetComponent<AudioSource>();

    // the package's sound object: the named sounds and the music panel that shows a track's info
    static common_sound_reference sounds()
    {
        var reference = obj("sound", 0, 0, typeof(common_sound_reference)).GetComponent<common_sound_reference>();
        // The track info panel stays up for 2 s, and start_pos (0, 100) is where it slides back to
        // when it hides.
        reference.persist_time = 2;
        var ui = Scenes.child(reference.gameObject, "music_UI", typeof(UI_moveable)).GetComponent<UI_moveable>();
        ui.UI = Scenes.child(ui.gameObject, "panel", typeof(RectTransform));
        ui.damp_t = 0.1f;
        ui.start_pos = new Vector3(0, 100, 0);
        reference.music_UI = ui;
        reference.music_image = Scenes.child(ui.UI, "image", typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>();
        reference.music_name = Scenes.child(ui.UI, "name", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>();
        reference.author_name = Scenes.child(ui.UI, "author", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>();
        reference.license = Scenes.child(ui.UI, "license", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>();
        return reference;
    }

    static SceneSound track(GameObject parent, string name, float length)
    {
        var t = sound<SceneSound>(parent, name, length);
        // The info container supplies the name and author text the music panel shows.
        var info = t.gameObject.AddComponent<music_info_container>();
        info.music_name = name;
        info.author = "author of " + name;
        return t;
    }

    [Fact]
    public void named_sounds_play_and_stop_and_a_cooldown_sound_refuses_to_play_too_soon()
    {
        World.reset();
        sound_simple hit = null;
        sound_with_cooldown step = null;
        scene_sound bank = null;
        SoundContainer container = null;
        Host.Build(() =>
        {
            var reference = sounds();
            hit = sound<sound_simple>(reference.gameObject, "hit", 1);
            // With a 1 s clip, start_por 0.25 should start playback at 0.25 s.
            hit.start_por = 0.25f;
            step = sound<sound_with_cooldown>(reference.gameObject, "step", 1);
            step.cooldown = 0.5f;
            bank = obj("chen_sounds", 0, 0, typeof(scene_sound)).GetComponent<scene_sound>();
            sound<sound_simple>(bank.gameObject, "roar", 1);
            container = obj("elf", 0, 0, typeof(SoundContainer)).GetComponent<SoundContainer>();
            container.sound_mounting_points.Add(Scenes.child(container.gameObject, "voice").transform);
            container.sound_mounting_points.Add(Scenes.child(container.gameObject, "weapon").transform);
            sound<sound_simple>(container.sound_mounting_points[1].gameObject, "slash", 1);
        });
        Host.Step();

        var sound_reference = common_sound_reference.instance;
        sound_reference.play_music("hit");
        Assert.True(audio(hit).isPlaying);
        Assert.Equal(0.25f, audio(hit).time, 3);
        sound_reference.stop_music("hit");
        Assert.False(audio(hit).isPlaying);

        // The second call comes 0.3 s after the first, inside the 0.5 s cooldown, so it is refused
        // and playback keeps running from about 0.3 s.
        sound_reference.play_music("step");
        Host.Run(0.3f);
        sound_reference.play_music("step");
        Assert.Equal(0.3f, audio(step).time, 1);
        Host.Run(0.3f);
        // About 0.6 s after the first play the cooldown has passed, so this call restarts the clip
        // from 0.
        sound_reference.play_music("step");
        Assert.Equal(0, audio(step).time, 3);

        // scene_sound finds the sound by the name of its child object.
        bank.play_music("roar");
        Assert.True(audio(bank.transform.GetChild(0)).isPlaying);
        bank.stop_music("roar");
        Assert.False(audio(bank.transform.GetChild(0)).isPlaying);

        var slash = audio(container.sound_mounting_points[1].GetChild(0));
        Assert.True(container.exists("slash"));
        // weapon is a mounting point, not a sound under it, so exists finds nothing by that name.
        Assert.False(container.exists("weapon"));
        container.play_sound("slash");
        Assert.True(slash.isPlaying);
        container.stop_sound("slash");
        Assert.False(slash.isPlaying);
    }

    [Fact]
    public void scene_music_switches_tracks_shows_their_info_for_a_while_and_a_group_loops_its_tracks_by_weight()
    {
        World.reset();
        common_sound_reference reference = null;
        SceneSound forest = null, day = null, night = null;
        SoundGroup cave = null;
        Host.Build(() =>
        {
            reference = sounds();
            // a group that finds its tracks itself, over weights the Inspector still holds
            cave = sound<SoundGroup>(reference.gameObject, "cave_BGM", 0);
            // auto_initialization has the group gather its child tracks itself, so its sound_ls is
            // left empty here.
            cave.auto_initialization = true;
            cave.sound_play_preference.AddRange(new[] { 1f, 1 });
            track(cave.gameObject, "drip", 3);
            track(cave.gameObject, "wind", 3);
            forest = track(reference.gameObject, "forest_BGM", 90);
            var group = sound<SoundGroup>(reference.gameObject, "mountain_BGM", 0);
            day = track(group.gameObject, "day", 3);
            night = track(group.gameObject, "night", 3);
            group.sound_ls.AddRange(new sound[] { day, night });
            // Weights 0 and 1 make night the only track the group can choose.
            group.sound_play_preference.AddRange(new[] { 0f, 1 });
            group.looping = true;
        });
        Host.Step();
        var panel = (RectTransform)reference.music_UI.UI.transform;

        // After 1 s the panel shows the track's name and has slid in to the origin.
        reference.play_scene_music("forest_BGM");
        Host.Run(1);
        Assert.True(audio(forest).isPlaying);
        Assert.Equal("forest_BGM", reference.music_name.text);
        Assert.True(panel.gameObject.activeSelf);
        near(Vector2.zero, panel.anchoredPosition);
        // At 3 s in total, past persist_time 2, the panel is hidden and back at its start
        // position.
        Host.Run(2);
        Assert.False(panel.gameObject.activeSelf);
        near(new Vector2(0, 100), panel.anchoredPosition);

        // Switching scene music stops the forest track and shows the new track's info again.
        reference.play_scene_music("mountain_BGM");
        Host.Run(0.5f);
        Assert.False(audio(forest).isPlaying);
        Assert.False(audio(day).isPlaying);
        Assert.True(audio(night).isPlaying);
        Assert.Equal("author of night", reference.author_name.text);
        Assert.True(panel.gameObject.activeSelf);

        // the only track with weight ends and plays again
        Host.Run(3);
        // The 3 s night track ended about 3.5 s after starting and, with looping on, began again,
        // so its time is early in the clip.
        Assert.True(audio(night).isPlaying);
        Assert.InRange(audio(night).time, 0.2f, 1);

        // There is no assertion here: ten plays over auto-found tracks must only finish without
        // throwing.
        for (int i = 0; i < 10; i++) cave.Play_music();
    }

    [Fact]
    public void background_tiles_scroll_with_the_camera_and_drift_on_their_own()
    {
        World.reset();
        GameObject camera = null, tile = null;
        Host.Build(() =>
        {
            camera = obj("camera", 0, 0);
            tile = obj("tile", 0, 2, typeof(SpriteRenderer));
            tile.transform.localScale = new Vector3(4, 1, 1);
            var rolling = tile.AddComponent<rolling_background>();
            rolling.cam = camera;
            rolling.parallelEffect = 0.5f;
            rolling.self_move_speed = 1;
        });
        // With the camera at 0 only the drift of 1 unit per second moves the tile, so x equals the
        // elapsed time and y keeps 2.
        Host.Run(1);
        Assert.Equal(Time.time, tile.transform.position.x, 3);
        Assert.Equal(2, tile.transform.position.y);

        // Moving the camera 3 adds 0.5 * 3 = 1.5 to x on top of the drift.
        camera.transform.position = new Vector3(3, 0, 0);
        Host.Step();
        Assert.Equal(1.5f + Time.time, tile.transform.position.x, 3);

        // far off, the tile steps by its length until it is back around the camera
        camera.transform.position = new Vector3(40, 0, 0);
        // The tile is 4 wide through its scale, so it must end within 4 of the camera at 40.
        Host.Run(0.2f);
        Assert.InRange(tile.transform.position.x - 40, -4, 4);
    }

    [Fact]
    public void a_scene_of_another_set_fades_its_background_in_and_the_other_out()
    {
        World.new_game();
        // The level's background manager keeps one child per background set; the forest set is
        // active in the first level.
        var manager = rolling_background_Manager.instance.transform;
        SpriteRenderer forest = manager.Find("forest").GetChild(0).GetComponent<SpriteRenderer>(),
            mountains = manager.Find("mountains").GetChild(0).GetComponent<SpriteRenderer>();
        Assert.True(forest.gameObject.activeSelf);
        Assert.False(mountains.gameObject.activeSelf);

        Host.Scene("Level2-1", Scenes.level1);
        // The camera's second child carries the scene_load used to move to Level2-1 at the entry
        // enter_by_CG1.
        camera_reference.instance.transform.GetChild(1).GetComponent<scene_load>().changeScene("Level2-1", "enter_by_CG1");
        Host.Run(0.6f);
        Assert.True(mountains.gameObject.activeSelf);
        Assert.InRange(mountains.color.a, 0.05f, 0.95f);
        Assert.InRange(forest.color.a, 0.05f, 0.95f);
        // After the fade the new set is fully opaque and the old one is deactivated, not just
        // transparent.
        Host.Run(1);
        Assert.Equal(1, mountains.color.a);
        Assert.False(forest.gameObject.activeSelf);
    }

    // a private [SerializeField] as the Inspector sets it
    static void serialized(object o, string field, object value)
        => o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, value);

    [Fact]
    public void video_bar_shows_the_progress_and_seeks_where_it_is_clicked_or_dragged()
    {
        World.reset();
        UnityEngine.Video.VideoPlayer video = null;
        VideoProgressBar bar = null;
        Host.Build(() =>
        {
            video = obj("video", 0, 0, typeof(UnityEngine.Video.VideoPlayer)).GetComponent<UnityEngine.Video.VideoPlayer>();
            // Frame 50 of 200 gives a fill of 0.25.
            video.frameCount = 200;
            video.frame = 50;
            var canvas = obj("canvas", 960, 540, typeof(RectTransform), typeof(Canvas));
            var g = Scenes.child(canvas, "progress", typeof(RectTransform)).at(0, -400);
            ((RectTransform)g.transform).sizeDelta = new Vector2(800, 20);
            g.AddComponent<UnityEngine.UI.Image>();
            bar = g.AddComponent<VideoProgressBar>();
            // BindingFlags.NonPublic | Instance finds only private fields declared on the object's
            // own type, so videoPlayer must be declared on VideoProgressBar itself.
            serialized(bar, "videoPlayer", video);
        });
        Host.Step();
        Assert.Equal(0.25f, bar.GetComponent<UnityEngine.UI.Image>().fillAmount);

        // The canvas sits at the screen's middle and the bar 400 below it, centered on 960, 140
        // and spanning x 560 to 1360; a click at 1160 is (1160 - 560) / 800 = 0.75 of the way,
        // frame 150.
        bar.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(1160, 140) });
        Assert.Equal(150, video.frame);
        // Dragging to the bar's left end, x 560, seeks to frame 0.
        bar.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(560, 140) });
        Assert.Equal(0, video.frame);
        // x 1000 is 440 / 800 = 0.55 along, frame 110; the fill reads this only after a step.
        bar.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(1000, 140) });
        Host.Step();
        Assert.Equal(0.55f, bar.GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
    }

    [Fact]
    public void world_helpers_give_the_player_angles_distances_the_mouse_the_interact_lock_and_random_numbers()
    {
        World.reset();
        GameObject alice = null;
        Host.Build(() =>
        {
            obj("world", 0, 0, typeof(world_reference));
            alice = obj("alice", 2, 1, typeof(alice_reference));
            Scenes.child(alice, "center").at(0, 0.5f);
            obj("camera", 10, 0, typeof(Camera)).tag = "MainCamera";
        });
        Host.Step();

        Assert.Same(alice, world_reference.get_player());
        // The player position is that of the center child, 0.5 above the player object.
        Assert.Equal(new Vector3(2, 1.5f, 0), world_reference.get_player_pos());

        // Angles are counted counterclockwise from +x and come back in 0 to 360, so (1, -1) gives
        // 315, not -45.
        Assert.Equal(45, world_reference.get_angle_by_vec(new Vector2(1, 1)), 3);
        Assert.Equal(180, world_reference.get_angle_by_vec(new Vector2(-2, 0)), 3);
        Assert.Equal(315, world_reference.get_angle_by_vec(new Vector2(1, -1)), 3);
        Assert.Equal(225, world_reference.get_angle_by_vec(new Vector2(-1, -1)), 3);
        // For a leftward velocity at 150 degrees the result is 150 - 180 = -30, shown as 330; with
        // false the rotation is always identity.
        Assert.Equal(30, world_reference.get_rotation_by_vel(new Vector2(Mathf.Sqrt(3), 1), true).eulerAngles.z, 3);
        Assert.Equal(330, world_reference.get_rotation_by_vel(new Vector2(-Mathf.Sqrt(3), 1), true).eulerAngles.z, 3);
        Assert.Equal(Quaternion.identity, world_reference.get_rotation_by_vel(new Vector2(1, 1), false));

        // z is left out: (0, 0, 5) to (3, 4, -5) measures sqrt(9 + 16) = 5, not sqrt(125).
        Assert.Equal(5, world_reference.dis_of_two(new Vector3(0, 0, 5), new Vector3(3, 4, -5)), 5);
        Assert.Equal(3, world_reference.dis_of_x(new Vector3(1, 9, 0), new Vector3(4, 0, 0)));
        // dis_of_x gives the absolute gap while offset_of_x keeps the sign of a.x - b.x: 1 - 4 =
        // -3.
        Assert.Equal(-3, world_reference.offset_of_x(new Vector3(1, 9, 0), new Vector3(4, 0, 0)));

        // 108 pixels right and 216 up of the screen's middle: 1 and 2 units off the camera at size 5
        Host.mouse_position = new Vector3(1068, 756, 0);
        Assert.Equal(new Vector3(11, 2, 0), world_reference.get_mouse_position());

        Assert.True(world_reference.availableForInteract());
        // The lock counts: two adds and one remove still leave it held, and only the last remove
        // frees it.
        world_reference.addInteractLock();
        world_reference.addInteractLock();
        world_reference.removeInteractLock();
        Assert.False(world_reference.availableForInteract());
        world_reference.removeInteractLock();
        Assert.True(world_reference.availableForInteract());

        // Two calls in a row are expected to give different values.
        Assert.NotEqual(world_reference.getRandomInt(), world_reference.getRandomInt());
    }

    [Fact]
    public void a_body_moved_by_testMoveRotation_turns_along_its_velocity()
    {
        World.reset();
        GameObject body = null;
        Host.Build(() =>
        {
            obj("world", 0, 0, typeof(world_reference));
            body = obj("projectile", 0, 0, typeof(Rigidbody2D), typeof(testMoveRotation));
            body.GetComponent<Rigidbody2D>().gravityScale = 0;
            // The negative x scale, with a rightward velocity, must come out positive after a
            // second.
            body.transform.localScale = new Vector3(-2, 2, 1);
            body.GetComponent<testMoveRotation>().wanted_vel = new Vector2(1, -1);
        });
        Host.Run(1);
        // 315 is the angle of (1, -1), the same value get_angle_by_vec returns for it.
        Assert.Equal(315, body.transform.eulerAngles.z, 2);
        near(new Vector2(1, -1), body.transform.position);
        Assert.Equal(new Vector3(2, 2, 1), body.transform.localScale);
    }

    [Fact]
    public void flip_helpers_face_their_target_the_way_asked_under_a_flipped_parent_too()
    {
        World.reset();
        GameObject parent = null;
        AutoFlipHelper auto = null;
        flip_helper helper = null;
        Host.Build(() =>
        {
            parent = obj("enemy", 0, 0);
            auto = Scenes.child(parent, "arrow", typeof(AutoFlipHelper)).GetComponent<AutoFlipHelper>();
            auto.transform.localScale = new Vector3(2, 2, 1);
            // This arrow faces right at a positive scale, the reverse of the flip_helper below.
            auto.originally_face_right = true;
            // this sprite faces left at a positive scale
            helper = Scenes.child(parent, "hit_effect", typeof(flip_helper)).GetComponent<flip_helper>();
        });
        Host.Step();

        // Each direction is tried under a normal and a mirrored parent; the lossy scale must come
        // out the same, so each helper cancels its parent's sign.
        foreach (float parent_x in new[] { 1f, -1 })
        {
            parent.transform.localScale = new Vector3(parent_x, 1, 1);
            foreach (bool to_left in new[] { true, false })
            {
                auto.flip(to_left);
                helper.flip(to_left);
                Assert.Equal(to_left ? -2 : 2, auto.transform.lossyScale.x);
                // The left-facing sprite ends at +1 to face left and -1 to face right, the reverse
                // of the arrow.
                Assert.Equal(to_left ? 1 : -1, helper.transform.lossyScale.x);
            }
        }
    }

    [Fact]
    public void names_made_unique_on_awake_and_the_console_overlay_keeps_the_newest_log_first()
    {
        World.reset();
        GameObject a = null, b = null, console = null;
        Host.Build(() =>
        {
            obj("world", 0, 0, typeof(world_reference));
            // Both objects start with the same name; awake must make them differ while keeping the
            // clip_ prefix.
            a = obj("clip", 0, 0, typeof(RenameOnAwake));
            b = obj("clip", 0, 0, typeof(RenameOnAwake));
            console = obj("console", 0, 0, typeof(DebugStuff.ConsoleToGUI));
        });
        Assert.StartsWith("clip_", a.name);
        Assert.StartsWith("clip_", b.name);
        Assert.NotEqual(a.name, b.name);

        // The console keeps its text in a private static field, read here by reflection.
        var shown = typeof(DebugStuff.ConsoleToGUI).GetField("myLog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        Debug.Log("first");
        Debug.Log("second");
        Host.Step();
        // Newest entries go first, each on its own line.
        Assert.StartsWith("second\nfirst\n", (string)shown.GetValue(null));
        // A 6000-character entry leaves the kept text cut to exactly 4000 characters.
        Debug.Log(new string('x', 6000));
        Assert.Equal(4000, ((string)shown.GetValue(null)).Length);
        // With the console object inactive, new log entries are no longer recorded.
        console.SetActive(false);
        Debug.Log("hidden");
        Assert.DoesNotContain("hidden", (string)shown.GetValue(null));
    }
}
