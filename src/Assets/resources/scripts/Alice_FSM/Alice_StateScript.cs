/*
 * Player state vocabulary. StateType names the states passed to TransitionState_strong, and
 * alice_states is the priority and lifecycle contract each player state class implements. The two
 * enums list the left-key and right-key attack types.
 */
using alice;

namespace alice
{
    public enum StateType
    {
        intermediate, idle_and_walk, jump_1, attack, switching, fly_after_switch, hit, death, hiding, skill_cast, squad, switch_attack, blown_up, extra, triangle_attack_state, pause, extra_slot2, jump_attack, healing
    }
    public interface alice_states
    {
        int GetPriority();
        void OnEnter();
        void OnUpdate();
        void OnFixedUpdate();
        void OnExit();
    }
    public enum leftKeyAttackType
    {
        normal_three
    }

    public enum rightKeyAttackType
    {
        laser
    }
}
