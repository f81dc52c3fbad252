/*
 * Inspector-set data for one music track: cover sprite, track name, author and license text.
 */
using UnityEngine;

public class music_info_container : MonoBehaviour
{
    public Sprite music_image;
    public string music_name;
    public string author;
    public string license;
}
