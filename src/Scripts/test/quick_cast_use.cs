/*
 * Base for a castable skill. Lock and unlock change the counter on the quick_cast_pack two levels
 * up, so every lock needs a matching unlock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using alice;
public abstract class quick_cast_use : MonoBehaviour
{
    public abstract void use_skill();

    protected void lock_choose_skill()
    {
        transform.parent.parent.gameObject.GetComponent<quick_cast_pack>().availble_for_skill_change += 1;
    }

    protected void unlock_choose_skill()
    {
        transform.parent.parent.gameObject.GetComponent<quick_cast_pack>().availble_for_skill_change -= 1;
    }
}
