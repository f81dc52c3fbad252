// marks the states of the katana minion enemy
public interface enemy_minion_katana_states
{
}
