using UnityEngine;

/// <summary>
/// Stored as sbyte, so values must stay within -1 to 127. Invalid is -1, Hero is 0, and each later
/// entry counts up by one.
/// </summary>
public enum ClientDataType : sbyte
{
	Invalid = -1,
	Hero,
	Monster,
    HeroStarProperty,
    HeroQualityProperty,
	Plot,
	Chapter,
	CombatTeamLevel,
	Consumable,
	Outfit,
	Scroll,
	SoulStone,
	Fragment,
	Item,
	EquipmentHero,
    Skill,
    SkillEffect,
    Buff,
    BuffEffect,
    SkillView,
    BuffView,
    HeroLang,
    PlotLang,
    ChapterLang,
    GoodsLang,
    SkillLang,
    UILang,
    UIClientLang,
    VIP,
    LevelFunction,
    ArenaReward,
	CommonPrice,
	Activity,
	DailyQuest,
	Quest,
	DailySignin,
	OutfitEnchant,
	Guide,
	LoadingTips,
	GuideBattle,
	LocalNoti,

}

public interface IClientData
{
    int key { get; }
}
