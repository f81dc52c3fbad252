/*
 * Mother egg projectile. Touching a wall or ground splits it into two child eggs and then hides
 * it. A player bullet hides it directly, and a player hit goes through hit_player. Splitting
 * restarts each child's protection window, activates the child, starts its flight and then
 * deactivates this root.
 */
using UnityEngine;
using System.Linq;

public class EggMother_Chen : MonoBehaviour, enemy_attack
{
    public GameObject root;
    public float damage;
    public float damage_cooldown;
    [SerializeField]
    string[] blockable_tags = { "wall", "ground" };

    public EggChild_Chen child_bullet1;
    public EggChild_Chen child_bullet2;

    public void hit_player(GameObject player) {
        root.SetActive(false);
    }

    public one_time_damage_return get_bullet_info() {
        one_time_damage_return info;
        info.bullet_name = name;
        info.damage = damage;
        info.cooldown = damage_cooldown;
        return info;
    }

    private void OnTriggerEnter2D(Collider2D col)  {
        Debug.Log(col.gameObject.name);
        GameObject col_object = col.gameObject;
        // Only non-player colliders are handled here; other tags that are neither obstacles nor
        // player bullets are ignored.
        if ( col_object.tag != "player") {
            if (blockable_tags.Contains(col_object.tag)) {
                hit_obstacle(col_object);
            }
            else if(col_object.tag == "player_bullet"){
                root.SetActive(false);
            }
        }
    }
    void hit_obstacle(GameObject obstacle) {
        spawn_another_two_bullet();
    }
    public void spawn_another_two_bullet() {
        // The window is set explicitly because OnEnable, which also sets it, does not run if a
        // child root is already active.
        child_bullet1.protection_exit_time = Time.time + child_bullet1.protection_interval;
        child_bullet2.protection_exit_time = Time.time + child_bullet2.protection_interval;

        child_bullet1.root.SetActive(true);
        child_bullet2.root.SetActive(true);

        child_bullet1.start_shooting();
        child_bullet2.start_shooting();

        // This root is hidden last, after both children are launched.
        root.SetActive(false);
    }

}
