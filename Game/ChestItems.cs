/*
 * UI items of the treasure chest screen for the bronze, gold and soul stone chests. As the screen
 * is assembled, each item picks out its labels, buttons and containers by widget name in
 * OnAutoWidgetAssebled. It then fills them from its chest data in SetContentImpl, so assembly has
 * to come first. While shown, the bronze and gold items listen to their chest's timer and
 * first-draw change, redraw prices and free-draw text when the timer starts or ends, and detach in
 * OnRemove. Buy handlers check money before asking TreasureChestDataManager for chests, and report
 * clicks to GuideSystem and UserFootprintHelper.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bronze chest item, paid in coin. Whether it is free comes from ChestData.IsFree.
/// </summary>
public class ChestItemBronze : ASUIItemBase
{
    private UILabel freeLableUpper;
    private UILabel freeLableLower;
    private UILabel viewCost;
    private UILabel buyCost;
    private UILabel buy10Cost;
    private UILabel draw10Ads;
    private UIButton viewDetailBtn;
    private TweenPosition viewDetaiTween;
    /// <summary>
    /// Kept so that the handler added to the view tween's onFinished in OnViewTapped can be removed
    /// when it runs.
    /// </summary>
    private EventDelegate _viewDetailTweenCompleteDele;

    /// <summary>
    /// The item's content cast to NormalChestData. It is null when the content is of another type.
    /// </summary>
    private NormalChestData ChestData
    {
        get { return _content as NormalChestData; }
    }


    /// <summary>
    /// Stores widgets by name, and names not listed are ignored. SetContentImpl and
    /// OnFreeStateChange write to these labels, so every listed label name has to be present in the
    /// layout.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "free_lable_upper":
                        freeLableUpper = lableWidget.lable;
                        break;
                    case "cost_value":
                        viewCost = lableWidget.lable;
                        break;
                    case "free_lable_lower":
                        freeLableLower = lableWidget.lable;
                        break;
                    case "buy_cost_value":
                        buyCost = lableWidget.lable;
                        break;
                    case "buy_10_cost_value":
                        buy10Cost = lableWidget.lable;
                        break;
                    case "chest_lable":
                        draw10Ads = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
                switch (buttonWidget.button.name)
                {
                    case "view_chest_btn":
                        viewDetailBtn = buttonWidget.button;
                        // The tween is reached through the button's UIPlayTween target. The button
                        // therefore needs a UIPlayTween whose target carries a TweenPosition.
                        viewDetaiTween = viewDetailBtn.GetComponent<UIPlayTween>().tweenTarget.GetComponent<TweenPosition>();

                        break;
                }
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        // Prices and free text are drawn first. The handlers are attached afterwards, so later
        // timer and first-draw changes redraw them.
        OnFreeStateChange();
        // Ten chests cost nine single prices: a cost of 100 shows 900.
        buy10Cost.text = (ChestData.cost * 9).ToString();
        // OnRemove detaches these handlers from the current ChestData. The content must therefore
        // stay the same object between the two calls, or the handlers stay attached to the old
        // data.
        ChestData.timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        ChestData.OnIsFirstChange += HandleOnIsFirstChange;
        UpdateAds();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        ChestData.timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
        ChestData.OnIsFirstChange -= HandleOnIsFirstChange;
    }

    private void HandleOnIsFirstChange(bool curValue)
    {
        UpdateAds();
    }

    /// <summary>
    /// Only the start and the end of the timer switch the labels between free and paid text. Other
    /// timer events leave the labels as they are.
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeStart:
                OnFreeStateChange();
                break;
            case SteinTimerEvent.TimeUp:
                OnFreeStateChange();
                break;
        }
    }

    /// <summary>
    /// Reports the tap to the guide, then waits for the detail tween to finish before telling the
    /// guide that the chest screen is open.
    /// </summary>
    protected  void OnViewTapped()
    {
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "view_chest_btn"));
        GuideSystem.GetInstance().Flag_ChestBronze_HeadLooked = true;
        _viewDetailTweenCompleteDele = new EventDelegate(OnViewDetailTweenComplete);
        // A new delegate is made on each tap, and OnViewDetailTweenComplete removes it.
        viewDetaiTween.onFinished.Add(_viewDetailTweenCompleteDele);

        UserFootprintHelper.SetFootprint(UserFootprintType.FirstViewBronzeChest);
    }

    protected  void OnViewDetailTweenComplete()
    {
        // Removes itself, so the open event is sent once per tap.
        viewDetaiTween.onFinished.Remove(_viewDetailTweenCompleteDele);
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.TreasureChest, 0));
    }

    protected  void OnBuyOne()
    {
        // A free draw skips the coin check, because || does not call CheckMoney when IsFree is
        // true.
        if (ChestData.IsFree || AlertHelper.CheckMoney(MoneyType.Coin, ChestData.cost))
        {
            TreasureChestDataManager.GetInstance().BuyChest(ChestType.Bronze, 1);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "buy_btn"));
            GuideSystem.GetInstance().Flag_Chest_IsFinish = 0;
            

            // Checked before the next line sets FirstOpenOneBronzeChest. The second footprint is
            // therefore only set on a free buy that follows an earlier bronze open.
            if (ChestData.IsFree && UserFootprintHelper.IsComplete(UserFootprintType.FirstOpenOneBronzeChest))
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.SecondBuyFreeBronzeChest);
            }

            UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenOneBronzeChest);
        }
    }

    protected  void OnBuyTen()
    {
        // Ten draws are never free here; they cost nine single prices in coin.
        if (AlertHelper.CheckMoney(MoneyType.Coin, ChestData.cost * 9))
        {
            TreasureChestDataManager.GetInstance().BuyChest(ChestType.Bronze, 10);
        }
    }

    protected string GetFreeLableStr()
    {
        // Fills the 34001 text with the free draws left and the maximum, e.g. 2 and 5.
        return string.Format(GameUILangDataForm.GetInstance().GetString(34001), ChestData.FreeCount, ChestData.MaxFreeCount);
    }

    protected string GetNormalLableStr()
    {
        // Fills the 34002 text with ChestData.countDownTime, formatted by StringUtils.GetTimeStr.
        return string.Format(GameUILangDataForm.GetInstance().GetString(34002),
            StringUtils.GetTimeStr(ChestData.countDownTime, false, true, true, true));
    }

    protected  void OnFreeStateChange()
    {
        // When free, both cost labels show the 34000 text and both free labels show the draws
        // left. When not free, the cost labels show the price and the free labels show the
        // countdown or the 34009 text.
        if (ChestData.IsFree)
        {
            string str = GameUILangDataForm.GetInstance().GetString(34000);
            buyCost.text = str;
            viewCost.text = str;

            freeLableLower.text = freeLableUpper.text = GetFreeLableStr();
        }
        else
        {
            viewCost.text = buyCost.text = ChestData.cost.ToString();

            
            // Free draws are left but IsFree is false, so the countdown text is shown.
            if (ChestData.FreeCount > 0)
            {
                freeLableLower.text = freeLableUpper.text = GetNormalLableStr();
            } 
            else
            {
                freeLableLower.text = freeLableUpper.text = GameUILangDataForm.GetInstance().GetString(34009);
            }
        }
    }

    protected void UpdateAds()
    {
        // isFirst picks which language string the ten-draw label shows. HandleOnIsFirstChange
        // reruns this whenever isFirst changes.
        if (ChestData.isFirst)
        {
            draw10Ads.text = GameUILangDataForm.GetInstance().GetString(34007);
        }
        else
        {
            draw10Ads.text = GameUILangDataForm.GetInstance().GetString(34004);
        }
    }
}

/// <summary>
/// Gold chest item, paid in gold. Unlike the bronze item, its free display comes from FreeCount and
/// IsCounting, and it waits for no tween.
/// </summary>
public class ChestItemGold : ASUIItemBase
{
    private UILabel freeLableUpper;
    private UILabel freeLableLower;
    private UILabel viewCost;
    private UILabel buyCost;
    private UILabel buy10Cost;
    private UILabel draw10Ads;

    private NormalChestData ChestData
    {
        get { return _content as NormalChestData; }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "free_lable_upper":
                        freeLableUpper = lableWidget.lable;
                        break;
                    case "cost_value":
                        viewCost = lableWidget.lable;
                        break;
                    case "free_lable_lower":
                        freeLableLower = lableWidget.lable;
                        break;
                    case "buy_cost_value":
                        buyCost = lableWidget.lable;
                        break;
                    case "buy_10_cost_value":
                        buy10Cost = lableWidget.lable;
                        break;
                    case "chest_lable":
                        draw10Ads = lableWidget.lable;
                        break;
                }
                break;
        }
    }

    
    public override void SetContentImpl(object content)
    {
        OnFreeStateChange();
        buy10Cost.text = (ChestData.cost * 9).ToString();
        ChestData.timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        ChestData.OnIsFirstChange += HandleOnIsFirstChange;
        UpdateAds();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        ChestData.timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
        ChestData.OnIsFirstChange -= HandleOnIsFirstChange;
    }

    private void HandleOnIsFirstChange(bool curValue)
    {
        UpdateAds();
    }


    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeStart:
                OnFreeStateChange();
                break;
            case SteinTimerEvent.TimeUp:
                OnFreeStateChange();
                break;
        }
    }

        /// <summary>
        /// Sends both guide events at once, without the tween wait used by the bronze item.
        /// </summary>
        protected  void OnViewTapped()
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "view_chest_btn"));
            GuideSystem.GetInstance().Flag_ChestGold_HeadLooked = true;
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.TreasureChest, 0));

            UserFootprintHelper.SetFootprint(UserFootprintType.FirstViewGoldChest);
        }

        protected  void OnBuyOne()
        {
            // A free draw skips the gold check.
            if (ChestData.IsFree || AlertHelper.CheckMoney(MoneyType.Gold, ChestData.cost))
            {
                TreasureChestDataManager.GetInstance().BuyChest(ChestType.Gold, 1);
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "buy_btn"));
                GuideSystem.GetInstance().Flag_Chest_IsFinish = 3;
                

                UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenOneGoldChest);
            }
        }

        protected  void OnBuyTen()
        {
            if (AlertHelper.CheckMoney(MoneyType.Gold, ChestData.cost * 9))
            {
                TreasureChestDataManager.GetInstance().BuyChest(ChestType.Gold, 10);
            }
        }

        protected string GetFreeLableStr()
        {
            return string.Format(GameUILangDataForm.GetInstance().GetString(34001), ChestData.FreeCount, ChestData.MaxFreeCount);
        }

        protected string GetNormalLableStr()
        {
            return string.Format(GameUILangDataForm.GetInstance().GetString(34002),
                StringUtils.GetTimeStr(ChestData.countDownTime, false, true, true, true));
        }

        /// <summary>
        /// Checked in order. Free draws left show the free text. Otherwise a running countdown
        /// shows the price with the countdown, and anything else shows the price with the 34009
        /// text. The free text depends on FreeCount alone, not on IsFree, yet OnBuyOne skips the
        /// gold check only when IsFree is true.
        /// </summary>
        protected  void OnFreeStateChange()
        {
            if (ChestData.FreeCount > 0)
            {
                string str = GameUILangDataForm.GetInstance().GetString(34000);
                buyCost.text = str;
                viewCost.text = str;

                freeLableLower.text = freeLableUpper.text = GetFreeLableStr();
            }
            else if (ChestData.IsCounting)
            {
                viewCost.text = buyCost.text = ChestData.cost.ToString();
                freeLableLower.text = freeLableUpper.text = GetNormalLableStr();
            }
            else
            {
                viewCost.text = buyCost.text = ChestData.cost.ToString();
                freeLableLower.text = freeLableUpper.text = GameUILangDataForm.GetInstance().GetString(34009);
            }
        }

        protected void UpdateAds()
        {
            // Same choice as in the bronze item, using the 34008 and 34005 strings.
            if (ChestData.isFirst)
            {
                draw10Ads.text = GameUILangDataForm.GetInstance().GetString(34008);
            }
            else
            {
                draw10Ads.text = GameUILangDataForm.GetInstance().GetString(34005);
            }
        }
}

        /// <summary>
        /// Soul stone chest item, paid in gold behind a VIP check. It shows the week's hero and
        /// today's heroes, each in both an upper and a lower container.
        /// </summary>
        public class ChestItemSoulStone : ASUIItemBase
        {
            private UILabel viewCost;
            private UILabel buyCost;
            private UILabel draw10Ads;

            private SUIFactoryContainer upperWeekHeroContainer;
            private SUIFactoryContainer lowerWeekHeroContainer;
            private SUIFactoryContainer upperTodayHeroContainer;
            private SUIFactoryContainer lowerTodayHeroContainer;

            /// <summary>
            /// Public backing field. Assigning it directly does not pass the prefab to containers
            /// that are already assembled.
            /// </summary>
            public TreasureRewardItem _heroPrefab;

            /// <summary>
            /// Setting heroPrefab passes it to every container already assembled, and containers
            /// assembled later take it in OnAutoWidgetAssebled. Either order therefore ends with
            /// all four containers using the same prefab.
            /// </summary>
            public TreasureRewardItem heroPrefab
            {
                get { return _heroPrefab; }
                set
                {
                    _heroPrefab = value;

                    if (upperTodayHeroContainer != null)
                    {
                        upperTodayHeroContainer.SetPrefab(_heroPrefab);
                    }

                    if (upperWeekHeroContainer != null)
                    {
                        upperWeekHeroContainer.SetPrefab(_heroPrefab);
                    }

                    if (lowerTodayHeroContainer != null)
                    {
                        lowerTodayHeroContainer.SetPrefab(_heroPrefab);
                    }

                    if (lowerWeekHeroContainer != null)
                    {
                        lowerWeekHeroContainer.SetPrefab(_heroPrefab);
                    }
                }
            }

            private SoulChestData ChestData
            {
                get { return _content as SoulChestData; }
            }


            public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
            {
                base.OnAutoWidgetAssebled(widgetType, widget);
                switch (widgetType)
                {
                    case DynamicUIControlData.WidgetType.Lable:
                        SUILableWidget lableWidget = widget as SUILableWidget;
                        switch (lableWidget.lable.name)
                        {
                            case "cost_value":
                                viewCost = lableWidget.lable;
                                break;
                            case "buy_cost_value":
                                buyCost = lableWidget.lable;
                                break;
                            case "chest_lable":
                                draw10Ads = lableWidget.lable;
                                break;
                        }
                        break;
                    case DynamicUIControlData.WidgetType.Container:
                        SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                        switch (containerWidget.container.name)
                        {
                            case "upper_today_hero_container":
                                upperTodayHeroContainer = containerWidget.container;
                                // Takes the current prefab, which is still null if heroPrefab is
                                // only set later; the setter then passes it on.
                                upperTodayHeroContainer.SetPrefab(heroPrefab);
                                break;
                            case "upper_week_hero_container":
                                upperWeekHeroContainer = containerWidget.container;
                                upperWeekHeroContainer.SetPrefab(heroPrefab);
                                break;
                            case "lower_today_hero_container":
                                lowerTodayHeroContainer = containerWidget.container;
                                lowerTodayHeroContainer.SetPrefab(heroPrefab);
                                break;
                            case "lower_week_hero_container":
                                lowerWeekHeroContainer = containerWidget.container;
                                lowerWeekHeroContainer.SetPrefab(heroPrefab);
                                break;
                        }
                        break;
                }
            }

            /// <summary>
            /// No timer is watched here, so the free or paid price is read only when the content is
            /// set.
            /// </summary>
            public override void SetContentImpl(object content)
            {
                if (ChestData.IsFree)
                {
                    viewCost.text = buyCost.text = GameUILangDataForm.GetInstance().GetString(34000);
                }
                else
                {
                    viewCost.text = buyCost.text = ChestData.cost.ToString();
                }

                draw10Ads.text = GameUILangDataForm.GetInstance().GetString(34006);
                

                // The week's hero becomes a single hero reward. The same list is cleared and
                // reused below for today's heroes.
                List<ChestRewardItem> todayRewards = new List<ChestRewardItem>();
                ChestRewardItem rewardData = new ChestRewardItem();
                rewardData.rewardType = RewardID.Hero;
                rewardData.id = ChestData.weekSoulStoneHero;
                todayRewards.Add(rewardData);

                // ToArray makes a new array for each container, and the upper and lower containers
                // get the same entries.
                upperWeekHeroContainer.SetContents(todayRewards.ToArray(), -1);
                lowerWeekHeroContainer.SetContents(todayRewards.ToArray(), -1);
                upperWeekHeroContainer.Reposition();
                lowerWeekHeroContainer.Reposition();

                todayRewards.Clear();
                // One hero reward for each id in todaySoulStoneHero; an empty array gives both
                // today containers an empty array.
                for (int i = 0; i < ChestData.todaySoulStoneHero.Length; i++)
                {
                    ChestRewardItem r = new ChestRewardItem();
                    r.rewardType = RewardID.Hero;
                    r.id = ChestData.todaySoulStoneHero[i];
                    todayRewards.Add(r);
                }

                upperTodayHeroContainer.SetContents(todayRewards.ToArray(), -1);
                lowerTodayHeroContainer.SetContents(todayRewards.ToArray(), -1);
                upperTodayHeroContainer.Reposition();
                lowerTodayHeroContainer.Reposition();
            }

            protected void OnBuyOne()
            {
                // Buys only when AlertHelper.CheckVip(8) and the gold check both pass. Because &&
                // stops at the first failure, the money check is skipped when the VIP check fails.
                // There is no free path here.
                if (AlertHelper.CheckVip(8) && AlertHelper.CheckMoney(MoneyType.Gold, ChestData.cost))
                {
                    TreasureChestDataManager.GetInstance().BuyChest(ChestType.Soul, 1);
                }
            }
}
