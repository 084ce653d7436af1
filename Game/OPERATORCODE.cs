/// <summary>
/// Enchant message ids.
/// </summary>
public enum OPERATORCODE : short
{
    C2G_CMD_STONE_ENCHANT = MessageCommands.HERO_OUTFIT_ENCHANT,
    C2G_CMD_STONE_ENCHANT_ONEKEY = MessageCommands.HERO_OUTFIT_ENCHANT_ALL,
}
