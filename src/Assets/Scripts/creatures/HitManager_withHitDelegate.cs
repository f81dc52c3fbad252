/*
 * Hit manager that repeats the base HitManager sequence, without simpleHitManager's hit direction
 * and hit counter, and then raises hitPublisher with the bullet's collider. OnDisable drops every
 * subscriber, so listeners must subscribe again after the object is re-enabled.
 */
using UnityEngine;

public class HitManager_withHitDelegate : simpleHitManager
{
    public delegate void Hit(Collider2D col);
    public event Hit hitPublisher;

    public override void wasHit(Collider2D col)
    {
        one_time_damage_return info = col.gameObject.GetComponent<player_attack>().get_bullet_info();

        if (!recorder.checkExistence(info.bullet_name))
        {

            deductHealth(info);


            recorder.addNewBullet(info.bullet_name, Time.time, info.cooldown);
            effectAfterHit();

            checkTransition();

            additionalProcess(col);

            hitPublisher?.Invoke(col);

        }

    }

    private void OnDisable()
    {
        hitPublisher = null;
    }
}
