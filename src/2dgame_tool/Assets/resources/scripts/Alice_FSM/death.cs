/*
 * Player death state. On entry it zeroes gravity, hides the player's first child object, opens the
 * death screen and reports the death to each deathMonitor whose collider sits under the death
 * position. On exit it shows the child again and sets the gravity scale to 1.
 */
using UnityEngine;

namespace alice 
{
    public class death : alice_states
    {
        FSM manager;
        Vector3 dead_pos;
        Vector2 boxSize = new Vector2(1, 1);
        public death(FSM in_manager)
        {
            manager = in_manager;
        }
        public int GetPriority()
        {
            return 60;
        }
        public void OnEnter()
        {
            // dead_pos must be stored before update_death_recorder runs, because the box cast in
            // findDeathMonitor is centred on it.
            dead_pos = manager.transform.position;
            UI_reference.instance.GetComponent<UI_reference>().open_dead_scene();
            update_death_recorder();
            world_reference.get_player().transform.GetChild(0).gameObject.SetActive(false);
            Debug.Log("setting grav");
            manager.rig.gravityScale = 0;
        }

        public void OnUpdate()
        {

        }

        public void update_death_recorder()
        {
            findDeathMonitor();
        }

        private void findDeathMonitor()
        {
            // With a zero direction the cast does not travel, so only colliders touching the
            // 1-by-1 box at dead_pos come back. Each such collider with a deathMonitor gets one
            // addNewDeath call.
            RaycastHit2D[] hit = Physics2D.BoxCastAll(dead_pos, boxSize, 0, Vector2.zero);
            if(hit.Length != 0)
            {
                foreach (RaycastHit2D col in hit)
                {
                    if(col.collider.transform.GetComponent<deathMonitor>())
                    {
                        col.collider.transform.GetComponent<deathMonitor>().addNewDeath();
                    }
                }
            }
        }

        public void OnFixedUpdate()
        {

        }
        public void OnExit()
        {
            Debug.Log("leaving death");
            world_reference.get_player().transform.GetChild(0).gameObject.SetActive(true);
            manager.rig.gravityScale = 1;
        }

    }
}
