/*
 * Shows the player's available icons in a scrollable front-alert popup and sends the picked icon
 * to the team info module. Assembly wires the container with a group row prefab that holds hero
 * icon items. The container's item events either send the chosen icon id or relayout the rows.
 * Opening resets the scroll view and refills the container, so the container must already be
 * assembled when OnOpen runs.
 */
using UnityEngine;

public class ChangeIconUI : AStein2DUIBase
{
    //---------------PROPERTY---------------

    private TeamInfoModule Module
    {
        get { return _module as TeamInfoModule; }
    }

    public override float Thickness
    {
        get { return 7; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.FrontAlert; }
    }

    //--------------- FIELDS ---------------

    private SUIFactoryContainer _NormalIconContainer;	//武将图标

    private UIScrollView scrollView;

    //--------------- METHODS ---------------

    ///// <summary>
    ///// 手动拼接UI
    ///// </summary>
    protected override void ManualAssembleUI()
    {
    }

    /////// <summary>
    /////// 初始化UI界面
    /////// </summary>
    protected override void InitUI()
    {
    }

    /// <summary>
    /// Each row comes from the "icon_group_item" prefab, and its iconPrefab is set to the hero icon
    /// object so the row can build its own icons. The scroll view is looked up once, from the
    /// container's parents, after the container exists.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:

                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                _NormalIconContainer = containerWidget.container;

                IconGroupItem prefab = LoadGameObject("icon_group_item").EnsureComponent<IconGroupItem>();
                prefab.iconPrefab = LoadGameObject("hero_icon_item").EnsureComponent<IconItem>().gameObject;
                _NormalIconContainer.SetPrefab(prefab);
                _NormalIconContainer.OnItemEvent += this.HandleOnItemEvent;
                break;
        }

        if (scrollView == null && _NormalIconContainer != null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(_NormalIconContainer.gameObject);
        }
    }

    /// <summary>
    /// Event 0 is a selection inside a row, and the selected icon's IconID goes to the module.
    /// Event 1 only relayouts the container.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        if (eventOp == 0)
        {
            IconGroupItem group = item as IconGroupItem;
            Module.SendChangeIconMessage(group.SelectedIcon.heroIcon.IconID);
        }

        if (eventOp == 1)
        {
            _NormalIconContainer.Reposition();
        }
    }

    public override void OnOpen(object param = null)
    {
        base.OnOpen(param);

        //重置scrollview
        UpdateScroview();
        // The scroll is reset before the contents are replaced, so a reopened popup starts from
        // the top.
        _NormalIconContainer.SetContents(GameRolePlayer.GetInstance().valiableIcon.ToArray());

    }
    public void OnCloseIconMenu()
    {
        Module.CloseUI(1, null);
    }

    private void UpdateScroview()
    {
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }
}
