/*
 * Takana minion built on enemy_AI. Its assgin_paramters points the base parameter references at
 * its own parameter objects, and assign_states registers eight named states, starting in idle. The
 * eye triggers call found_enemy and lost_enemy to switch between chase and patrol, and attack
 * shows child 0 for attack_presist_time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_minion_takana_FSM : enemy_AI
{
    public enemy_minion_takana_Parameter parameter = new enemy_minion_takana_Parameter();
    public enemy_minion_takana_static_Parameter static_parameter = new enemy_minion_takana_static_Parameter();

    public Collider2D col;

    public override void assign_states()
    {
        states.Add("idle", new enemy_minion_takana.idle(this));
        states.Add("patrol", new enemy_minion_takana.patrol(this));
        states.Add("hit", new enemy_minion_takana.hit(this));
        states.Add("chase", new enemy_minion_takana.chase(this));
        states.Add("turning", new enemy_minion_takana.turning(this));
        states.Add("attack", new enemy_minion_takana.attack(this));
        states.Add("death", new enemy_minion_takana.death(this));
        states.Add("intermediate", new enemy_minion_takana.intermediate(this));

        // Set without OnEnter, because the base Start does not call it for the first state.
        currentState = states["idle"];

        static_parameter.next_patrol_point_idx = 0;
    }

    public override void assgin_paramters()
    {
        col = this.gameObject.GetComponent<Collider2D>();
        // Children 0 and 1 start hidden; show_attack later shows child 0 as the attack visual.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);

        // Mask with only the player_bullet layer bit set: layer n gives 1 << n.
        static_parameter.playerBulletLayer = 1 << LayerMask.NameToLayer("player_bullet");
        // These are the same objects, so the base class's hit code changes these very instances.
        superclass_base_parameter = parameter;
        superclass_base_static_parameter = static_parameter;
    }

    // mannuly configuration
    public override void found_enemy(Collider2D col)
    {
        // The target is stored even if the priority rule then refuses the switch to chase.
        static_parameter.target = col.gameObject;
        TransitionState("chase");
    }
    public override void lost_enemy()
    {
        static_parameter.target = null;
        TransitionState("patrol");
    }

    public void attack()
    {
        StartCoroutine(show_attack());
    }
    IEnumerator show_attack()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(parameter.attack_presist_time);
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
