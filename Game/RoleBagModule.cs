/*
 * Runs the RoleBag UI module. It registers the bag screens under RoleBagAll ids, handles no
 * messages, and answers two custom commands that refill the lists of a bag screen if it is open.
 * Two helpers serve "way to get" lists: UpdateGetWayList fills a container with chapter loop plots
 * from an item's drop list. HandleOnItemEvent_WayToGet opens the Chapter module at a clicked plot
 * once that plot is opened.
 */
using UnityEngine;

/// <summary>
/// 背包
/// </summary>
public class RoleBagModule : ASteinUIModuleBase
{
    #region Override

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.RoleBag; }
    }

    public override bool UseUICache
    {
        get { return true; }
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)
        {
            // Each refresh runs only if that screen is currently open; otherwise the command does
            // nothing.
            case (int) RoleBagCmd.OnshowAll:
                RoleBagUI roleBagUI = GetOpennedUi((int) RoleBagAll.role_bag_ui) as RoleBagUI;
                if (roleBagUI != null)
                {
                    roleBagUI.SetTotalData();
                    roleBagUI.SetConsumabelData();
                    roleBagUI.SetEquipData();
                    roleBagUI.SetSoulStoneData();
                    roleBagUI.SetScrollView();
                }
                break;
            case (int) RoleBagCmd.OnshowFragment:
                PieceBagUI pieceBagUI = GetOpennedUi((int) RoleBagAll.piece_bag_ui) as PieceBagUI;
                if (pieceBagUI != null)
                {
                    pieceBagUI.SetTotalData();
                    pieceBagUI.SetScrollData();
                    pieceBagUI.SetEquipData();
                }
                break;
        }
    }

    protected override void RegistUIs()
    {
        // Keys are RoleBagAll ids, each paired with a UI resource name and class; bag_item_info_ui
        // gets no entry here.
        UIRegist.Add((int) RoleBagAll.role_bag_ui, new UIRegisttryData("role_bag_ui", typeof (RoleBagUI)));
        UIRegist.Add((int) RoleBagAll.sell_goods_item, new UIRegisttryData("sell_goods_item", typeof (SellGoodsUI)));
        UIRegist.Add((int) RoleBagAll.item_detail_ui, new UIRegisttryData("bag_item_detail_info_ui", typeof (RoleBagItemDetailUI)));
        UIRegist.Add((int) RoleBagAll.item_compose_ui, new UIRegisttryData("compose_item_ui", typeof (ComposeItemUI)));
        UIRegist.Add((int) RoleBagAll.piece_bag_ui, new UIRegisttryData("piece_bag_ui", typeof (PieceBagUI)));
        UIRegist.Add((int) RoleBagAll.soul_stone_ui, new UIRegisttryData("soul_stone_details_ui", typeof (SoulStoneUI)));
        UIRegist.Add((int) RoleBagAll.hero_eat_medicine_ui, new UIRegisttryData("hero_eat_medicine_ui", typeof (HeroEatMedicineUI)));
    }


    public override bool OnMessage(MessageBase message)
    {
        // Returns false for every message.
        return false;
    }

    public void HandleOnItemEvent_WayToGet(int uiid, int eventOp, ASUIItemBase item)
    {
        // Only op 0 acts. A cell whose data is not a LoopPlotData stops silently, and a plot not
        // yet opened shows alert 8699 instead of opening the Chapter module.
        if (eventOp == 0)
        {
            ListItem_SummonPlot cell = item as ListItem_SummonPlot;
            LoopPlotData data = cell.GetData() as LoopPlotData;
            if (data == null)
            {
                return;
            }
            if (!data.IsOpened)
            {
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8699));
                return;
            }
            int plotId = data.plotId;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                                                                             SteinModuleId.Chapter,
                                                                             0, plotId));
        }
    }

    public void UpdateGetWayList(SUIFactoryContainer container, ItemData item)
    {
        var ids = item.dropFromList;
        var plots = new System.Collections.Generic.List<LoopPlotData>();
        foreach (int id in ids)
        {
            // Entries keep the order of dropFromList, and each result of GetLoopPlotData is added
            // as returned.
            LoopPlotData loop = GameChapterManager.GetInstance().GetLoopPlotData(id);
            plots.Add(loop);
        }
        container.SetContents(plots.ToArray());
        // Lays the cells out again once the new contents are set.
        container.Reposition();
    }

    #endregion

    /// <summary>
    /// Ids for this module's screens, used as registry keys and in UIControlCommand opens from the
    /// bag screens.
    /// </summary>
    public class RoleBagAll
    {
        public const int role_bag_ui = 0;
        public const int bag_item_info_ui = 1;
        public const int sell_goods_item = 2;
        public const int item_detail_ui = 3;
        public const int item_compose_ui = 4;
        public const int piece_bag_ui = 5;
        public const int soul_stone_ui = 6;
        public const int hero_eat_medicine_ui = 7;
    }

    /// <summary>
    /// Custom command codes for ProcessCustomCommand: OnshowAll refreshes the main bag screen and
    /// OnshowFragment the fragment bag.
    /// </summary>
    public enum RoleBagCmd
    {
        OnshowAll,
        OnshowFragment
    }
}
