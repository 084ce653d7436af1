/*
 * Manages the game's tooltip windows. RegistUIs pairs each tip id with a resource name and a UI
 * class. Open and close requests arrive as custom commands through SteinModuleManager and reach
 * ProcessCustomCommand. OpenTip closes any visible tip and then opens the window that matches the
 * runtime type of the data. The static listener helpers let a widget send these same commands when
 * it is pressed and released.
 */
using UnityEngine;

public class TipModule : ASteinUIModuleBase
{
    #region 常驻变量
    /// <summary>
    /// Operation codes that ProcessCustomCommand switches on. Open carries the tip data in the
    /// command parameter, and CloseCurTip ignores its parameter.
    /// </summary>
    public class TipCmd
    {
        /// <summary>
        /// 参数 TipModel.TextTipData,TipModel.ItemTipData,TipModel.HeroTipData
        /// </summary>
        public const int Open = 0;
        public const int CloseCurTip = 1;
    }

    /// <summary>
    /// These ids serve both as UIRegist keys and as the UI index in UIControlCommand, so each value
    /// must stay unique.
    /// </summary>
    public class UIID_Tip
    {
        /// <summary>
        /// 文本提示
        /// </summary>
        public const int UITextTip = 0;
        /// <summary>
        /// 物品提示
        /// </summary>
        public const int UIItemTip = 1;
        /// <summary>
        /// 英雄提示
        /// </summary>
        public const int UIHeroTip = 2;
        /// <summary>
        /// 物品奖励
        /// </summary>
        public const int UIItemRewardTip = 3;
        /// <summary>
        /// 物品提示
        /// </summary>
        public const int UIItemTipExtent = 4;

    }
    #endregion

    public TipModule()
        : base()
    {

    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.Tip;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// UIItemTipExtent is registered here, but OpenTip never selects it.
    /// </summary>
    protected override void RegistUIs()
    {
        UIRegist.Add((int)UIID_Tip.UITextTip,
            new UIRegisttryData("UITextTip", typeof(UITextTip)));

        UIRegist.Add((int)UIID_Tip.UIItemTip,
          new UIRegisttryData("Tips_Item_ui", typeof(UIItemTip)));

        UIRegist.Add((int)UIID_Tip.UIHeroTip,
          new UIRegisttryData("Tips_hero_ui", typeof(UIHeroTip)));

        UIRegist.Add((int)UIID_Tip.UIItemRewardTip,
          new UIRegisttryData("Tips_reward_ui", typeof(UIRewardTip)));

        UIRegist.Add((int)UIID_Tip.UIItemTipExtent,
          new UIRegisttryData("Tips_Item_ui_extent", typeof(UIItemTipExtent)));
    }

    /// <summary>
    /// Returns false for every message, so this module acts only on custom commands.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        return false;
    }

    /// <summary>
    /// Operation codes other than Open and CloseCurTip are ignored.
    /// </summary>
    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)
        {
            case TipCmd.Open:
                OpenTip(command.param);
                break;

            case TipCmd.CloseCurTip:
                CloseAllTip();
                break;
        }
    }

    /// <summary>
    /// Only one tip is meant to show at a time, so existing tips close before the new one opens.
    /// Null data returns early and leaves the current tips open. Data of any other type still
    /// closes the current tips but opens nothing. For example, passing HeroTipData closes the
    /// others and opens UIHeroTip.
    /// </summary>
    public void OpenTip(object tipData)
    {
        if (tipData == null)
            return;
        CloseAllTip();

        if (tipData is TipModel.TextTipData)
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)UIID_Tip.UITextTip, tipData, null));
        else if (tipData is TipModel.ItemTipData)
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)UIID_Tip.UIItemTip, tipData, null));
        else if (tipData is TipModel.HeroTipData)
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)UIID_Tip.UIHeroTip, tipData, null));
        else if (tipData is TipModel.ItemRwardTipData)
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Tip, (int)UIID_Tip.UIItemRewardTip, tipData, null));
    }

    /// <summary>
    /// Only the text, item and hero tips are checked. For each one, the tip data is cleared before
    /// CloseUI, and the step is skipped if that UI is not open or not visible.
    /// </summary>
    public void CloseAllTip()
    {
        UITextTip textTip = GetOpennedUi(UIID_Tip.UITextTip) as UITextTip;
        if (textTip != null && textTip.isVisible)
        {
            textTip.SetTipData(null);
            CloseUI(textTip, null);
        }

        UIItemTip itemTip = GetOpennedUi(UIID_Tip.UIItemTip) as UIItemTip;
        if (itemTip != null && itemTip.isVisible)
        {
            itemTip.SetTipData(null);
            CloseUI(itemTip, null);
        }

        UIHeroTip heroTip = GetOpennedUi(UIID_Tip.UIHeroTip) as UIHeroTip;
        if (heroTip != null && heroTip.isVisible)
        {
            heroTip.SetTipData(null);
            CloseUI(heroTip, null);
        }
    }

    /// <summary>
    /// Removing before adding keeps repeated calls from stacking the same handler, because removing
    /// an absent delegate does nothing.
    /// </summary>
    public static void AddTipEventListner(GameObject go, UIEventListener.BoolDelegate onPressed)
    {
        UIEventListener listener = UIEventListener.Get(go);
        listener.onPress -= onPressed;
        listener.onPress += onPressed;
    }

    public static void RemoveTipEventListner(GameObject go, UIEventListener.BoolDelegate onPressed)
    {
        UIEventListener listener = UIEventListener.Get(go);
        listener.onPress -= onPressed;
    }

    public void AddTipEventListner(GameObject go)
    {
        AddTipEventListner(go, Btn_Onpressed);
    }

    /// <summary>
    /// A press sets the text on TipModel.CurTextTipData and sends Open, and a release sends
    /// CloseCurTip. The tip therefore shows only while the widget is held down.
    /// </summary>
    void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            TipModel.TextTipData data = TipModel.CurTextTipData;
            data.Text = "adfasdfadfafadf";
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipCmd.Open, data));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipCmd.CloseCurTip, null));
        }
    }
}
