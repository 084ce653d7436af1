/*
 * Displays one plot enemy from a PlotEnemyData. OnAutoWidgetAssebled caches the border, boss flag,
 * head icon and star container by name, and SetContentImpl fills them from the hero data. Bosses
 * keep full scale while other enemies shrink to 0.8. Pressing the item opens a hero tip placed
 * just above the border through the Tip module, and releasing it closes the tip.
 */
using UnityEngine;

/// <summary> ≤“Æ∞æﬂœ¬µ˝≥ˆ µ√‹µ–»Àµƒ–È£ª–Ë¥Ô¡º“Ú◊Ó¥ÛµÿœÚÀƒŒ« </summary>

public class PlotEnemyItem : ASUIItemBase
{
    private UISprite border;                      // ∆∑÷µµ◊øÚ
    private UIIcon enemyIcon;                    // Õ∑œÒ
    private GameObject IsBoss;            // Boss±Í÷æ
    private SUIFactoryContainer startList;


    /// <summary>
    /// Scale for non-boss enemies, shrinking x and y to 0.8 while leaving z unchanged.
    /// </summary>
    private Vector3 enemyLocalScale = new Vector3(0.8f, 0.8f, 1);

    /// <summary>
    /// star_container gets the starItem_enemy prefab, so every entry from GetStartData builds one
    /// star item.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:

                SUISpriteWidget sUISpriteWidget = widget as SUISpriteWidget;

                switch (sUISpriteWidget.sprite.name)
                {
                    case "enemy_quality":
                        this.border = sUISpriteWidget.sprite;
                        break;
                    case "flag_boss":
                        UISprite bossFlag = sUISpriteWidget.sprite;
                        IsBoss = bossFlag.gameObject;
                        break;
                    case "icon_head":
                        UISprite headIcon = sUISpriteWidget.sprite;
                        enemyIcon = headIcon.gameObject.GetComponent<UIIcon>();
                        break;
                    default:
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget sUIContainerWidget = widget as SUIContainerWidget;
                switch (sUIContainerWidget.container.name)
                {
                    case "star_container":
                        startList = sUIContainerWidget.container;
                        SetPrefab<ListItem_OneSprite>(startList, "starItem_enemy", OwnerModule);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Content of any other type leaves the item unchanged.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        if (content is PlotEnemyData)
        {
            PlotEnemyData plotEnemy = content as PlotEnemyData;
            if (plotEnemy != null)
            {
                UpdateQuality(plotEnemy.heroData.quality);
                NGUITools.SetActive(IsBoss, plotEnemy.isBoss);
                enemyIcon.IconID = plotEnemy.heroData.heroHeadId;
                // Stars are rebuilt from the star level, then repositioned so the container lays
                // them out again.
                startList.SetContents(GetStartData(plotEnemy.heroData.starLevel), -1);
                startList.Reposition();
                this.transform.localScale = plotEnemy.isBoss ? Vector3.one : enemyLocalScale;

                AddTipEventListner(gameObject);
            }
        }
    }

    /// <summary> …Ë÷√ÃÿŒ‰ ˝¡ø£¨‘⁄“≥√Ê¥À¥¶…Ë÷√«ˆ∂Øƒ£ Ω°£container£¨≤¶◊˜Ãÿ≥ˆ£¨SUI÷ÿ–¬…Ë÷√◊Ó∫Ûœ‘ æ£¨—∞’“◊‘∂Ø¥”=num¿‡∂Àø™ º‘⁄ƒ¨»œ ˝æ›À¿Ì¿‡ƒ⁄≤ø¬˙◊ÛΩ⁄µ„÷–÷–«¯∑÷£¨ƒ¨»œœÚ”“Ã¨£¨µ´ container…Ë÷√µƒ»œ“„«˝∂Ø∑˘◊≥ø™ º««ˆ√Ê
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private object[] GetStartData(int num)
    {
        // A negative level clamps to 0 and yields an empty array; positive values pass through
        // unchanged. Example: 3 gives three true entries, one per star.
        num = Mathf.Clamp(num, 0, num);
        object[] starData = new object[num];
        for (int i = 0; i < num; i++)
        {
            starData[i] = true;
        }
        return starData;
    }
    public void UpdateQuality(sbyte quality)
    {
        // The quality value is used directly as the lookup key into the frame map.
        border.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[quality];
    }
    #region ∫œ≤ルそ…ÃÒº”Õ∑œÒ–≈œ¢ÃÌº”µ„ª˜π¶ƒ‹

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }

    /// <summary>
    /// Press opens the tip, and release closes the current one.
    /// </summary>
    void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // The shared CurHeroTipData is filled in place with this enemy's data and anchor
            // before the open command is sent.
            TipModel.HeroTipData tipData = TipModel.CurHeroTipData;
            PlotEnemyData tempData = GetData() as PlotEnemyData;
            tipData.Data = tempData;
            tipData.AnchorPos = GetShowPos();
            tipData.pivot = UIWidget.Pivot.Bottom;
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.Open, tipData));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.CloseCurTip, null));
        }
    }
    //  µª˜±ﬂΩ÷ªÚŒª÷√£¨µ◊øÚ◊Ûœ¬Ω«ÕØ◊Û1∏Ò£¨”““⁄10∏Ò¥Ûµƒ π¶ƒ‹ø…øøµ«£•¨≤ª“ÿ”⁄”À–∏
    private Vector3 GetShowPos()
    {
        // Anchor offset: half the border's width across and 10 above its height; for example, an
        // 80 by 80 border gives (40, 90). The offset is turned into world space by this transform,
        // then into screen space with the camera that renders this layer.
        Vector3 localOffset = new Vector3(border.width / 2, border.height + 10, 0);

        Vector3 screenPoint = Vector3.zero + localOffset;
        Vector3 worldPos = base.transform.TransformPoint(screenPoint);
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        Vector3 endScreenPos = cam.WorldToScreenPoint(worldPos);
        return endScreenPos;
    }

    #endregion
}
