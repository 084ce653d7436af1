/*
 * Popup that lists the treasure chests. Opening sets up effects, preloads a fixed set of
 * resources, resets the guide flags, subscribes to chest reward and reset events, and builds the
 * chest items. Each chest item is created once from an object loaded through the module. It gets
 * the module id, is created, is filled from TreasureChestDataManager and is added to the
 * container. Closing removes the subscriptions, releases the resources and destroys the items.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestSelectUI : AStein2DUIBase
{
    /// <summary>
    /// Assigned in OnAutoWidgetAssebled. InitChests and ClearChest rely on it being set.
    /// </summary>
    private SUIFactoryContainer _chestItemContainer;
    private ChestItemBronze bronzeChest;
    private ChestItemGold goldChest;
    private ChestItemSoulStone soulChest;
    /// <summary>
    /// Holds every resource handle taken on open, so ReleaseRes can release each one on close.
    /// </summary>
    private List<ASteinResourceBase> resList = new List<ASteinResourceBase>();

    protected override void ManualAssembleUI()
    {
        
    }

    protected override void InitUI()
    {
        
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override float Thickness
    {
        get { return 10; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                _chestItemContainer = containerWidget.container;
                break;
        }
    }

    protected void LoadRes()
    {
        LoadRes(SteinResType.Effect, 20218);
        LoadRes(SteinResType.Effect, 20230);
        LoadRes(SteinResType.Texture, 5013);
        LoadRes(SteinResType.Effect, 51016);
        LoadRes(SteinResType.Effect, 50016);
        LoadRes(SteinResType.Effect, 51015);
        LoadRes(SteinResType.Effect, 50015);
        LoadRes(SteinResType.Effect, 51017);
        LoadRes(SteinResType.Effect, 50017);
    }

    protected void LoadRes(SteinResType type, int effectID)
    {
        ASteinResourceBase res = SteinResourceManager.GetInstance().GetResource(type, effectID);
        // Handles accumulate here until ReleaseRes clears the list.
        resList.Add(res);
    }

    protected void ReleaseRes()
    {
        foreach (var res in resList)
        {
            res.Release();
        }

        // Cleared so the next open starts with an empty list and handles already released are not
        // released again.
        resList.Clear();
    }



        public override void OnOpen(object param)
        {
            base.OnOpen(param);
            GameEffectManager.GetInstance().InitRes();
            LoadRes();

            // Both head-looked flags are reset on every open.
            GuideSystem.GetInstance().Flag_ChestBronze_HeadLooked = false;
            GuideSystem.GetInstance().Flag_ChestGold_HeadLooked = false;

            // Removing before adding keeps a single subscription even if OnOpen runs twice without
            // OnClose.
            TreasureChestDataManager.GetInstance().OnChestReward -= HandleOnChestReward;
            TreasureChestDataManager.GetInstance().OnChestReward += HandleOnChestReward;

            TreasureChestDataManager.GetInstance().OnChestReset -= HandleOnChestReset;
            TreasureChestDataManager.GetInstance().OnChestReset += HandleOnChestReset;

            InitChests();

            UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenChestSelectUI);
        }

        protected void InitChests()
        {
            // Unlock check 8 decides whether the soul chest is built. Otherwise only bronze and
            // gold are shown.
            if (FunctionStateManager.GetInstance().IsUnLockShow(8))
                {
                    // The null check means a later call keeps existing items as they are. A reset
                    // only adds chests that are not present yet.
                    if (bronzeChest == null)
                    {
                        bronzeChest = SteinGeneralUtils.EnsureComponent<ChestItemBronze>(Instantiate(LoadObject("chest_item_bronze")) as GameObject);
                        bronzeChest.SetModule(Module.ModuleID);
                        // OnCreate runs before SetContent, so the widgets exist when the content
                        // is applied.
                        bronzeChest.OnCreate();

                        bronzeChest.SetContent(TreasureChestDataManager.GetInstance().BronzeChest);
                        _chestItemContainer.AddItem(bronzeChest, true);
                        // Done after the item is added, so its depth is set relative to this UI's
                        // depth.
                        NGUITools.AdjustDepth(bronzeChest.gameObject, (int)Depth);
                    }

                    if (goldChest == null)
                    {
                        goldChest = SteinGeneralUtils.EnsureComponent<ChestItemGold>(Instantiate(LoadObject("chest_item_gold")) as GameObject);
                        goldChest.SetModule(Module.ModuleID);
                        goldChest.OnCreate();

                        goldChest.SetContent(TreasureChestDataManager.GetInstance().GoldChest);
                        _chestItemContainer.AddItem(goldChest, true);

                        NGUITools.AdjustDepth(goldChest.gameObject, (int)Depth);
                    }

                    if (soulChest == null)
                    {
                        soulChest = SteinGeneralUtils.EnsureComponent<ChestItemSoulStone>(Instantiate(LoadObject("chest_item_soul")) as GameObject);
                        soulChest.SetModule(Module.ModuleID);
                        soulChest.OnCreate();
                        // The hero prefab is in place before SetContent runs.
                        soulChest.heroPrefab = LoadGameObject("soul_goods_item").AddComponent<TreasureRewardItem>();

                        soulChest.SetContent(TreasureChestDataManager.GetInstance().SoulChest);
                        _chestItemContainer.AddItem(soulChest, true);
                        NGUITools.AdjustDepth(soulChest.gameObject, (int)Depth);
                    }
                }
                else
                {
                    if (bronzeChest == null)
                    {
                        bronzeChest = SteinGeneralUtils.EnsureComponent<ChestItemBronze>(Instantiate(LoadObject("chest_item_bronze")) as GameObject);
                        bronzeChest.SetModule(Module.ModuleID);
                        bronzeChest.OnCreate();

                        bronzeChest.SetContent(TreasureChestDataManager.GetInstance().BronzeChest);
                        _chestItemContainer.AddItem(bronzeChest, true);
                        NGUITools.AdjustDepth(bronzeChest.gameObject, (int)Depth);
                    }

                    if (goldChest == null)
                    {
                        goldChest = SteinGeneralUtils.EnsureComponent<ChestItemGold>(Instantiate(LoadObject("chest_item_gold")) as GameObject);
                        goldChest.SetModule(Module.ModuleID);
                        goldChest.OnCreate();

                        goldChest.SetContent(TreasureChestDataManager.GetInstance().GoldChest);
                        _chestItemContainer.AddItem(goldChest, true);

                        NGUITools.AdjustDepth(goldChest.gameObject, (int)Depth);
                    }
                }
            
            // Layout is refreshed once, after all additions.
            _chestItemContainer.Reposition();
            NGUITools.MarkAsChanged(gameObject);
        }

        private void HandleOnChestReset()
        {
            InitChests();
        }
    

        private void HandleOnChestReward(ChestReward reward)
        {
            AudioManager.GetInstance().UIFuncAudioManager.Play(1023);
            // The reward is passed on as the open parameter of the module's UI 1.
            Module.OpenUI(1, reward);
        }

        private void ClearChest()
        {
            if (bronzeChest != null)
            {
                _chestItemContainer.RemoveItem(bronzeChest, false);
                UnityEngine.Object.Destroy(bronzeChest.gameObject);
            }

            if (goldChest != null)
            {
                _chestItemContainer.RemoveItem(goldChest, false);
                UnityEngine.Object.Destroy(goldChest.gameObject);
            }

            if (soulChest != null)
            {
                _chestItemContainer.RemoveItem(soulChest, false);
                UnityEngine.Object.Destroy(soulChest.gameObject);
            }

        }

        /// <summary>
        /// Unsubscribing comes before the items are destroyed, so no reward or reset callback
        /// reaches them afterwards.
        /// </summary>
        public override void OnClose(object param)
        {
            base.OnClose(param);
            TreasureChestDataManager.GetInstance().OnChestReward -= HandleOnChestReward;
            TreasureChestDataManager.GetInstance().OnChestReset -= HandleOnChestReset;
            GameEffectManager.GetInstance().Release();
            ReleaseRes();

            ClearChest();
        }


        public override void OnOpenComplete(object param)
        {
            base.OnOpenComplete(param);
            ThrowGuideEvt();
        }

        /// <summary>
        /// The guide event is also raised when the UI comes back to the top of the stack, not only
        /// on first open.
        /// </summary>
        public override void OnUIStackShow()
        {
            base.OnUIStackShow();
            ThrowGuideEvt();
        }

        private void ThrowGuideEvt()
        {
            // Guide 1 takes precedence: if both guides are open, only the bronze chest event is
            // sent.
            if (GuideSystem.GetInstance().IsOpenGuide(1))
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(bronzeChest, SteinModuleId.TreasureChest, 0));
            } 
            else if (GuideSystem.GetInstance().IsOpenGuide(20))
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(goldChest, SteinModuleId.TreasureChest, 0));
            }
        }

        public override void Release()
        {
            base.Release();
            ClearChest();
        }

    
}
