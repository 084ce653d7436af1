/*
 * One row of a level-up summary. Its content is a LevelUpData whose LevelUpInfo text is compared
 * with localized strings 1300 to 1304 to choose what the before and after labels show. These are
 * team level, energy, max energy or hero max level, or else an unlocked feature name. Level-based
 * values come from CombatTeamLevelData records looked up for the player's old and current level.
 * Widgets are bound by object name when assembled.
 */
using UnityEngine;

public class LevelUpItem : ASUIItemBase
{
    private UISprite background;
    private UILabel roleInfo;
    private UILabel roleInfo_before;
    private UILabel roleInfo_after;
    private UISprite arrow;
    private UILabel unlock_name;

    public RoleHero teaminfo;

    private LevelUpData _mData;

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            // Null content leaves every label as it was.
            return;
        }

        // This local hides the public teaminfo field, which this method never reads; content of
        // another type gives null here and skips all label updates.
        LevelUpData teaminfo = content as LevelUpData;

        // aa holds the record for the current level and tempcurCombatTeamLevelData the record for
        // the old level; with oldLevel 4 and level 5, before shows record 4 and after shows record
        // 5.
        CombatTeamLevelData aa = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().level);
        CombatTeamLevelData tempcurCombatTeamLevelData = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().oldLevel);

        if (teaminfo != null)
        {
            NGUITools.SetActive(background.gameObject, teaminfo.isShow);

            // Set before the comparisons, so text that matches none of the five strings still
            // appears, with the before and after labels unchanged.
            roleInfo.text = teaminfo.LevelUpInfo;

            if (teaminfo.LevelUpInfo == ManualLangCommon.GetString(1300))
            {
                roleInfo.text = teaminfo.LevelUpInfo;
                roleInfo_before.text = tempcurCombatTeamLevelData.level.ToString();
                roleInfo_after.text = aa.level.ToString();
            }
            else if (teaminfo.LevelUpInfo == ManualLangCommon.GetString(1301))
            {
                // Energy compares the value stored in the row data with the player's current
                // energy, not values from a level record.
                roleInfo_before.text = teaminfo.oldEnergy.ToString();
                roleInfo_after.text = GameRolePlayer.GetInstance().energy.ToString();
                roleInfo.text = teaminfo.LevelUpInfo;
            }
            else if (teaminfo.LevelUpInfo == ManualLangCommon.GetString(1302))
            {
                roleInfo.text = teaminfo.LevelUpInfo;

                roleInfo_before.text = tempcurCombatTeamLevelData.maxEnergy.ToString();
                roleInfo_after.text = aa.maxEnergy.ToString();
            }
            else if (teaminfo.LevelUpInfo == ManualLangCommon.GetString(1303))
            {
                roleInfo.text = teaminfo.LevelUpInfo;
                roleInfo_before.text = tempcurCombatTeamLevelData.heroMaxLevel.ToString();
                roleInfo_after.text = aa.heroMaxLevel.ToString();
            }
            else if (teaminfo.LevelUpInfo == ManualLangCommon.GetString(1304))
            {
                roleInfo.text = teaminfo.LevelUpInfo;
                unlock_name.text = teaminfo.unLockFunName;
                // Only this branch changes visibility: it hides both number labels and the arrow
                // and shows the unlock name.
                NGUITools.SetActive(roleInfo_before.gameObject, false);
                NGUITools.SetActive(roleInfo_after.gameObject, false);
                NGUITools.SetActive(unlock_name.gameObject, true);
                NGUITools.SetActive(arrow.gameObject, false);
            }
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spritewidget = widget as SUISpriteWidget;
                    // Only sprites named Sprite_bg and Sprite_arrow are kept; the lookups below
                    // are case-sensitive, so the labels must be named roleinfo_before and
                    // roleinfo_after in lower case.
                    switch (spritewidget.sprite.name)
                    {
                        case "Sprite_bg":
                            {
                                background = spritewidget.sprite;
                                break;
                            }
                        case "Sprite_arrow":
                            {
                                arrow = spritewidget.sprite;
                                break;
                            }
                    }
                    break;
                }
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWidget = widget as SUILableWidget;
                    switch (lableWidget.lable.name)
                    {
                        case "roleInfo":
                            {
                                roleInfo = lableWidget.lable;
                                break;
                            }
                        case "roleinfo_after":
                            {
                                roleInfo_after = lableWidget.lable;
                                break;
                            }
                        case "roleinfo_before":
                            {
                                roleInfo_before = lableWidget.lable;
                                break;
                            }
                        case "unlock_name":
                            {
                                unlock_name = lableWidget.lable;
                                break;
                            }
                    }
                    break;
                }
        }
    }
}
