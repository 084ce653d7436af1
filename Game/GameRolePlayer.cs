/*
 * Holds the logged-in player as a singleton created on first access, and wires its hero, team,
 * item, skill point and energy managers together. InternalInit creates the managers in a fixed
 * order, because GameTeamManager reads saved teams through heroManager. It also registers the
 * player for network messages and with SDevidedUpdater. OnMessage sends a handful of server
 * commands to handlers that read fields from the message buffer in a fixed order, while login data
 * arrives through ReadFromMessage and ReadHeroPropertyMessage. A level change either opens the
 * level-up view at once or defers it, and a timer then shows queued function-unlock alerts.
 * Release undoes the registrations and clears the managers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameRolePlayer : SteinPlayer, IMessageListener, IUpdateListener, ILFUpdateListener
{

    /// <summary>
    /// One group of icon ids per IconGroupType, filled by the icon list and icon update messages.
    /// </summary>
    public class IconGroup
    {
        public IconGroupType iconGroupType;
        public List<int> iconIdArray;
    }
    public enum IconGroupType
    {
        /// <summary>
        /// Values are 1, 2 and 3; type bytes read from messages are cast straight to this enum.
        /// </summary>
        Basic=1,
        Extend,
        Hero,
    }

    protected static GameRolePlayer _instance;
    public GameHeroManager heroManager;
    public GameTeamManager teamManager;
    public LODItemManager itemManager;
    public PointManager skillPonitManager;
    public PointManager energyManager;

    public byte state;
    /// <summary>
    /// A group whose count in the list message is 0 is not stored, but a later update message can
    /// create it.
    /// </summary>
    public List<IconGroup> valiableIcon = new List<IconGroup>();

    //功能开放
    protected bool _needShowLevelUpUI;
    /// <summary>
    /// True by default, so level-ups show immediately unless a caller turns this off.
    /// </summary>
    protected bool _canShowLevelUp = true;
    /// <summary>
    /// Function-unlock results waiting for the level-up timer; filled by PushFodResult.
    /// </summary>
    protected Queue<FunctionOpenData> fodList = new Queue<FunctionOpenData>();
    protected SteinTimer showResultTimer = new SteinTimer();
    private const int unlockGoblinFuncID = FunctionID.GOBLIN_SHOP;
    private const int unlockBlackMarketFuncID = FunctionID.BLACK_MARKET;
    private const int unlockNormalShopFuncID = FunctionID.SHOP;
    /// <summary>
    /// Server message id that gets the recharge alert instead of the generic one; the two text ids
    /// supply that alert's text and its button label.
    /// </summary>
    private const int GoldNotEnoughMessageId = 211;
    private const int GoldNotEnoughTextId = 203;
    private const int RechargeTextId = 206;
    protected GameRolePlayer()
    {
    }

    #region 外在属性变化监听
    public event PointUpdateDele OnEnergyChange;
    #endregion

    public static GameRolePlayer GetInstance()
    {
        // The instance is created on the first call, and TryInit runs on every call, not only the
        // first.
        if (_instance == null)
        {
            _instance = new GameRolePlayer();
        }
        _instance.TryInit();
        return _instance;
    }

    #region 内在与外在变化
    public override int level
    {
        get { return base.level; }
        set
        {
            base.level = value;

            // Every set, including server property updates, also reports the new level to the SDK
            // connector.
            SDKConnecterRoot.Connecter.CallSDKTrackLevelUpEvent(value);
        }
    }
    public override int skillPoint
    {
        // Skill points and energy live in their PointManagers; these overrides send base-class
        // reads and writes there.
        get { return skillPonitManager.Count; }
        set { skillPonitManager.SetPoint(value, -1); }
    }
    public override int energy
    {
        get { return energyManager.Count; }
        set { energyManager.SetPoint(value, 0f); }
    }
    #endregion

    #region 初始化相关
    protected override void InternalInit()
    {
        base.InternalInit();

        // Order matters: heroManager must exist before teamManager, whose constructor parses saved
        // teams through heroManager.GetHero.
        itemManager = new LODItemManager(this);
        heroManager = new GameHeroManager(this);
        teamManager = new GameTeamManager(this);

        int recoverInterval = -1;
        skillPonitManager = new PointManager(300000, recoverInterval);
        skillPonitManager.pointType = PointManager.PointType.FullRestricted;

        energyManager = new PointManager(300000, int.MaxValue);
        energyManager.pointType = PointManager.PointType.AllowSetOverflow;
        // Only energy changes are raised again, through OnEnergyChange.
        energyManager.OnPointChange += HandleOnPointChange;

        // Both registrations are removed again in Release.
        NetworkManager.GetInstance().AddMessageListener(this);
        SDevidedUpdater.AddUpdateListener(this);

        VIP.GetInstance().OnVipDataUpdate += OnVipDataUpdate;
    }

    private void HandleOnPointChange(sbyte evt, int curValue)
    {
        if (OnEnergyChange != null)
        {
            OnEnergyChange(evt, curValue);
        }
    }

    protected override void SetMaxEnergy(int newValue)
    {
        base.SetMaxEnergy(newValue);
        // Keeps energyManager's max in step with the base value.
        energyManager.SetMax(newValue);
    }
    public override void ReadFromMessage(MessageBase message)
    {
        base.ReadFromMessage(message);
        // -1 is passed to SetMax when no VIP entry exists for vipLevel.
        int vipMaxSkillPoint = -1;
        GameUserVipData vipData = VIP.GetInstance().Find(vipLevel);
        if (vipData != null)
        {
            vipMaxSkillPoint = vipData.GetMaxCount(OperationCountFunctionType.SkillPointBuyCount);
        }
        skillPonitManager.SetMax(vipMaxSkillPoint);
        skillPonitManager.Init(skillPointRecoverTime);
        energyManager.Init(energyRecoverTime);
        // Removing the handler before adding it keeps one subscription when the login message is
        // read more than once.
        OnLevelChange -= HandleOnLevelChange;
        OnLevelChange += HandleOnLevelChange;
    }

    public void ReadHeroPropertyMessage(MessageBase message)
    {
        // Order: hero data is read first, then pending state is built from the now-filled hero
        // map.
        heroManager.ReadFromMessage(message);
        heroManager.InitHerosPending();
    }
    #endregion

    public void FrameUpdate(float deltaTime)
    {
        // Only skill points are advanced per frame here.
        skillPonitManager.FrameUpdate(deltaTime);
    }
    public override void Release()
    {
        base.Release();
        // _level and _curExp are reset directly, which bypasses the level setter, so no SDK level
        // event is sent.
        _level = 0;
        _curExp = 0;
        // heroManager.Release rebuilds fresh heroes from the data table instead of leaving the map
        // empty.
        heroManager.Release();
        itemManager.Clear();
        teamManager.Clear();
        NetworkManager.GetInstance().RemoveMessageListener(this);
        SDevidedUpdater.RemoveUpdateListener(this);
        OnLevelChange -= HandleOnLevelChange;
        VIP.GetInstance().OnVipDataUpdate -= OnVipDataUpdate;
        _needShowLevelUpUI = false;
    }


    #region 网络通讯
    public bool OnMessage(MessageBase message)
    {
        // Returns false for commands not listed here, telling the caller the message was not
        // handled by this player.
        bool result = true;
        switch (message.commandId)
        {
            case (short)GameCmd.PlayerIconUpdateCmd:
                ProcessIconUpdateMessage(message);
                break;
            case (short)GameCmd.RoleBuyResultCmd:
                ProcessRoleBuyResultMessage(message);
                break;
            case (short)GameCmd.RolePropertyUpdateCmd:
                ProcessRolePropertyUpdateMessage(message);
                break;
            case (short)GameCmd.IconChangeCmd:
                ProcessIconChangeMessage(message);
                break;
            case (short)GameCmd.SellItemCmd:
                ProcessSellItemMessage(message);
                break;
            default:
                result = false;
                break;
        }
        return result;
    }

    public void ProcessIconChangeMessage(MessageBase message)
    {
        // Stores the byte only; nothing here interprets it.
        state = ((MessageIoBuffer)message).readByte();
    }

    public void ProcessIconListMessage(MessageBase message)
    {
        // Layout: three groups in a fixed order, each a type byte, a short count and that many
        // ints. Example: type 1, count 2, ids 10 and 11 give one Basic group [10, 11]. A group
        // with count 0 is not created, but its type and count bytes are still consumed.
        valiableIcon.Clear();

        //基础图标
        byte iconType = ((MessageIoBuffer)message).readByte();
        short iconCount = ((MessageIoBuffer)message).readShort();
        if (iconCount > 0)
        {
            IconGroup iconGroup = new IconGroup();
            iconGroup.iconGroupType = (IconGroupType)iconType;
            iconGroup.iconIdArray = new List<int>(iconCount);
            for (int i = 0; i < iconCount; i++)
            {
                iconGroup.iconIdArray.Add(((MessageIoBuffer)message).readInt());
            }
            valiableIcon.Add(iconGroup);
        }
        //扩展图标
        iconType = ((MessageIoBuffer)message).readByte();
        iconCount = ((MessageIoBuffer)message).readShort();
        if (iconCount > 0)
        {
            IconGroup iconGroup = new IconGroup();
            iconGroup.iconGroupType = (IconGroupType)iconType;
            iconGroup.iconIdArray = new List<int>(iconCount);
            for (int i = 0; i < iconCount; i++)
            {
                iconGroup.iconIdArray.Add(((MessageIoBuffer)message).readInt());
            }
            valiableIcon.Add(iconGroup);
        }

        //英雄图标
        iconType = ((MessageIoBuffer)message).readByte();
        iconCount = ((MessageIoBuffer)message).readShort();
        if (iconCount > 0)
        {
            IconGroup iconGroup = new IconGroup();
            iconGroup.iconGroupType = (IconGroupType)iconType;
            iconGroup.iconIdArray = new List<int>(iconCount);
            for (int i = 0; i < iconCount; i++)
            {
                iconGroup.iconIdArray.Add(((MessageIoBuffer)message).readInt());
            }
            valiableIcon.Add(iconGroup);
        }

    }

    private void ProcessIconUpdateMessage(MessageBase message)
    {
        byte type = ((MessageIoBuffer)message).readByte();

        // Matches on the raw type byte. A missing group is created, so the single int id that
        // follows is always stored.
        IconGroup group = valiableIcon.Find(X => { return (byte)X.iconGroupType == type; });
        if (group == null)
        {
            group = new IconGroup();
            group.iconGroupType = (IconGroupType)type;
            group.iconIdArray = new List<int>();
            valiableIcon.Add(group);
        }
        group.iconIdArray.Add(((MessageIoBuffer)message).readInt());
    }


    public void RoleBuy(RolePropertyType type)
    {
        // The request carries only the property type byte; the result arrives later as
        // RoleBuyResultCmd.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)GameCmd.RolebuyCmd);
        ((MessageIoBuffer)message).writeByte((byte)type);
        NetworkManager.GetInstance().SendMessage(message);
    }
    protected void ProcessRoleBuyResultMessage(MessageBase message)
    {
        byte type = ((MessageIoBuffer)message).readByte();
        // 1 means success and is followed by the bought type; any other value is followed by an
        // int message id used for an alert.
        if (type == 1)
        {
            RolePropertyType buyType = (RolePropertyType)((MessageIoBuffer)message).readByte();
            switch (buyType)
            {
                case RolePropertyType.SkillPoint:
                    // A skill point purchase reads the buy count and then the new total, which is
                    // written through the skillPoint setter.
                    paySkillPointTimes = ((MessageIoBuffer)message).readShort();
                    skillPoint = (int)((MessageIoBuffer)message).readShort();
                    break;
                case RolePropertyType.RoleEnergy:
                    payEnergyTimes = ((MessageIoBuffer)message).readShort();

                    // An energy result updates only the buy count here and closes the FunctionMenu
                    // view.
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.FunctionMenu, 2));
                    break;
                case RolePropertyType.Gold:
                    ((MessageIoBuffer)message).readShort();
                    ((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.Coins:
                    payCoinTimes = ((MessageIoBuffer)message).readShort();
                    break;
                case RolePropertyType.ArenaCoin:
                    moneyManager.UpdateMoney(MoneyType.Arena, ((MessageIoBuffer)message).readInt());
                    break;
                default:
                    Debug.LogWarning("Unhandled Role BUY type[" + buyType + "]");
                    break;
            }
        }
        else
        {
            int messageId = ((MessageIoBuffer)message).readInt();
            switch (messageId)
            {
                case GoldNotEnoughMessageId:
                    // The gold-shortfall alert offers a recharge button that opens the recharge
                    // UI.
                    AlertHelper.ShowAlert(ManualLangCommon.GetString(GoldNotEnoughTextId), null, SteinPlayerCommon.OnShowRechargeUI, null, ManualLangCommon.GetString(RechargeTextId));
                    break;
                default:
                    AlertHelper.ShowAlert(messageId, null);
                    break;
            }
        }
    }

    public int GetRoleBuyCost(RolePropertyType type)
    {
        int cost = 0;
        switch (type)
        {
            case RolePropertyType.RoleEnergy:
                break;
            case RolePropertyType.Coins:
                break;
            default:
                Debug.LogWarning("Unhandled Role BUY type[" + type + "]");
                break;
        }
        return cost;
    }

    #region 道具相关
    public void ProcessItemListMessage(MessageBase message)
    {
        itemManager.ProcessItemListMessage(message);
    }
    public void ProcessItemUpdateMessage(MessageBase message)
    {
        itemManager.ProcessItemUpdateMessage(message);
    }
    public void ProcessUseItemMessage(MessageBase message)
    {
        itemManager.ProcessUseItemMessage(message);
    }
    public void ProcessAssembleItemMessage(MessageBase message)
    {
        itemManager.ProcessAssembleItemMessage(message);
    }
    public void ProcessSellItemMessage(MessageBase message)
    {
        itemManager.ProcessSellItemMessage(message);
    }
    #endregion

    protected void ProcessRolePropertyUpdateMessage(MessageBase message)
    {
        // Layout: a byte count, then for each entry a type byte and an int value. Example: count
        // 2, Coins 500, Level 12 sets coin money to 500 and level to 12, and the level change also
        // fires the SDK level event.
        byte count = ((MessageIoBuffer)message).readByte();
        for (int i = 0; i < count; i++)
        {
            RolePropertyType type = (RolePropertyType)((MessageIoBuffer)message).readByte();
            switch (type)
            {
                case RolePropertyType.Coins:
                    moneyManager.UpdateMoney(MoneyType.Coin, ((MessageIoBuffer)message).readInt());
                    break;
                case RolePropertyType.Gold:
                    moneyManager.UpdateMoney(MoneyType.Gold, ((MessageIoBuffer)message).readInt());
                    break;
                case RolePropertyType.ArenaCoin:
                    moneyManager.UpdateMoney(MoneyType.Arena, ((MessageIoBuffer)message).readInt());
                    break;
                case RolePropertyType.DragonScaleCoin:
					moneyManager.UpdateMoney(MoneyType.Expedition, ((MessageIoBuffer)message).readInt());
                    break;
                case RolePropertyType.Level:
                    level = ((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.CurExp:
                    curExp = ((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.RoleEnergy:
                    energyManager.SetPoint(((MessageIoBuffer)message).readInt(), 0f);
                    break;
                case RolePropertyType.SignInTimes:
                    dailySigninTimes = (byte)((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.SignInState:
                    dailySigninState = (byte)((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.VipLevel:
                    VIP.GetInstance().Level = (sbyte)((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.VipExp:
                    VIP.GetInstance().VipExp = ((MessageIoBuffer)message).readInt();
                    break;
                case RolePropertyType.BuyEnergyCount:
                    UnityEngine.Debug.Log(((MessageIoBuffer)message).readInt() + "goumaicishu");
                    break;
                default:
                    ((MessageIoBuffer)message).readInt();
                    Debug.LogWarning("Unhandled Role Property Update type[" + type + "]");
                    break;
            }
        }
    }
    #endregion

    #region 功能开放

    public bool CanShowLevelUpUI
    {
        get { return _canShowLevelUp; }
        set { _canShowLevelUp = value; }
    }

    private void HandleOnLevelChange(int curValue)
    {
        //Alert框已经在弹出了。标记弹出标记。
        if (CanShowLevelUpUI)
        {
            ShowLevelUpResult();
        }
        else
        {
            _needShowLevelUpUI = true;
        }
    }

    /// <summary>
    /// UI激活后调用，设定是否展示leveup UI
    /// </summary>
    public void TryShowLevelUpUI()
    {
        if (_needShowLevelUpUI)
        {
            ShowLevelUpResult();
            // The flag is cleared after showing, so each deferral shows the view once.
            _needShowLevelUpUI = false;
        }
    }

    public void PushFodResult(FunctionOpenData fod)
    {
        // Every result is queued. The goblin shop and black market also open an alert now when
        // their state is non-zero, and the normal shop always does.
        fodList.Enqueue(fod);
        FunctionState fs = fod.Data as FunctionState;
        if ((fod.funId == unlockGoblinFuncID && fs.State != 0) ||
            (fod.funId == unlockBlackMarketFuncID && fs.State != 0)||
             (fod.funId == unlockNormalShopFuncID))
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, 3, fod));
        }
    }

    protected void ShowLevelUpResult()
    {
        // Opens TeamInfo with energyManager.oldEnergy, then starts the timer whose TimeUp pops
        // queued unlock results.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.TeamInfo, 3, energyManager.oldEnergy));
        showResultTimer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        showResultTimer.StartTimer(30, 0.3f);
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray = null)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:

                // One queued result is taken per TimeUp. Shop unlock entries are dropped here
                // without an alert, since PushFodResult handles theirs, and they return before the
                // handler detaches.
                if (fodList.Count > 0)
                {
                    FunctionOpenData fod = fodList.Dequeue();
                    if (fod.funId == unlockGoblinFuncID ||
                        fod.funId == unlockBlackMarketFuncID||
                        fod.funId == unlockNormalShopFuncID)
                    {
                        return;
                    }

                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, 3, fod));
                }
                else
                {
                    // With an empty queue, the handler detaches and the timer is ended.
                    showResultTimer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
                    showResultTimer.OnTimeUp();
                }
                // On the path that opens a non-shop alert, the handler detaches after that one
                // alert.
                showResultTimer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
                break;
            default:
                break;
        }
    }

    #endregion

    public void DebugInit()
    {
        // Builds an offline message holding the ints 1, 1 and 0, then rewinds it so
        // ReadFromMessage reads from the start.
        OfflineMessage message = new OfflineMessage();
        ((MessageIoBuffer)message).InitAsSendMessage();
        int iconCount = 1;
        ((MessageIoBuffer)message).writeInt(iconCount);
        ((MessageIoBuffer)message).writeInt(1);
        ((MessageIoBuffer)message).writeInt(0);
        message.ResetBufferIndex();
        ReadFromMessage(message);
    }

    private void OnVipDataUpdate(GameUserVipData vipData)
    {
        // The skill point max follows the VIP data on every update.
        int vipMaxSkillPoint = vipData.GetMaxCount(OperationCountFunctionType.SkillPointBuyCount);

        skillPonitManager.SetMax(vipMaxSkillPoint);
        // The VIP view opens only when the level changes to a non-zero value. vipLevel is updated
        // first, so a repeated update with the same level does not reopen it.
        if (vipLevel != vipData.Level && vipData.Level != 0)
        {
            vipLevel = vipData.Level;

            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP, 1, vipData));
        }
    }
}
