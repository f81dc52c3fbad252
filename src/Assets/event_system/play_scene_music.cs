/// <summary>
/// Switches the scene music to new_scene_music, as either an event action or a command.
/// </summary>
public class play_scene_music : event_action ,command
{
    public string new_scene_music;
    public override void act()
    {
        common_sound_reference.instance.play_scene_music(new_scene_music);
    }

    public void execute()
    {
        act();
    }
}
