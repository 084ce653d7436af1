/*
 * Lists the player's team heroes that are in normal state as ListItem_Hero entries in a
 * second-layer popup and hands the pressed hero to EnchantManager. InitUI caches the scroll box
 * widget, and OnAutoWidgetAssebled wires the hero container and its item event. OnOpen then fills
 * the container, sorted by GameHeroCompare, and sizes the background to fit the rows. A press
 * closes the popup first and then reports the hero to the manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 选择进阶的英雄
/// </summary>
public class SelectedHeroUI : AStein2DUIBase
{
    private SUIFactoryContainer _heroContainer;
    private UIScrollView _scrollView;
    private BoxCollider _bgBox;
    private UIWidget _bgWidget;
    private UIGrid _myHeroGrid;
    #region UNITY
    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }

    public override bool HideStack
    {
        get
        {
            return false;
        }
    }
    #endregion
    #region SUIMethods
    protected override void ManualAssembleUI()
    {
    }


    protected override void InitUI()
    {
        // The widget on the scroll box object is kept so OnOpen can resize the background to fit
        // the hero rows.
        _bgBox = this.GetGameObjectInChildren("scrollbox").GetComponent<BoxCollider>();
        _bgWidget = _bgBox.gameObject.GetComponent<UIWidget>();
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cwidget = widget as SUIContainerWidget;
                switch (cwidget.container.name)
                {
                    case "my_hero_container":
                        this._heroContainer = cwidget.container;
                        this.SetPrefab<ListItem_Hero>(_heroContainer, "listitem_hero", this.Module);
                        // Selecting a hero goes through HandleOnItemEvent.
                        _heroContainer.OnItemEvent += this.HandleOnItemEvent;
                        break;
                }
                break;
        }

    }
    #endregion

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // Only the press event is handled, and any other event op is ignored.
        if (eventOp == ListItem_Hero.Evt_OnPressed)
        {
            ///选择用来进阶的英雄
            ListItem_Hero heroItem = item as ListItem_Hero;
            RoleHero hero = heroItem.GetData() as RoleHero;
            // If the item holds no RoleHero, nothing happens and the popup stays open.
            if (hero != null)
            {
                // The popup is closed before the manager is told about the choice.
                this.CloseUI_MySelf();
                EnchantManager.GetInstance().OnSelectedHero(hero);
            }
        }
    }

    #region 数据处理
    /// <summary>
    /// Relies on _heroContainer having been assembled before opening.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        ///选择英雄用来装备进阶
        GameHeroManager heroManager = GameRolePlayer.GetInstance().heroManager;
        // The heroes are filtered twice, first to those in the team and then to those in normal
        // state.
        List<RoleHero> heroList = heroManager.PositionFilter(HeroPostionFilterType.Team);
        List<RoleHero> normalList = GameHeroManager.StateFilter(HeroStateFilterType.Normal, heroList);

        // The sort runs on this copy, so normalList keeps its order.
        var sortList = normalList.ToList();
        sortList.Sort(new GameHeroCompare());
        _heroContainer.SetContents(sortList.ToArray());
        _heroContainer.Reposition();

        if(_bgWidget != null)
        {
            // The grid is fetched once and reused when the popup opens again.
            if(_myHeroGrid == null)
            {
                _myHeroGrid = _heroContainer.GetComponent<UIGrid>();
            }
            int count = _heroContainer.Count;
            // The background height is the number of rows times the cell height. For example, 7
            // heroes at 4 per line give 2 rows, so 2 × cellHeight.
            float height = Mathf.CeilToInt((float)count / (float)_myHeroGrid.maxPerLine) * _myHeroGrid.cellHeight;
            // With no heroes the row count is 0, so the background height becomes 0.
            _bgWidget.height = (int)height;
        }
        
    }
    #endregion

    #region 界面处理
    private void CloseUI_MySelf()
    {
        PopupUIStack.GetInstance().PopUI();
    }
    #endregion
}
