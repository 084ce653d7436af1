/// <summary>
/// Hero message ids; a request and its reply share the id.
/// </summary>
public enum GameService : short
{
    ID_C2G_SUMMON_HERO = MessageCommands.HERO_ASSEMBLE_OR_UPSTAR,
    ID_G2C_SUMMON_HERO = MessageCommands.HERO_ASSEMBLE_OR_UPSTAR,
    ID_C2G_HERO_QUALITY_UPGRADE = MessageCommands.HERO_UPDATE_QULITY,
    ID_G2C_HERO_QUALITY_UPGRADE = MessageCommands.HERO_UPDATE_QULITY,
    ID_C2G_HERO_SET_EQUIP = MessageCommands.HERO_OUTFIT_EQUIP,
    ID_G2C_HERO_SET_EQUIP = MessageCommands.HERO_OUTFIT_EQUIP,
    ID_C2G_HERO_SKILL_UPGRADE = MessageCommands.HERO_UPGRADE_SKILL_MESSAGE,
    ID_G2C_HERO_SKILL_UPGRADE = MessageCommands.HERO_UPGRADE_SKILL_MESSAGE,
}
