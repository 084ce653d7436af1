/*
 * A list item showing one group of icons: a title label above a container of IconItem cells. The
 * container and label are bound during widget assembly. The icon prefab may be assigned before or
 * after that, because the setter and the assembly step both pass it to the container.
 * SetContentImpl sets the title from the group type and fills the container with the group's icon
 * ids. A selection raised by a child icon is recorded, forwarded as an item event, and closes the
 * ChangeIcon UI.
 */
using UnityEngine;

public class IconGroupItem : ASUIItemBase
{
    private SUIFactoryContainer _NormalIconContainer;

    private UILabel _titleLable;


    public GameObject _iconPrefab;
    public GameObject iconPrefab
    {
        get
        {
            return _iconPrefab;
        }
        set
        {
            _iconPrefab = value;
            // If the container is not assembled yet, the prefab is only stored, and
            // OnAutoWidgetAssebled applies it later.
            if (_NormalIconContainer != null)
            {
                _NormalIconContainer.SetPrefab(_iconPrefab.EnsureComponent<IconItem>());
            }
        }
    }

    public IconItem SelectedIcon;

    /// <summary>
    /// Selection uses 0, the same value IconItem raises as IconClick.clickItem.
    /// </summary>
    public const int ICON_ITEM_OP_SELECTED = 0;
    public const int ICON_ITEM_OP_REPOSITIONED = 1;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch ( widgetType )
        {
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget widgetContainer = widget as SUIContainerWidget;
                    _NormalIconContainer = widgetContainer.container;
                    if (iconPrefab != null)
                    {
                        _NormalIconContainer.SetPrefab(iconPrefab.EnsureComponent<IconItem>());
                    }
                    _NormalIconContainer.OnItemEvent += HandleOnItemEvent;
                    _NormalIconContainer.onReposition += HandleonReposition;
                    break;
                }
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lablewidget = widget as SUILableWidget;
                    _titleLable = lablewidget.lable;
                    break;
                }
        }
     }

    void HandleonReposition()
    {
        InvokeItemEvent(ICON_ITEM_OP_REPOSITIONED);
    }

    void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        if ( eventOp == ICON_ITEM_OP_SELECTED )
        {
            // Left null if the sender is not an IconItem, but the event is still forwarded and the
            // close command still sent.
            SelectedIcon = item as IconItem;
            InvokeItemEvent(eventOp);
            
            // Closes the ChangeIcon UI through the module manager right after the selection is
            // forwarded to listeners.
            SteinModuleManager.GetInstance().CallModule( new UIControlCommand( UIControlCommand.UICommand.Close, SteinModuleId.TeamInfo,(int)TeamInfoModule.TeamMenu.ChangeIcon_UI) );
        }
    }

    public override void SetContentImpl(object content)
    {
        // A group type other than Basic, Hero or Extend leaves the title text as it was.
        GameRolePlayer.IconGroup group = content as GameRolePlayer.IconGroup;
        
        switch( group.iconGroupType )
        {
            case GameRolePlayer.IconGroupType.Basic:
                {
                    _titleLable.text = ManualLangCommon.GetString( 30002 );
                    break;
                }
            case GameRolePlayer.IconGroupType.Hero:
                {
                    _titleLable.text = ManualLangCommon.GetString( 30003 );
                    break;
                }
            case GameRolePlayer.IconGroupType.Extend:
                {
                    _titleLable.text = ManualLangCommon.GetString( 30004 );
                    break;
                }
        }

        // Copies each id into an object array for SetContents, so a group with ids 5 and 7 yields
        // two IconItem cells that unbox 5 and 7.
        object[] contents = new object[group.iconIdArray.Count];
        for (int i = 0; i < contents.Length; i++)
        {
            contents[i] = group.iconIdArray[i];
        }
        _NormalIconContainer.SetContents(contents);
    }
}
