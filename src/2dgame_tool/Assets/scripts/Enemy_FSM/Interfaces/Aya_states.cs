namespace Aya
{
    // marks the states of the boss Aya
    public interface Aya_states
    {
    }
}
