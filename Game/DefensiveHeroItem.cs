/*
 * Displays one arena hero cell: level label, head icon, a quality-based frame on the item's own
 * sprite, and star items for the star level. Content may be a GameHero or a HeroSimpleData; for
 * the latter the icon comes from the hero data table and the other values from the record.
 */
using UnityEngine;

public class DefensiveHeroItem : ASUIItemBase {
    UILabel _heroLevel;
    UIIcon _heroIcon;
    UISprite _heroFrame;
    SUIFactoryContainer _starContainer;

    /// <summary>
    /// Widgets are bound by type alone, not by name, so a second widget of the same type replaces
    /// the first.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch(widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget l = widget as SUILableWidget;
                _heroLevel = l.lable;
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sprite = widget as SUISpriteWidget;
                _heroIcon = sprite.sprite.GetComponent<UIIcon>();
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget c = widget as SUIContainerWidget;
                _starContainer = c.container;
                break;
        }
    }

    public override void OnAdd()
    {
        base.OnAdd();
        // The frame is the UISprite on this item's own GameObject; star items are built from the
        // arena_star_normal prefab.
        _heroFrame = GetComponent<UISprite>();
        SetModule(SteinModuleId.Arena);
        _starContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<HeroStaticStarItem>(LoadGameObject("arena_star_normal")));
    }

    public override void SetContentImpl(object content)
    { if (content == null)
        {
            return;
        }
        // Content is stored before the type checks, so unsupported types are kept but draw
        // nothing.
        _content = content;

        if(content is GameHero)
        {
            GameHero hero = content as GameHero;
            if (hero == null)
            {
                return;
            }
            _heroLevel.text = hero.Level.ToString();
            _heroIcon.IconID = hero.HeadId;
            _heroFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[hero.Quality];
            // Stars are shown by passing an array of StarLevel null entries; for example, 4 stars
            // gives a four-element array.
            _starContainer.SetContents(new object[(int)hero.StarLevel], (int)hero.StarLevel);
        }
        else if(content is HeroSimpleData)
        {
            HeroSimpleData data = content as HeroSimpleData;
            if(data == null)
            {
                return;
            }
            // Only the head icon comes from the table row for heroId; level, quality and stars are
            // taken from the record.
            HeroData heroData = GameHeroDataForm.GetInstance().GetData((int)data.heroId);
            _heroLevel.text = data.level.ToString();
            _heroIcon.IconID = heroData.heroHeadId;
            _heroFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.quality];
            _starContainer.SetContents(new object[(int)data.starLevel], (int)data.starLevel);
        }
    }
}
