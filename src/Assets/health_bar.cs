using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// hp_image jumps to current health; hp_effect_image drains down to it afterwards as a trailing
/// damage effect.
/// </summary>
public class health_bar : MonoBehaviour
{

    public Image hp_image;
    public Image hp_effect_image;
    public alice.FSM player_script;
    private float hp;
    [SerializeField] float maxhp;
    [SerializeField] float hurt_speed = 0.005f;

    // Start is called before the first frame update
    void Start()
    {
        player_script.parameter.health = player_script.parameter.max_health;
    }

    // Update is called once per frame
    void Update()
    {
        hp_image.fillAmount = player_script.parameter.health / player_script.parameter.max_health;
        if (hp_effect_image.fillAmount > hp_image.fillAmount)
        {
            hp_effect_image.fillAmount -= hurt_speed * Time.deltaTime / Time.fixedDeltaTime; // hurt_speed drains per physics step
        }
        else
        {
            // Healing snaps the trailing bar up at once; only drops are animated.
            hp_effect_image.fillAmount = hp_image.fillAmount;
        }
    }
}
