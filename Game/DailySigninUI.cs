/*
 * Shows the daily sign-in list. As widgets are assembled, it picks up the status and month labels
 * and the goods container. It also loads the goods item prefab and subscribes to item events.
 * OnOpen fills the container from DailySigninHelper and colours the status label, and while the
 * panel is open the player's sign-in state event keeps that label current. Pressing an item either
 * opens a tip or, for today's unclaimed day, asks the DailySignin module to start the claim, with
 * a VIP check when the reward is doubled. A release closes the tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailySigninUI : AStein2DUIBase
{
  /// <summary>
  /// Holds the entries from DailySigninHelper. Each refresh replaces the list with a new one from
  /// GetAll.
  /// </summary>
  private List<DailySigninInfomation> list = new List<DailySigninInfomation>();
  private int _todaySign;
  private UILabel isSignin;
  private UILabel signinMonth;
  private SUIFactoryContainer itemContainer;
  private UIScrollView scrollView;
  /// <summary>
  /// The item that last raised an event. OnShowGetDailyUI reads it, because alert callbacks only
  /// receive an object.
  /// </summary>
  private DailySigningoodsItem _dailySigningoodsItem;

public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    protected override void ManualAssembleUI()
    {
    }

    private DailySigninModule Module
    {
        get { return _module as DailySigninModule; }
    }

    protected override void InitUI()
    {
    }

	/// <summary>
	/// Widgets arrive one at a time. Labels are told apart by GameObject name, and any container
	/// widget is taken as the goods list.
	/// </summary>
	public override void OnAutoWidgetAssebled (DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled (widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "lb_isSignin":
                        isSignin = lableWidget.lable;
                        break;
                    case "lb_signinMonth":
                        signinMonth = lableWidget.lable;
                        break;
                    default:
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                itemContainer = containerWidget.container;
                itemContainer.OnItemEvent += HandleOnItemEvent;
                // The scroll view is found once, from the container's parents.
                // UpdateDailySigninData passes it to RoleBagCommon.
                if (scrollView == null) {scrollView = NGUITools.FindInParents<UIScrollView>(itemContainer.gameObject);}
                // EnsureComponent makes sure the loaded prefab carries a DailySigningoodsItem, so
                // each cell the container builds can be cast to that type in HandleOnItemEvent.
                itemContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<DailySigningoodsItem>(LoadGameObject("dailysignin_goods_item")));
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// A state equal to SigninWithoutDouble means already signed, so presses only show tips. A
	/// state below it, with a press on the item whose id equals dailySigninTimes, starts a claim.
	/// Anything else, including state SigninWithDouble, also shows tips. Hero and Diamond goods use
	/// the hero tip with _heroData, and other goods use the item tip with _itemData. A non-press
	/// event closes the tip.
	/// </summary>
	private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
	{
		    DailySigningoodsItem curItem = item as DailySigningoodsItem;
            _dailySigningoodsItem = curItem;
		    DailySigninInfomation itemInfo = curItem.dailyInfo;
            if (GameRolePlayer.GetInstance().dailySigninState == (int)DailySigninUI.SigninState.SigninWithoutDouble)
            {
                if (itemInfo.goodsType == (sbyte)RewardID.Hero || itemInfo.goodsType == (sbyte)RewardID.Diamond)
                {
                    if (eventOp == (int)DailySigningoodsItem.GoodsItemClick.pressItem)
                    {
                        this.GetTips(curItem._heroData);
                    }
                    else
                    {
                        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipUIOpCode.CloseTip, null));
                    }
                }
                else
                {
                    if (eventOp == (int)DailySigningoodsItem.GoodsItemClick.pressItem)
                    {
                        this.GetTips(curItem._itemData);
                    }
                    else
                    {
                        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipUIOpCode.CloseTip, null));
                    }
                }
            }
            else if(GameRolePlayer.GetInstance().dailySigninState < (int)DailySigninUI.SigninState.SigninWithoutDouble && item.id == GameRolePlayer.GetInstance().dailySigninTimes && eventOp == (int)DailySigningoodsItem.GoodsItemClick.pressItem)
            {
                // needVipLevel is the VIP level needed for the doubled reward. A multipleRewards
                // of 1 means there is no doubling and the claim goes straight through.
                if (itemInfo.multipleRewards > 1)
                {
                   int curPlayerVipLevel = VIP.GetInstance().Level;
                   // When the VIP level is met, the module gets SigninWithoutDouble as the
                   // operation code and the pressed item as the parameter.
                   if (curPlayerVipLevel >= itemInfo.needVipLevel)
                    {
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailySignin, (int)DailySigninUI.SigninState.SigninWithoutDouble, curItem, null));
                    }
                   else
                   {
                       // String 3500 is formatted with the required VIP level. The alert's
                       // callbacks either start the claim anyway, open recharge, or do nothing.
                       string tips = string.Format(ManualLangCommon.GetString(3500),itemInfo.needVipLevel);
                       AlertHelper.ShowAlert(tips, null,OnShowGetDailyUI,OnShowRechargeUI,ManualLangCommon.GetString(210),ManualLangCommon.GetString(206),DoNothing);
                   }
                }
                else
                {
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailySignin, (int)DailySigninUI.SigninState.SigninWithoutDouble, curItem, null));
                }
            }        
            else
            {
                // This is the same tip handling as the signed branch above, reached for other
                // items, for releases, or for state SigninWithDouble.
                if (itemInfo.goodsType == (sbyte)RewardID.Hero || itemInfo.goodsType == (sbyte)RewardID.Diamond)
                {
                    if (eventOp == (int)DailySigningoodsItem.GoodsItemClick.pressItem)
                    {
                        this.GetTips(curItem._heroData);
                    }
                    else
                    {
                        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipUIOpCode.CloseTip, null));
                    }
                }
                else
                {
                    if (eventOp == (int)DailySigningoodsItem.GoodsItemClick.pressItem)
                    {
                        this.GetTips(curItem._itemData);
                    }
                    else
                    {
                        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, (int)TipUIOpCode.CloseTip, null));
                    }
                }
            }
		
	}

    void OnShowRechargeUI(object obj)
    {
        SteinPlayerCommon.OnShowRechargeUI(obj);
    }
    void DoNothing(object obj)
    {
    }
    void OnShowGetDailyUI(object obj)
    {
        // This sends the same command as the direct claim path, using the item stored by
        // HandleOnItemEvent.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailySignin, (int)DailySigninUI.SigninState.SigninWithoutDouble, _dailySigningoodsItem, null));
    }
    /// <summary>
    /// Fills the tip data object from TipModel with the goods, a screen-centre anchor and a bottom
    /// pivot, then asks the Tip module to open the matching tip. A value that is neither ItemData
    /// nor HeroData, such as null, opens nothing.
    /// </summary>
    private void GetTips(System.Object goodsData)
    {
        if (goodsData is ItemData)
        {
            var reData = TipModel.CurItemTipData;
            reData.Data = goodsData;
            reData.AnchorPos = GetShowPos();
            reData.pivot = UIWidget.Pivot.Bottom;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)TipUIOpCode.OpenItemTip, reData, null));

        }

        if (goodsData is HeroData)
        {
            var reData = TipModel.CurHeroTipData;
            reData.Data = goodsData;
            reData.AnchorPos = GetShowPos();
            reData.pivot = UIWidget.Pivot.Bottom;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)TipUIOpCode.OpenHeroTip, reData, null));
        }
    }

    private Vector3 GetShowPos ()
    {
        // Screen centre in pixels; for example, 1280×720 gives (640, 360, 0).
        return new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0f);
    }
	public override void OnOpen (object param)
	{
		base.OnOpen (param);
        UpdateDailySigninData();
	}

	/// <summary>
	/// Removes the handler that UpdateDailySigninData adds on each open, so one open and one close
	/// leave no subscription behind.
	/// </summary>
	public override void OnClose (object param)
	{
		base.OnClose (param);
        GameRolePlayer.GetInstance().OnDailysigninStateChange -= HandleOnDailysigninStateChange;
	}

    /// <summary>
    /// The curValue argument decides the label: any state above None shows string 2906 in green,
    /// and None shows 2905 in red. The list is then reloaded, while each goods cell updates its own
    /// mask through its own subscription.
    /// </summary>
    void HandleOnDailysigninStateChange(int curValue)
    {
        if (curValue > (int)SigninState.None)
        {
            isSignin.text = ManualLangCommon.GetString(2906);
            isSignin.color = Color.green;
        }
        else
        {
            isSignin.text = ManualLangCommon.GetString(2905);
            isSignin.color = Color.red;
        }
        list.Clear();
        list = DailySigninHelper.GetInstance().GetAll();
    }

    /// <summary>
    /// Relies on OnAutoWidgetAssebled having set the labels, scroll view and container. It
    /// subscribes to state changes, rebuilds the container from a fresh list, repositions it, and
    /// then sets the month and status labels.
    /// </summary>
    public void UpdateDailySigninData()
    {
        GameRolePlayer.GetInstance().OnDailysigninStateChange += HandleOnDailysigninStateChange;

        RoleBagCommon.UpdateScrollView(scrollView); 
		
        list.Clear();
        list = DailySigninHelper.GetInstance().GetAll();
        itemContainer.SetContents(list.ToArray());
        itemContainer.Reposition();

        int signinedDay = GameRolePlayer.GetInstance().dailySigninTimes;
        int isDailySignin = GameRolePlayer.GetInstance().dailySigninState;
        signinMonth.text = ManualLangCommon.GetString(3501);
        // State 0 reads as not signed (red); states 1 and 2 read as signed (green).
        if (isDailySignin < (int)DailySigninUI.SigninState.SigninWithoutDouble)
        {
            isSignin.text = ManualLangCommon.GetString(2905);
            isSignin.color = Color.red;
        }
        else
        {
            isSignin.text = ManualLangCommon.GetString(2906);
            isSignin.color = Color.green;
        }
    }

	/// <summary>
	/// Values of GameRolePlayer.dailySigninState. Code compares them with &lt; and &gt;, so their
	/// numeric order matters.
	/// </summary>
	public enum SigninState
    {
        None = 0,
        SigninWithoutDouble = 1,
        SigninWithDouble =2
    }
}
