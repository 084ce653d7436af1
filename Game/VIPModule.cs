/*
 * UI module for the VIP id: registers three screens by id, handles no server messages, and on
 * custom operation 0 refreshes the recharge screen when one is returned as opened.
 */
using UnityEngine;

public class VIPModule : ASteinUIModuleBase
{
    public class VIPCmd
    {
        public const int ShowRechargeInfo = 0;
    }

    #region UIID

    public class UIID_VIP
    {
        public const int VIPUI = 0;
        public const int VIP_LEVELUP_UI = 1;
        public const int Activity_UI = 2;
    }


    #endregion

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.VIP; }
    }

    public override bool UseUICache
    {
        get { return true; }
    }

    protected override void RegistUIs()
    {
        // The Activity_UI id loads the "Activity_UI" prefab, driven by BuyDiamondsUI.
        UIRegist.Add(UIID_VIP.VIPUI, new UIRegisttryData("VIPUI", typeof(VIPUI)));
        UIRegist.Add(UIID_VIP.VIP_LEVELUP_UI, new UIRegisttryData("VIPlevelUP_UI", typeof(VIPLevelUpUI)));
        UIRegist.Add(UIID_VIP.Activity_UI, new UIRegisttryData("Activity_UI", typeof(BuyDiamondsUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        bool res = true;
        short command = message.commandId;
        switch (command)
        {
            // Every command falls to default, so false is returned for all messages.
            default:
                res = false;
                break;
        }

        return res;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)
        {
            // RechargeDiamondManager sends operation 0 after a purchase result; when GetOpennedUi
            // yields no BuyDiamondsUI, nothing happens.
            case VIPCmd.ShowRechargeInfo:
                BuyDiamondsUI activityUI = GetOpennedUi(UIID_VIP.Activity_UI) as BuyDiamondsUI;
                if (activityUI != null)
                {
                    activityUI.RefreshBoughtInfo();
                }
                break;
        }
    }
}
