using UnityEngine;
using UnityEngine.UI;

public class Chen_health_bar : MonoBehaviour
{
    public Image hp_image;
    public Image hp_effect_image;
    public Chen_AI chen_script;
    float hp;
    [SerializeField] private float maxhp;
    [SerializeField] private float hurt_speed = 0.005f;
    // Start is called before the first frame update
    void Start()
    {
        // maxhp is read once at Start, so the bar treats Chen's health at that moment as full.
        maxhp = chen_script.parameter.health;
    }

    // Update is called once per frame
    void Update()
    {
        
            hp_image.fillAmount = chen_script.parameter.health / maxhp;
            // The effect bar trails the real one until it catches up. If health rises, it snaps up
            // immediately.
            if (hp_effect_image.fillAmount > hp_image.fillAmount)
            {
                hp_effect_image.fillAmount -= hurt_speed * Time.deltaTime / Time.fixedDeltaTime; // hurt_speed drains per physics step
            }
            else
            {
                hp_effect_image.fillAmount = hp_image.fillAmount;
            }
        
    }
}
