/*
 * Shows one hero in a list with a head icon, a quality frame, a level label and a row of stars.
 * Widgets are bound by name as the UI is assembled, and the star container gets an item prefab at
 * the same time. SetContentImpl takes a RoleHero and fills every part, so every bound widget must
 * exist by then. A press is passed on as the item event Evt_OnPressed.
 */
using UnityEngine;

public class ListItem_Hero : ASUIItemBase
{

    public const int Evt_OnPressed = 0;

    #region UI SUIComponent
    private UILabel _level;
    private UIIcon _icon;                     ///英雄的头像icon
    private UISprite _headIconFrame;            ///头像边框
    private UISprite _maskIcon;                 ///不能选中的时候的黑色遮罩
    private SUIFactoryContainer _heroStarContainer;             ///英雄的星级
    #endregion

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sprite_widget = widget as SUISpriteWidget;
                switch(sprite_widget.sprite.name)
                {
                    case "quality_hero":
                        _headIconFrame = sprite_widget.sprite;
                        break;
                    case "hero_icon":
                        _icon = sprite_widget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "hero_icon_mask":
                        _maskIcon = sprite_widget.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget label_widget = widget as SUILableWidget;
                switch(label_widget.lable.name)
                {
                    case "hero_level":
                        this._level = label_widget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cwidget = widget as SUIContainerWidget;
                switch (cwidget.container.name)
                {
                    case "hero_star_container":
                        this._heroStarContainer = cwidget.container;
                        // Each star is a ListItem_OneSprite built from the named prefab, owned by
                        // this item's module.
                        this.SetPrefab<ListItem_OneSprite>(_heroStarContainer, "hero_star_item_herolist", OwnerModule);
                        break;
                }

                break;
        }

    }

    /// <summary>
    /// Content that is not a RoleHero leaves the item unchanged.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        RoleHero data = content as RoleHero;

        if (data == null)
        {
            return;
        }
        _icon.IconID = data.HeadId;
        // The frame comes from a map indexed by the hero's quality value.
        _headIconFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.Quality];
        _level.text = data.Level.ToString();
        this.SetStarLv(data);
    }

    /// <summary>
    /// Makes one entry per star level, each true, so StarLevel 3 gives three lit stars and 0 gives
    /// an empty row.
    /// </summary>
    private void SetStarLv(RoleHero gameHero)
    {
        var starArray = new object[gameHero.StarLevel];
        for (int i = 0; i < gameHero.StarLevel; i++)
        {
            starArray[i] = i < gameHero.StarLevel;

        }
        this._heroStarContainer.SetContents(starArray);
        this._heroStarContainer.Reposition();
    }

    /// <summary>
    /// Raises Evt_OnPressed for the list owner to handle.
    /// </summary>
    private void OnPressedHandler()
    {
        this.InvokeItemEvent(Evt_OnPressed);
    }
}
