/*
 * Keeps the client-side state of the bronze, gold and soul chests and drives chest purchases over
 * the network. Startup registers the manager for frame updates and network messages. Command 57
 * fills or refreshes all three chest entries, 77 does the same and then raises OnChestReset, and
 * 56 carries the purchase result. BuyChest sends a request and sets a drawing flag that blocks
 * further requests until the reply fails or OnDrawResultDisplayed is called. Countdown timer
 * events on the bronze and gold chests recompute the free-draw red-dot state, which is raised
 * through OnPendingStateChange only when it changes.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 宝箱数据管理
/// </summary>
public class TreasureChestDataManager : IMessageListener, IUpdateListener,IPending 
{
    public const byte REWARD_TYPE_ITEM = 0; // 得到物品的Id表示物品表ID
    public const byte REWARD_TYPE_HERO = 1; // 得到物品的Id表示英雄表ID
    
    /// <summary>
    /// Created lazily by GetInstance; the constructor is protected so other code goes through that
    /// accessor.
    /// </summary>
    protected static TreasureChestDataManager _instance = null;

    /// <summary>
    /// Filled by ManualInit or by the first message handled in ProcessInitMessage. The chest
    /// properties and GetChest index it directly, so reading them before then throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<ChestType, ChestDataBase> chestMap = new Dictionary<ChestType, ChestDataBase>();

    /// <summary>
    /// 正在抽取中
    /// </summary>
     private bool _drawing = false;
    /// <summary>
    /// 获得抽取结果的事件
    /// </summary>
    public event OnChestRewardEvent OnChestReward;
    /// <summary>
    /// 获得重置结果的事件
    /// </summary>
    public event SteinSimpleDele OnChestReset;
    /// <summary>
    /// 红点提示发生变化的事件
    /// </summary>
    public event SteinBoolChangeDele OnPendingStateChange;

    protected TreasureChestDataManager()
    {
        
    }

    public static TreasureChestDataManager GetInstance()
    {
        if ( _instance == null )
        {
            _instance = new TreasureChestDataManager();
        }

        return _instance;
    }

    /// <summary>
    /// Clears the drawing flag so a purchase still marked in progress does not block the next
    /// BuyChest.
    /// </summary>
    public void Startup()
    {
        SDevidedUpdater.AddUpdateListener(this);
        NetworkManager.GetInstance().AddMessageListener( this );

        _drawing = false;
    }

    public void Terminate()
    {
        SDevidedUpdater.RemoveUpdateListener(this);
        NetworkManager.GetInstance().RemoveMessageListener( this );

        _drawing = false;
    }

    /// <summary>
    /// 铜宝箱
    /// </summary>
    public NormalChestData BronzeChest
    {
        get
        {
            return chestMap[ChestType.Bronze] as NormalChestData;
        }
    }

    /// <summary>
    /// 金宝箱
    /// </summary>
    public NormalChestData GoldChest
    {
        get
        {
            return chestMap[ChestType.Gold] as NormalChestData;
        }
    }

    /// <summary>
    /// 灵魂宝箱
    /// </summary>
    public SoulChestData SoulChest 
    {
        get
        {
            return chestMap[ChestType.Soul] as SoulChestData;
        }
    }

    /// <summary>
    /// 根据宝箱类型获取对应数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public ChestDataBase GetChest(ChestType type)
    {
        return chestMap[type];
    }

    #region 时间相关
    public void FrameUpdate( float delta )
    {
		foreach (var pair in chestMap)
			pair.Value.FrameUpdate(delta);
    }

    /// <summary>
    /// Returns true only for the three command ids handled here; every other id reaches the default
    /// branch and returns false.
    /// </summary>
    public bool OnMessage( MessageBase message )
    {
        bool b = true;
        switch ( message.commandId )
		{
		case 57:
            ProcessInitMessage( message );
            break;
        case 56:
            ProcessBuyResult( message );
            break;
        case 77:
            ProcessDrawResetMessage( message );
            break;
        default:
            b = false;
            break;
        }

        return b;
    }   

    /// <summary>
    /// Each chest calls InitByMessage on the same message, bronze first, then gold, then soul.
    /// Existing entries are re-initialised in place rather than replaced, and new ones are created
    /// the first time a message arrives.
    /// </summary>
    protected void ProcessInitMessage( MessageBase message )
    {
        if ( chestMap.ContainsKey( ChestType.Bronze ) )
        {
            chestMap[ChestType.Bronze].InitByMessage( message );
        }
        else
        {
            ChestDataBase chest = new NormalChestData();
            chest.InitByMessage( message );
            chestMap.Add( ChestType.Bronze, chest );
        }

        if ( chestMap.ContainsKey( ChestType.Gold) )
        {
            chestMap[ChestType.Gold].InitByMessage( message );
        }
        else
        {
            ChestDataBase chest = new NormalChestData();
            chest.InitByMessage( message );
            chestMap.Add( ChestType.Gold, chest );
        }

        if ( chestMap.ContainsKey( ChestType.Soul ) )
        {
            chestMap[ChestType.Soul].InitByMessage( message );
        }
        else
        {
            ChestDataBase chest = new SoulChestData();
            chest.InitByMessage( message );
            chestMap.Add( ChestType.Soul, chest );
        }

        // Hooks the bronze and gold countdown timers to the red-dot handler once both entries
        // exist.
        InitPending();
    }


    protected void ProcessDrawResetMessage( MessageBase message )
    {
        ProcessInitMessage( message );

        if ( OnChestReset != null )
        {
            OnChestReset();
        }
    }
    #endregion

    #region 抽取
    /// <summary>
    /// 购买宝箱
    /// </summary>
    /// <param name="type">宝箱类型</param>
	/// <param name="num">宝箱的个数</param>
    public void BuyChest( ChestType type, byte num )
    {
        // Ignores the request while a previous draw is unfinished. The flag is cleared by a failed
        // reply in ProcessBuyResult, or by OnDrawResultDisplayed after a successful one.
        if ( _drawing == true )
        {
            return;
        }

        _drawing = true;

        //是否要免费抽取
        var chest = chestMap[type];

        // The payload is the chest type byte, the count byte, then a free-draw flag byte.
        MessageBase msg = NetworkManager.GetInstance().GetMessage( 56 );
        msg.writeByte( (byte)type );

        // The flag after the count is 0 for any multi-draw, such as num 10. For num 1 it mirrors
        // chest.IsFree.
        msg.writeByte(num);

        //仅在购买一次时可以免费抽取
        if(num > 1)
           msg.writeByte(0); 
        else
            msg.writeByte(chest.IsFree ? (byte)1 : (byte)0);

        NetworkManager.GetInstance().SendMessage( msg );
    }

    public void ProcessBuyResult( MessageBase message )
    {
        // Reads a result byte, where 1 means success. The reward payload follows on success, an
        // int error code on failure.
        byte result = message.readByte();
        if ( result == 1 )
        {
            ChestReward reward = new ChestReward();
            reward.chestType = (ChestType)message.readByte();
            var data = chestMap[reward.chestType];
            switch (reward.chestType)
            {
                case ChestType.Bronze:
                case ChestType.Gold:
                    NormalChestData chest = data as NormalChestData;
                    // For bronze and gold, a free draw carries the remaining free count and a
                    // countdown value that restarts the chest timer. A paid draw only clears
                    // isFirst.
                    var isFree = message.ReadByteBool();
                    if ( isFree)
                    {
                        chest.FreeCount = message.readByte();
                        chest.BeginCountDown( message.readInt() );
                    }
                    else
                    {
                        chest.isFirst = false;
                    }
                    break;
                // The soul chest has no extra fields before the item list.
                case ChestType.Soul:
                    break;
                default:
                    Debug.LogWarning("Unprocessed chest reward type [" + reward.chestType + "]");
                    return;
            }

            

            // Each item is a type byte, an int id and a short count. The loop is bounded by a byte
            // count, so at most 255 items are read.
            byte rewardItemNum = message.readByte();
            for ( byte i = 0; i < rewardItemNum; ++i )
            {
                ChestRewardItem rewardItem = new ChestRewardItem();
                rewardItem.rewardType = (RewardID)( message.readByte() );
                rewardItem.id = message.readInt();
                rewardItem.num = message.readShort();
                reward.rewardItemList.Add( rewardItem );
            }

            // _drawing stays set on success until OnDrawResultDisplayed is called.
            if ( OnChestReward != null )
            {
                OnChestReward( reward );
            }

            
        }
        else
        {
            int result_code = message.readInt();
            switch ( result_code )
            {
                // Code -2 shows no alert; when guide 1 or 20 is open it advances the chest guide
                // instead.
                case -2:
                    if ( (GuideSystem.GetInstance().IsOpenGuide(1)) ||
                        (GuideSystem.GetInstance().IsOpenGuide(20)) )
                    {
                        TreasureChestModule chestModule = SteinModuleManager.GetInstance().GetModule(SteinModuleId.TreasureChest) as TreasureChestModule;
                        if ( chestModule != null )
                        {
                            //点击选择卡组界面或抽宝箱
                            int flag = GuideSystem.GetInstance().Flag_Chest_IsFinish;
                            // Normalises the guide flag before stepping it three times. A flag of
                            // 5 becomes 3, then 4, 5 and 6; a flag of 1 becomes 0, then 1, 2 and
                            // 3.
                            flag = flag >= 3 ? 3 : 0;
                            GuideSystem.GetInstance().Flag_Chest_IsFinish = flag + 1;

                            chestModule.ShowUI( TreasureChestModule.UIID_CHEST_SELECT );

                            //点击宝箱选择界面的宝箱模型或抽一次按钮
                            GuideSystem.GetInstance().Flag_Chest_IsFinish++;

                            //接受菜单开启，显示菜单引导开始后，点击菜单按钮
                            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.FunctionMenuState, GuideSystem.EnterMenuData);

                            //点击卡组
                            GuideSystem.GetInstance().Flag_Chest_IsFinish++;
                        }
                    }
                    break;
                default:
                    AlertHelper.ShowAlert( result_code );
                    break;
            }

            // Only the failure path releases the drawing flag here.
            _drawing = false;
        }
    }

    public void OnDrawResultDisplayed()
    {
        _drawing = false;
    }
    #endregion

    /// <summary>
    /// Uses Add, so it must run while the map is empty; a key that is already present makes
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    public void ManualInit()
    {
        NormalChestData chest;

        //铜宝箱
        chest = new NormalChestData();
        chest.ManualInit();
        chestMap.Add( ChestType.Bronze, chest );

        //金宝箱
        chest = new NormalChestData();
        chest.ManualInit();
        chestMap.Add( ChestType.Gold, chest );

        //灵魂宝箱
        SoulChestData soulChest = new SoulChestData();
        soulChest.ManualInit();
        chestMap.Add( ChestType.Soul, soulChest );
    }

    public bool HavePending
    {
        get
        {
            // True while either normal chest has a free draw; the soul chest is not counted.
            return BronzeChest.IsFree || GoldChest.IsFree;
        }
    }

    public void InitPending()
    {
        this.BronzeChest.timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        this.GoldChest.timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
    }
    /// <summary>
    /// Both the start and the expiry of a countdown recompute the state from HavePending rather
    /// than assuming which way it changed.
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeStart:
                SetPendingState(HavePending);
                break;
            case SteinTimerEvent.TimeUp:
                SetPendingState(HavePending);
                break;
            default:
                break;
        }
    }

    protected bool pendingState = false;
    /// <summary>
    /// Stores the value on every call but raises OnPendingStateChange only on a real change, so
    /// repeated timer events with the same result stay silent.
    /// </summary>
    public void SetPendingState(bool newState)
    {
        bool isChanger = this.pendingState != newState;
        this.pendingState = newState;
        if (isChanger && OnPendingStateChange != null)
        {
            OnPendingStateChange(this.pendingState);
        }
    }
}
/// <summary>
/// 宝箱抽取的结果
/// </summary>
public class ChestReward
{
    public ChestType chestType;
    public List<ChestRewardItem> rewardItemList = new List<ChestRewardItem>();

    /// <summary>
    /// Numbers the items 0 to Count-1 in list order, which is the order ProcessBuyResult read them
    /// from the message.
    /// </summary>
    public void RefreshIndex()
    {
        for (int loop = 0, length = rewardItemList.Count; loop < length; ++loop)
        {
            rewardItemList[loop].index = loop;
        }
    }
}

/// <summary>
/// 抽取物品信息
/// </summary>
public class ChestRewardItem
{
    public int index;
    public RewardID rewardType; // 奖励的类型
    public int id; // 奖励的Id
    public int num; // 奖励的数量
}
