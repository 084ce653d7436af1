/*
 * A popup that shows the black-market shop (shop type 5 in GameShopManager) as up to two pages of
 * goods, with a countdown to the next refresh and a locked or unlocked state. Label and sprite
 * fields are filled by name in OnAutoWidgetAssebled and the page control in ManualAssembleUI, and
 * OnOpen and SetGoblinShopData use them without null checks. OnOpen loads the goods into the page
 * control, starts a SteinTimer from the manager's countdownTime, and subscribes to the manager's
 * refresh and shop-data events. Each timer update writes the remaining time back to
 * GameShopManager and to the label. The unlock and refresh buttons only open confirmation alerts,
 * handing GameShopManager methods to AlertHelper as callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class BlackMarketUI : AStein2DUIBase
{		
        UILabel nextRefreshTime;
        UISprite unLock;
        UILabel sentence;
        UILabel nextRefreshTime_des;
        UISprite sentenceBG;
        /// <summary>
        /// Page control on the "page_common" child; the arrow handlers and SetGoblinShopData call
        /// into it.
        /// </summary>
        UIPage _commonPage;

        int _curPage;
        /// <summary>
        /// True while a positive countdown is running; set false on TimeUp or when StartCountDown
        /// gets a time of zero or less.
        /// </summary>
        bool inCountDown;
	    /// <summary>
	    /// Created on the first StartCountDown call, which is also the only place its event handler
	    /// is attached, so the handler is attached once.
	    /// </summary>
	    SteinTimer _timer;

        /// <summary>
        /// Goods of shop type 5 as last loaded; SetGoblinShopData replaces the reference on every
        /// call.
        /// </summary>
        List<ShopGoodsData> _totalList = new List<ShopGoodsData>();
        /// <summary>
        /// Both page lists are cleared and refilled on each GetShopGoodsData call.
        /// </summary>
        List<ShopGoodsData> _firstPage = new List<ShopGoodsData>();
        List<ShopGoodsData> _secondPage = new List<ShopGoodsData>();

	   public override float Thickness
	   {
		   get
		   {
			   return 10;
		   }
	   }

	   public override bool UseUIStack
	   {
		   get
		   {
			   return true;
		   }
	   }
	
	   public override SteinUILayer ownerLayer
	   {
		   get
		   {
			   return SteinUILayer.SecondPopup;
		   }
	   }
	
	   protected override void ManualAssembleUI()
	   {
            // If no "page_common" child exists, _commonPage stays null.
            GameObject page = GetGameObjectInChildren("page_common");
            if (page != null)
            {
                _commonPage = NGUITools.AddMissingComponent<UIPage>(page);
            }
	   }
	
	   ShopModule Module
	   {
		   get
		   {
			   // Null when _module is not a ShopModule.
			   ShopModule m=_module as ShopModule;
			   return m;
		   }
	   }
	
	   protected override void InitUI()
	   {

	   }
		

	   /// <summary>
	   /// Routes label and sprite widgets into fields by the widget's object name; other names and
	   /// widget types are ignored.
	   /// </summary>
	   public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,ASteinUIWidgetBase widget)
	   {
			base.OnAutoWidgetAssebled(widgetType, widget);
			switch(widgetType)
			{
			case DynamicUIControlData.WidgetType.Lable:
				SUILableWidget la = widget as SUILableWidget;
				switch(la.lable.name)
				{
                case "next_refreshtime":
                    nextRefreshTime = la.lable;
                    break;
                case "sentence":
                    sentence = la.lable;
                    break;
                case "next_refreshtime_des":
                    nextRefreshTime_des = la.lable;
                    break;
				}
				break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget he = widget as SUISpriteWidget;
                switch (he.sprite.name)
                {
                    case "lock_sprite":
                        unLock = he.sprite;
                        break;
                    case "sentence_bg":
                        sentenceBG = he.sprite;
                        break;
                }
                break;  
			}
	   }

       void OnLeftArrow()
       {
           _commonPage.ToBefore();
       }

       void OnRightArrow()
       {
           _commonPage.ToAfter();
       }

       public override void OnOpen(object param)
       {
           base.OnOpen(param);
           // Both branches load the shop data. Only a null param also shows the greeting line from
           // ids 2560 and 2564 first.
           if (param != null)
           {
               SetGoblinShopData();
           }
           else
           {
               GameShopManager.GetInstance().SaySomething(2560, 2564, sentence, sentenceBG);
               SetGoblinShopData();
           }
           // Starts from the countdown stored in GameShopManager, so the remaining time comes from
           // the manager on every open.
           StartCountDown(GameShopManager.GetInstance().countDownTime);
           GameShopManager.GetInstance().OnBlackMarketDataRefresh += HandleOnBlackMarketDataRefresh;
           //玩家物品购买
           List<ItemCell> temp = GameRolePlayer.GetInstance().itemManager.GetAllSellable();//用物品检测是出售物品
           // The Shop module's menu 6 is opened with the sellable items only when at least one
           // exists.
           if (temp.Count > 0)
           {
               SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 6, temp));
           }
       }

       void HandleOnBlackMarketDataRefresh()
       {
           // The manager announced new black-market data, so the countdown restarts from its
           // stored time.
           StartCountDown(GameShopManager.GetInstance().countDownTime);
       }

       /// <summary>
       /// A positive time starts the timer with (time, 1.0f). Zero or less clears inCountDown and
       /// calls TogglePause, which toggles the timer's paused state instead of stopping it.
       /// Example: StartCountDown(90) starts the timer at 90; StartCountDown(0) only flips the
       /// pause state.
       /// </summary>
       void StartCountDown(float time)
       {
           if (_timer == null)
           {
               _timer = new SteinTimer();
               _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
           }

           if (time > 0)
           {
               inCountDown = true;
               _timer.StartTimer(time, 1.0f);
           }
           else
           {
               inCountDown = false;
               _timer.TogglePause();
           }
       }

       void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
       {
           switch (eventType)
           {
               // Shows zero time once the countdown ends; the label is not read from the timer
               // here.
               case SteinTimerEvent.TimeUp:
                   inCountDown = false;
                   nextRefreshTime.text = "00:00:00";
                   break;
               case SteinTimerEvent.TimeUpdate:
                   // Keeps GameShopManager's countdown in step with the timer on every update,
                   // then redraws the label.
                   GameShopManager.GetInstance().SetCountDownTime(_timer.leftTime);
                   RefreshLeftTime(_timer.leftTime);
                   break;
           }
       }

       void RefreshLeftTime(float time)
       {
           // Uses the same GetTimeStr flags as the Upgraded branch of SetGoblinShopData, so both
           // writes give the label one format.
           nextRefreshTime.text = StringUtils.GetTimeStr(time, false, true, true, true);
       }

       void SetGoblinShopData()
       {
           FunctionState func = FunctionStateManager.GetInstance().Find(FunctionID.BLACK_MARKET);//功能是否开启
           // These subscriptions run every time the shop data is set, each removed first.
           FunctionStateManager.GetInstance().OnFunctionStateUpdate -= HandleOnFunctionStateUpdate;
           FunctionStateManager.GetInstance().OnFunctionStateUpdate += HandleOnFunctionStateUpdate;
           GameShopManager.GetInstance().OnShopDataChange -= HandleOnShopDataChange;
           GameShopManager.GetInstance().OnShopDataChange += HandleOnShopDataChange;
           GameObject refreshObj = GetGameObjectInChildren("refresh");
           GameObject LockObj = GetGameObjectInChildren("unlock");
           ShopInfo info = GameShopManager.GetInstance().GetShopInfoByShopType(5);
           // Locked: shows the lock sprite and unlock group, hides the refresh group, and shows
           // the refresh string with text 8801.
           if (func.State == (int)UpgradeState.UpgradeAvailable)
           {
               unLock.gameObject.SetActive(true);
               nextRefreshTime_des.text = ManualLangCommon.GetString(8801);
               LockObj.gameObject.SetActive(true);
               refreshObj.gameObject.SetActive(false);
               nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(info.refreshTime);
           }
           else if (func.State == (int)UpgradeState.Upgraded)
           { 
               // Any hideTimeFlag other than -1 shows the countdown with text 8802; -1 shows the
               // refresh string with text 8801.
               if (info.hideTimeFlag != -1)
               {
                   nextRefreshTime_des.text = ManualLangCommon.GetString(8802);
                   nextRefreshTime.text = StringUtils.GetTimeStr(GameShopManager.GetInstance().countDownTime, false, true, true, true);
               }
               else
               {
                   nextRefreshTime_des.text = ManualLangCommon.GetString(8801);
                   nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(info.refreshTime);
               }
               unLock.gameObject.SetActive(false);
               GameShopManager.GetInstance().SaySomething(2548, 2552, sentence, sentenceBG);
               LockObj.gameObject.SetActive(false);
               refreshObj.gameObject.SetActive(true);
           }           
           // Runs for every function state. A null info.list makes GetShopGoodsData return null
           // for SetDatas.
           _totalList = info.list;
           PageData[] pageData = GetShopGoodsData(_totalList);
           _commonPage.SetDatas(pageData);
           // Jumps to the first page on every load; the false is passed as ToPage's second
           // argument.
           _commonPage.ToPage(0,false);
       }
        
		private void HandleOnFunctionStateUpdate(FunctionStateEvt evt, FunctionState fun)
		{

		}

        /// <summary>
        /// Only a successful purchase (true) shows a line from ids 2568 and 2572. A failed one
        /// changes nothing here.
        /// </summary>
        void HandleOnShopDataChange(bool boughtResult)
        {
            if (boughtResult)
            {
                GameShopManager.GetInstance().SaySomething(2568, 2572, sentence, sentenceBG);
            }
        }

        void OnBossClick()//和服务器国王对话
        {
            GameShopManager.GetInstance().SaySomething(2564, 2568, sentence, sentenceBG);
        }
        void OnBtnUnlock()//解锁
        {
            // Text 2908 is formatted with the unlock price from GameShopManager, and
            // SendBoughtshopUnlockMessage is the alert's callback.
            string str = string.Format(ManualLangCommon.GetString(2908), GameShopManager.GetInstance().blackMarketUnlockMoney);
            AlertHelper.ShowAlert(str, (Byte)ShopModule.ShopCmd.Bought, GameShopManager.GetInstance().SendBoughtshopUnlockMessage);            
        }
        /// <summary>
        /// The first 6 goods go to page 0 and the next 6 to page 1; the second page is left out
        /// when there are 6 goods or fewer.
        /// </summary>
        PageData[] GetShopGoodsData(List<ShopGoodsData> list)
        {
            // Both lists are cleared before the null check, so a null list also empties the reused
            // pages.
            _firstPage.Clear();
            _secondPage.Clear();
            if (list == null)
            {
                return null;
            }
            else
            {
                // One page, or two when the list has more than 6 goods.
                PageData[] pageData = new PageData[list.Count > 6 ? 2 : 1];
                // Indices 0 to 5 go to page 0 and 6 to 11 to page 1. Anything from index 12 on is
                // not placed on either page. Example: 14 goods give page 0 items 0 to 5, page 1
                // items 6 to 11, and items 12 and 13 are not shown. An empty list gives one page
                // holding an empty list.
                for (int i = 0; i <= 5 && i < list.Count; i++)
                {
                    _firstPage.Add(list[i]);
                }

                for (int i = 6; i <= 11 && i < list.Count; i++)
                {                  
                    _secondPage.Add(list[i]);
                }
                pageData[0] = new PageData(0, _firstPage);
                if (pageData.Length > 1) pageData[1] = new PageData(1, _secondPage);
                return pageData;
            }            
        }
        void OnRefreshShop()//刷新按钮
        {
            FunctionState func = FunctionStateManager.GetInstance().Find(FunctionID.BLACK_MARKET);//功能是否开启
            // The locked state shows the same unlock prompt as OnBtnUnlock.
            if (func.State == (int)UpgradeState.UpgradeAvailable)//功能未开启
            {
                string str = string.Format(ManualLangCommon.GetString(2908), GameShopManager.GetInstance().blackMarketUnlockMoney);
                AlertHelper.ShowAlert(str, (Byte)ShopModule.ShopCmd.Bought, GameShopManager.GetInstance().SendBoughtshopUnlockMessage);      
            }
            if (func.State == (int)UpgradeState.Upgraded)//功能已开启
            {
                ShopInfo info = GameShopManager.GetInstance().GetShopInfoByShopType(5);
                // The price row is refreshCount + 1, capped at row 30. Example: refreshCount 4
                // reads row 5, and refreshCount 30 or more reads row 30. Both branches confirm
                // with RefreshShopInfo as the callback and text 208 as the last argument.
                if (info.refreshCount >= 30)
                {
                    CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
                    string str = GameShopManager.GetInstance().GetRefreshMoneyString(data, info);
                    AlertHelper.ShowAlert(str, (Byte)ShopModule.ShopCmd.Bought, GameShopManager.GetInstance().RefreshShopInfo, null, ManualLangCommon.GetString(208));
                }
                else
                {
                    CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(info.refreshCount + 1);
                    string str = GameShopManager.GetInstance().GetRefreshMoneyString(data, info);
                    AlertHelper.ShowAlert(str, (Byte)ShopModule.ShopCmd.Bought, GameShopManager.GetInstance().RefreshShopInfo, null, ManualLangCommon.GetString(208));
                }
            }
        }
}
