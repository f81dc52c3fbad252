// marks the states of the level 1 katana elf
public interface Elf_lv1_katana_states
{
}
