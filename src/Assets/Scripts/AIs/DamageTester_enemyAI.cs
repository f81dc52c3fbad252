using UnityEngine;
using UnityEngine.UI;

public class DamageTester_enemyAI : EnemyAI
{
    public float recorded_damge;
    public Text damage_text;
    public override void assign_states()
    {

    }
    public override void assgin_paramters()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing T restores full health, so the shown damage drops back to zero.
        if (Input.GetKeyDown(KeyCode.T))
        {
            shared_parameter.health = shared_parameter.max_health;
        }
        // Damage is derived every frame, not summed: max_health 100 and health 70 shows 30.
        recorded_damge = shared_parameter.max_health - shared_parameter.health;

        damage_text.text = string.Format("damge: {0}", recorded_damge);
    }

    private void FixedUpdate()
    {
        
    }
}
