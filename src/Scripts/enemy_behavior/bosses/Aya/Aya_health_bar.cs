/*
 * Each frame sets a UI fill to the enemy's health over maxhp, and a second fill trails behind to
 * show recent damage.
 */
using UnityEngine;
using UnityEngine.UI;
public class Aya_health_bar : MonoBehaviour
{
    public Image hp_image;
    public Image hp_effect_image;
    public enemy_AI chen_script;
    float hp;
    [SerializeField] public float maxhp;
    [SerializeField] private float hurt_speed = 0.005f;
    void Start()
    {

    }

    void Awake()
    {
    }
    void Update()
    {
        hp_image.fillAmount = chen_script.superclass_base_parameter.health / maxhp;
        if (hp_effect_image.fillAmount > hp_image.fillAmount)
        {
            // The scaling keeps the drain rate independent of frame rate: hurt_speed 0.005 with
            // fixedDeltaTime 0.02 drains 0.25 of the bar per second.
            hp_effect_image.fillAmount -= hurt_speed * Time.deltaTime / Time.fixedDeltaTime; // hurt_speed drains per physics step
        }
        else
        {
            // When health rises or the trailing bar has caught up, it snaps to the current fill.
            hp_effect_image.fillAmount = hp_image.fillAmount;
        }
    }
}
