namespace Chen
{
    // marks the states of the boss Chen; Chen_AI keeps them among its enemy_states
    public interface Chen_states : enemy_states
    {
    }
}
