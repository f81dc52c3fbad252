/*
 * Sets the color of the SpriteRenderer sp to new_color when executed.
 */
using UnityEngine;

public class command_changeSpriteColor : MonoBehaviour, command
{
    public Color new_color;
    public SpriteRenderer sp;
    public void execute()
    {
        sp.color = new_color;
    }
}
