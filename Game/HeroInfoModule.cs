/*
 * Drives the hero screens: it registers ten UI panels by id, listens for four server replies, and
 * pairs each outgoing request (summon or star advance, skill upgrade, quality upgrade, equip) with
 * its reply. The pairing works through a private field that holds the hero or skill the request
 * was about. A Send method stores that object, and the matching Process method, reached through
 * OnMessage, reads the reply's status byte and either shows the error code or applies the change
 * to the stored object. Confirmation dialogs make summoning and star advance wait on soul-stone
 * and coin checks before anything is sent, and snapshots for star and quality upgrades are kept
 * from request to result so a result panel can be opened with them. WayToGetPlotComparer orders
 * plot list items with opened plots first, then normal plots, then by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroInfoModule : ASteinUIModuleBase
{
    #region UI ID
    /// <summary>
    /// Panel ids: each is the key RegistUIs registers a prefab name and UI type under, and the id
    /// that OpenUI, GetOpennedUi, HideUI and UIControlCommand use to address that panel.
    /// </summary>
    public class UIID
    {
        public const int HeroList = 0;
        public const int HeroDetail = 1;
        public const int HeroSummon = 2;
        public const int HeroSummonSucessed = 3;

        public const int HeroEquip_Compose = 4;
        public const int HeroEquip_Detail = 5;

        public const int Hero_Item_WayToGet = 6;

        public const int Hero_Upgrade_Quality = 7;
        public const int Hero_Upgrade_Star = 8;
        public const int HeroSummonCommon = 9;
    }
    #endregion

    #region Module Command
    /// <summary>
    /// Operation codes matched against CustomModuleCommand.operation in ProcessCustomCommand.
    /// </summary>
    public class HeroInfoCmd
    {
        public const int FocuseItem_HeroList = 0;
        public const int PrepareHeroInfoItem = 1;
    }
    #endregion

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.HeroInfo; }
    }
    public override bool UseUICache
    {
        get { return true; }
    }
    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)
        {
            // command.param must be a boxed int holding the list index; when the hero list panel
            // is not open the command does nothing.
            case HeroInfoCmd.FocuseItem_HeroList:
                int index = (int)command.param;
                HeroBaseInfoUI heroListUI = GetOpennedUi(UIID.HeroList) as HeroBaseInfoUI;
                if (heroListUI != null)
                {
                    heroListUI.OnFocuseListItem(index);
                }
                break;
            case HeroInfoCmd.PrepareHeroInfoItem:
                // The prefab gets its HeroInfoItem, bound to this module, before any copies are
                // made from it, so the pooled copies are created from the prepared object.
                HeroInfoItem item = SteinGeneralUtils.EnsureComponent<HeroInfoItem>(LoadGameObject("hero_base_info_item"));
                item.SetModule(ModuleID);

                BetterList<GameObject> cachedGO = new BetterList<GameObject>();

                //<-----预先实例化x个对象，放到缓存池里面
                for (int i = 0; i < 40; i++)
                {
                    cachedGO.Add(ObjectPoolManager.CreatePooled(item.gameObject));
                }

                //<-----释放这些实例化的对象
                for (int i = 0; i < 40; i++)
                {
                    ObjectPoolManager.DestroyPooled(cachedGO[i]);
                }

                cachedGO.Clear();

                break;
        }
    }
    protected override void RegistUIs()
    { 
        UIRegist.Add(UIID.HeroList, new UIRegisttryData("hero_base_info_ui", typeof(HeroBaseInfoUI)));
        UIRegist.Add(UIID.HeroDetail, new UIRegisttryData("hero_detail_info_ui", typeof(HeroDetailUI)));
        UIRegist.Add(UIID.HeroSummon, new UIRegisttryData("hero_summon_ui", typeof(HeroSummonUI)));
        UIRegist.Add(UIID.HeroSummonSucessed, new UIRegisttryData("hero_summon_sucessed_ui", typeof(HeroSummonSuccessedUI)));

        UIRegist.Add(UIID.HeroEquip_Compose, new UIRegisttryData("equip_compose_ui", typeof(EquipComposeUI)));
        UIRegist.Add(UIID.HeroEquip_Detail, new UIRegisttryData("equip_detail_ui", typeof(HeroEquipDetailUI)));
        UIRegist.Add(UIID.Hero_Item_WayToGet, new UIRegisttryData("item_waytoget_ui", typeof(HeroItemWayToGetUI)));

        UIRegist.Add(UIID.Hero_Upgrade_Quality, new UIRegisttryData("upgrade_quality_ui", typeof(HeroUpgradeQualityUI)));
        UIRegist.Add(UIID.Hero_Upgrade_Star, new UIRegisttryData("upgrade_star_ui", typeof(HeroUpgradeStarUI)));
        UIRegist.Add(UIID.HeroSummonCommon, new UIRegisttryData("get_hero_ui", typeof(GetHeroUI)));
    }
    public override void Startup(object param)
    {
        base.Startup(param);
        // The listener is added after base.Startup and removed after base.Terminate, so OnMessage
        // receives replies between the two calls.
        NetworkManager.GetInstance().AddMessageListener(this);
    }
    public override void Terminate(object param)
    {
        base.Terminate(param);
        NetworkManager.GetInstance().RemoveMessageListener(this);
    }
    /// <summary>
    /// Handles the four reply ids this module sends requests for and returns true for them; any
    /// other id leaves the message unread and returns false.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        bool result = true;
        switch (message.commandId)
        {
            case (short)GameService.ID_G2C_SUMMON_HERO:
                ProcessSummonHeroMessage(message);
                break;
            case (short)GameService.ID_G2C_HERO_SKILL_UPGRADE:
                ProcessUpgradeSkillMessage(message);
                break;
            case (short)GameService.ID_G2C_HERO_QUALITY_UPGRADE:
                ProcessHeroUpdateQulityMessage(message);
                break;
            case (short)GameService.ID_G2C_HERO_SET_EQUIP:
                ProcessHeroOutFitEquipMessage(message);
                break;
            default:
                result = false;
                break;
        }
        return result;
    }


    #region 英雄召唤
    /// <summary>
    /// Hero and mode of the last summon request. The reply is applied to these fields, so a second
    /// request sent before the first reply makes both replies act on the second hero.
    /// </summary>
    private RoleHero _summonHero;
    private bool _isSummonHero;
    /// <summary>
    /// Time.time of the last accepted summon; starts at 0 and is moved both by IsSummonHeroCDOK and
    /// when a summon is actually sent.
    /// </summary>
    public float _summonTimeCD = 0;

    /// <summary>
    /// Only the hero id goes on the wire; isSummonHero is kept locally to decide how the reply is
    /// handled (true means summon, false means star advance).
    /// </summary>
    public void SendSummonHeroMessage(RoleHero hero, bool isSummonHero)
    {
        MessageBase sendMessage = NetworkManager.GetInstance().GetMessage((short)GameService.ID_C2G_SUMMON_HERO);
        sendMessage.writeInt(hero.heroId);
        NetworkManager.GetInstance().SendMessage(sendMessage);

        _summonHero = hero;
        _isSummonHero = isSummonHero;
    }
    /// <summary>
    /// Reply layout is a status byte, then on 0 an int error code shown as an alert; any nonzero
    /// status counts as success. On success a summon opens the success panel with the stored
    /// RoleHero, and a star advance calls OnUpStarLevel on it.
    /// </summary>
    public void ProcessSummonHeroMessage(MessageBase message)
    {
        sbyte ret = message.readSbyte();
        if (ret == 0)
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
        else
        {
            if (_isSummonHero)
            {
                OpenUI(UIID.HeroSummonSucessed, _summonHero);
            }
            else
            {
                if (_summonHero != null)
                {
                    _summonHero.OnUpStarLevel();
                }
            }
        }
    }
    /// <summary>
    /// Builds the confirmation text from the hero's costs and the soul stone item's name, which is
    /// empty when the item has no data. The dialog passes the hero to the confirm callback. For a
    /// summon the format fills hero name, soul count, item name and coin cost; for an advance it
    /// fills soul count, item name and coin cost.
    /// </summary>
    public void SummonHero(RoleHero hero, bool isSummon)
    {
        ItemData soulData = ItemDataForm.GetInstance().GetData(hero.SoulStoneId);
        string itemName = (soulData == null) ? string.Empty : soulData.goodsName;
        if (isSummon)
        {
            string text = string.Format(ManualLangCommon.GetString(8681), hero.heroName, hero.SummonHeroSoulRequirement, itemName, hero.MoneySummonedNeed);
            AlertHelper.ShowAlert(text, hero, OnSummonHero_Summon);
        }else{
            string text = string.Format(ManualLangCommon.GetString(8685), hero.StarLevelUpgradeSoulRequirement, itemName, hero.MoneyAdvancedNeed);
            AlertHelper.ShowAlert(text, hero, OnSummonHero_Advanced);
        }
    }
    /// <summary>
    /// Confirm handler for summoning. It checks the soul stones in the bag against the summon
    /// requirement, then coins through AlertHelper.CheckMoney, and returns without sending if
    /// either check fails. A soul shortfall shows its own text alert. Sending also stamps
    /// _summonTimeCD.
    /// </summary>
    private void OnSummonHero_Summon(object data)
    {
        RoleHero hero = data as RoleHero;
        if (hero == null)
        {
            return;
        }

        //<-----1.先判断英雄碎片
        bool okSoul = hero.SoulNum_InPlayerBag >= hero.SummonHeroSoulRequirement;
        if (!okSoul)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8683), 2);
            return;
        }

        //<-----2.判断魔法币
        int moneyCount = hero.MoneySummonedNeed;
        bool okMoney = AlertHelper.CheckMoney(MoneyType.Coin, moneyCount);
        if (!okMoney)
        {
            return;
        }

        SendSummonHeroMessage(hero, true);
        _summonTimeCD = Time.time;
    }
    /// <summary>
    /// Runs the same checks as the summon handler, but against the star-upgrade soul and coin
    /// costs. After sending it builds an UpgradeStar from the hero as it is at request time, which
    /// OpenGradeStarSucssed uses later.
    /// </summary>
    private void OnSummonHero_Advanced(object data)
    {
        RoleHero hero = data as RoleHero;
        if (hero == null)
        {
            return;
        }
        //<-----1.先判断英雄碎片
        bool okSoul = hero.SoulNum_InPlayerBag >= hero.StarLevelUpgradeSoulRequirement;
        if (!okSoul)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8683), 2);
            return;
        }

        //<-----2.判断魔法币
        int moneyCount = hero.MoneyAdvancedNeed;
        bool okMoney = AlertHelper.CheckMoney(MoneyType.Coin, moneyCount);
        if (!okMoney)
        {
            return;
        }

        SendSummonHeroMessage(hero, false);
        InitUpgradeSartData(hero);
    }
    /// <summary>
    /// Allows one summon per second. It returns false when less than 1 second has passed since
    /// _summonTimeCD, and otherwise moves the stamp to now and returns true. With the stamp at
    /// 10.0, a call at 10.6 gives 0.6 &lt; 1 and returns false; a call at 11.2 returns true and
    /// sets the stamp to 11.2. A refused call leaves the stamp where it was.
    /// </summary>
    public bool IsSummonHeroCDOK()
    {
        float now = Time.time;
        if (now - _summonTimeCD < 1)
        {
            return false;
        }

        _summonTimeCD = now;
        return true;
    }
    #endregion

    #region 英雄升星
    private UpgradeStar _upGradeStarData;
    private void InitUpgradeSartData(RoleHero hero)
    {
        _upGradeStarData = new UpgradeStar(hero);
    }
    /// <summary>
    /// Does nothing unless a star advance has been requested since the last call. It fills the
    /// snapshot from the given hero, opens the star-upgrade panel with it through the module
    /// manager, then drops the snapshot so it cannot open the panel twice.
    /// </summary>
    public void OpenGradeStarSucssed(RoleHero hero)
    {
        if (_upGradeStarData == null)
        {
            return;
        }
        _upGradeStarData.UpdateRightValue(hero);
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, HeroInfoModule.UIID.Hero_Upgrade_Star, _upGradeStarData));

        _upGradeStarData = null;
    }
    #endregion

    #region 英雄升级
    /// <summary>
    /// Skill of the last upgrade request. The reply updates this object, not a skill looked up by
    /// the ids in the reply.
    /// </summary>
    private CharacterSkill _upLevelSkill;
    /// <summary>
    /// The request carries the owning hero's id first, then the skill id.
    /// </summary>
    public void SendUpgradeSkillMessage(CharacterSkill skill)
    {
        MessageBase sendMessage = NetworkManager.GetInstance().GetMessage((short)GameService.ID_C2G_HERO_SKILL_UPGRADE);
        sendMessage.writeInt(skill.owner.heroId);
        sendMessage.writeInt(skill.id);
        NetworkManager.GetInstance().SendMessage(sendMessage);
        _upLevelSkill = skill;
    }
    public void ProcessUpgradeSkillMessage(MessageBase message)
    {
        sbyte ret = message.readSbyte();
        if (ret == 0)
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
        else
        {
            // Both ids are read in wire order to move past them; the change below is applied to
            // the stored skill.
            int heroId = message.readInt();
            int skillId = message.readInt();

            // On success the client spends the skill's point cost and raises its level by 1
            // itself; neither value comes from the reply.
            GameRolePlayer.GetInstance().skillPonitManager.UsePoint(_upLevelSkill.UplevelSkillPointCost);
            _upLevelSkill.IncreaseLevel(1);
        }
    }
    #endregion

    #region 英雄升阶
    /// <summary>
    /// Hero waiting for a quality-upgrade reply; set to null once a success reply has been applied.
    /// </summary>
    private RoleHero _updateQulityHero;
    /// <summary>
    /// Stones returned by the last successful quality upgrade, or null when that upgrade returned
    /// none. A failed reply leaves the previous value in place.
    /// </summary>
    private GoalsRewardData _upGradeQualityBackStone;
    public GoalsRewardData UpGradeQualityBackStone { get { return _upGradeQualityBackStone; } }

    public void SendHeroUpdateQulityMessage(RoleHero hero)
    {
        MessageBase sendMessage = NetworkManager.GetInstance().GetMessage((short)GameService.ID_C2G_HERO_QUALITY_UPGRADE);
        sendMessage.writeInt(hero.heroId);
        NetworkManager.GetInstance().SendMessage(sendMessage);

        _updateQulityHero = hero;
    }
    /// <summary>
    /// After the status byte, a success reply holds an int hero id, a short reward count, then for
    /// each reward an int item id and a short count. The stored hero's quality is raised by 1
    /// locally. Every reward is built as a consumable; with a count of 2 the array holds two
    /// RewardItem entries, wrapped in a GoalsRewardData titled with ManualLangCommon text 35005.
    /// </summary>
    public void ProcessHeroUpdateQulityMessage(MessageBase message)
    {
        sbyte ret = message.readSbyte();
        if (ret == 0)
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
        else
        {
            int hreoId = message.readInt();
            _updateQulityHero.SetQulity((sbyte)(_updateQulityHero.Quality + 1));

            _updateQulityHero = null;

            int rewardCount = message.readShort();
            IReward[] rewards = new IReward[rewardCount];
            for (int i = 0; i < rewardCount; ++i)
            {
                RewardID id = RewardID.Consumable;
                int itemId = message.readInt();
                int itemCount = message.readShort();

                rewards[i] = new RewardItem(id, itemId, itemCount);
            }
            if (rewardCount > 0)
            {
                _upGradeQualityBackStone = new GoalsRewardData();
                _upGradeQualityBackStone.rewardTitle = ManualLangCommon.GetString(35005);
                _upGradeQualityBackStone.rewards = rewards;
            }else{
                _upGradeQualityBackStone = null;
            }
        }
    }
    /// <summary>
    /// Snapshot set by InitUpgradeQualityData and used once by OpenGradeQualitySucssed.
    /// </summary>
    private UpgradeQuality _upGradeQualityData;

    public void InitUpgradeQualityData(RoleHero hero)
    {
        _upGradeQualityData = new UpgradeQuality(hero);
    }
    /// <summary>
    /// Works like OpenGradeStarSucssed, but after the panel is opened with the snapshot it also
    /// calls ClearData on it, then drops the reference.
    /// </summary>
    public void OpenGradeQualitySucssed(RoleHero hero)
    {
        if (_upGradeQualityData == null)
        {
            return;
        }

        _upGradeQualityData.UpdateRightValue(hero);
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, HeroInfoModule.UIID.Hero_Upgrade_Quality, _upGradeQualityData));

        _upGradeQualityData.ClearData();
        _upGradeQualityData = null;
    }
    #endregion

    #region 穿戴装备
    /// <summary>
    /// Hero of the last equip request; the reply does not clear it.
    /// </summary>
    private RoleHero _equipHero;

    public void SendHeroOutFitEquipMessage(RoleHero hero, sbyte position)
    {
        MessageBase sendMessage = NetworkManager.GetInstance().GetMessage((short)GameService.ID_C2G_HERO_SET_EQUIP);
        sendMessage.writeInt(hero.heroId);
        sendMessage.writeSbyte(position);
        NetworkManager.GetInstance().SendMessage(sendMessage);

        _equipHero = hero;
    }
    /// <summary>
    /// On success the slot position is read from the reply, not taken from the request. The stored
    /// hero is marked as equipped in that slot, its properties are recomputed, a first-equip
    /// footprint is recorded and an EquipChange event is raised on the hero.
    /// </summary>
    public void ProcessHeroOutFitEquipMessage(MessageBase message)
    {
        sbyte ret = message.readSbyte();
        if (ret == 0)
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
        else
        {
            int heroId = message.readInt();
            sbyte position = message.readSbyte();

            if (_equipHero != null)
            {
                _equipHero.SetEquip(position, true, 0);
                _equipHero.InitHeroProperty();

                UserFootprintHelper.SetFootprint(UserFootprintType.FirstEquip);
                _equipHero.InvokeCharacterModelEvent(SteinCharacterModelEventType.EquipChange, null);
            }
        }
    }
    #endregion

    #region Hero Item WayToGet
    /// <summary>
    /// Handles presses on plot items in the way-to-get list. A locked plot only shows a short text
    /// alert; an opened one asks the chapter module to open its summon-plot panel with the plot id.
    /// The pressed item is treated as a ListItem_SummonPlot, and items whose data is not
    /// LoopPlotData are ignored.
    /// </summary>
    public void HandleOnItemEvent_WayToGet(int uiid, int eventOp, ASUIItemBase item)
    {
        if (eventOp == (int)EventOp.PressItem)
        {
            ListItem_SummonPlot container = item as ListItem_SummonPlot;
            LoopPlotData pData = container.GetData() as LoopPlotData;
            if (pData == null)
            {
                return;
            }
            if (!pData.IsOpened)
            {
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8699), 1f);
                return;
            }

            int plotId = pData.plotId;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)ChapterModule.ChapterUICommand.SummonPlot, plotId));
        }
    }
    /// <summary>
    /// Fills the container with one LoopPlotData per plot id in the item's drop list, in list
    /// order, then calls Reposition so the layout follows the new contents.
    /// </summary>
    public void UpdateGetWayList(SUIFactoryContainer container, ItemData item)
    {
        List<int> tempList = item.dropFromList;
        List<LoopPlotData> plotDataList = new List<LoopPlotData>();
        foreach(int plotID in tempList)
        {
            LoopPlotData pdata = GameChapterManager.GetInstance().GetLoopPlotData(plotID);
            plotDataList.Add(pdata);
        }

        container.SetContents(plotDataList.ToArray());
        container.Reposition();
    }
    #endregion
}

/// <summary>
/// Orders way-to-get plot items. Null items sort first, then items without LoopPlotData; among the
/// rest, opened plots come before locked ones, normal plots before other types, and lower plot ids
/// first.
/// </summary>
public class WayToGetPlotComparer : IComparer<ASUIItemBase>
{
    #region Comparer
    public int Compare(ASUIItemBase x, ASUIItemBase y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }

            return -1;
        }

        if (y == null)
        {
            return 1;
        }

        LoopPlotData xData = x.GetData() as LoopPlotData;
        LoopPlotData yData = y.GetData() as LoopPlotData;
        if (xData == null)
        {
            return (yData == null) ? 0 : -1;
        }
        if (yData == null)
        {
            return 1;
        }

        // Subtracting x's flag from y's puts the item whose flag is 1 first: x opened and y locked
        // gives 0 - 1 = -1, so x sorts earlier.
        int result = GetIsOpenValue(yData) - GetIsOpenValue(xData);
        if (result == 0)
        {
            result = GetPlotTypeValue(yData) - GetPlotTypeValue(xData);
            if (result == 0)
            {
                // Ascending by id: plots 3 and 7 give 3 - 7 = -4, so plot 3 comes first.
                return xData.plotId - yData.plotId;
            }
            else
            {
                return result;
            }
        }
        else
        {
            return result;
        }
    }

    private int GetIsOpenValue(LoopPlotData pData)
    {
        return pData.IsOpened ? 1 : 0;
    }
    /// <summary>
    /// Returns 1 for NormalPlot and 0 for any other type, so normal plots sort ahead of the others.
    /// </summary>
    private int GetPlotTypeValue(LoopPlotData pData)
    {
        int value;
        if (pData.source.plotType == (int)PlotType.NormalPlot)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }
        return value;
    }
    #endregion
}
