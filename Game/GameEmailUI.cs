/*
 * A popup listing the player's mails in a recycling container of GameMailItem rows. When the
 * container widget is assembled, the screen subscribes to its item events and sets the row prefab.
 * Clicking a row sends a read request for unread mail and opens the detail screen with that mail.
 * Opening the screen and RefreshNotifiedMail both sort GameEmailManager's RoleEmail list and push
 * it into the container.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameEmailUI : AStein2DUIBase
{
    SUIFactoryContainer mailContainer;
    UIScrollView scrollView;

    public override float Thickness { get { return 10; } }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.SecondPopup; } }

    //每个ui都要实现
    protected override void ManualAssembleUI()
    { 
    }
    //每个ui都实现
    private GameEmailModule Module 
    {
	    get { return _module as GameEmailModule; }
    }

    //每个ui都实现
    protected override void InitUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)//组装container
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget container = widget as SUIContainerWidget;
                mailContainer = container.container;
                // Subscribed each time a container widget is assembled.
                mailContainer.OnItemEvent += HandleOnItemEvent;//注册container事件
                mailContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GameMailItem>(LoadGameObject("mailItem")));//循环列表加载实例
                // Only the first container's scroll view is looked up; later calls keep it.
                if (scrollView == null)
                {
                    scrollView = NGUITools.FindInParents<UIScrollView>(mailContainer.gameObject);
                }
                break;
        }      
    }

    /// <summary>
    /// eventOp is not checked, so any item event opens the mail. A row whose mail state is 0 also
    /// sends the read request first.
    /// </summary>
    void HandleOnItemEvent(int eventOp, ASUIItemBase item)//container事件响应
    {
        GameMailItem mailItem = item as GameMailItem;
        if (mailItem.mailInfo.state == 0)//第一次打开邮件
        {
            Module.SendReadmailMessage(mailItem.mailInfo.mailID);//发送服务器
        }
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.GameEmail, (int)GameEmailModule.GameEmailMenu.EmaildetailUI,mailItem.mailInfo));//打开邮件
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The scroll view is reset through RoleBagCommon before the list is refilled.
        RoleBagCommon.UpdateScrollView(scrollView);
        UpdatemailList();
    }

    void UpdatemailList()//按照时间进行排序
    {
        List<EmailInfomation> tempList = GameEmailManager.GetInstance().RoleEmail;
        // List.Sort reorders the manager's own RoleEmail list in place by GameEmailCompare, not a
        // copy.
        tempList.Sort(new GameEmailCompare());        
        mailContainer.SetContents(tempList.ToArray());//设置container数据
        mailContainer.Reposition();     
    }

    public void RefreshNotifiedMail()//刷新此时获得的邮件
    {
        List<EmailInfomation> tempList = GameEmailManager.GetInstance().RoleEmail;
        tempList.Sort(new GameEmailCompare());
        mailContainer.SetContents(tempList.ToArray());//设置container数据
        mailContainer.Reposition();
    }  

    void OnMaskClick()
    {
        Close();//关闭ui界面
    }           
}
