/*
 * Shows a hero's head icon, name and quality styling in a list item bound to HeroSimpleData.
 * Widgets are collected by object name during assembly. SetContentImpl fills them from the static
 * hero table and the quality lookup tables, and OnUpdate keeps the frame in step with the bound
 * data's quality.
 */
using UnityEngine;

public class ItemInfoHero : ASUIItemBase
{
    #region const values
    #endregion
    #region Data Struct
    #endregion
    #region UI Fields
    UIIcon itemIcon;
    UISprite itemFrame;
    UILabel itemName;
    UILabel heroQuality;

    ItemData itemInfo;

    #endregion

    #region Methods
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // Content of any other type is ignored and leaves the widgets unchanged.
        if (content is HeroSimpleData)
        {
            UpdateDetail(content as HeroSimpleData);
        }
    }
    HeroSimpleData heroData
    {
        get { return _content as HeroSimpleData; }

    }

    #region Assemble method(called by SUIManager)

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        // Only the goods_frame and goods_icon sprites and the hero_name and hero_quality labels
        // are kept; other widgets are ignored.
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget uiWidget = widget as SUISpriteWidget;
                    switch (uiWidget.sprite.name)
                    {
                        case "goods_frame":
                            itemFrame = uiWidget.sprite;
                            break;
                        case "goods_icon":
                            itemIcon = uiWidget.sprite.GetComponent<UIIcon>();
                            break;
                        default:
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget uiWidget = widget as SUILableWidget;
                    switch (uiWidget.lable.name)
                    {
                        case "hero_name":
                            itemName = uiWidget.lable;
                            break;
                        case "hero_quality":
                            heroQuality = uiWidget.lable;
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }


    }
    #endregion
    private void UpdateDetail(HeroSimpleData simpleHero)
    {
        // Icon and name come from the static table entry for heroId, while the frame, bonus text
        // and colour come from the quality stored on the content.
        HeroData heroData = GameHeroDataForm.GetInstance().GetData(simpleHero.heroId);
        itemIcon.IconID = heroData.heroHeadId;
        itemName.text = heroData.heroName;
        itemFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[simpleHero.quality];
        int colorValue = HeroQualityGeneral.QUALITY_COLORADD_MAP[simpleHero.quality];
        // A positive quality bonus is shown signed, so 2 becomes +2; zero or less shows an empty
        // label.
        if (colorValue > 0)
        {
            heroQuality.text = string.Format("+{0}", colorValue);
        }
        else
        {
            heroQuality.text = string.Empty;
        }

        heroQuality.color = HeroQualityGeneral.QUALITY_COLOR_MAP[simpleHero.quality];
    }

    /// <summary>
    /// Re-reads the quality from the bound content each frame and reassigns the frame sprite only
    /// when it differs, so a quality change on the same HeroSimpleData shows without rebinding.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        //获取当前品质，与frame的sprite比较每帧比较
        if (itemFrame.spriteName != HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[heroData.quality])
        {
            itemFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[heroData.quality];
        }
    }
    #endregion
}
