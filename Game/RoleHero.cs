/*
 * Tracks a player's hero through recruitment and upgrades, and supplies two sort orders for hero
 * lists. RoleHero derives its state from the number of this hero's soul stones in the player's
 * bag, compared against lookup tables indexed by star level; once summoned, the state stays
 * Summoned until ResetState runs. It listens to bag item-count changes and raises HeroSummonEvent
 * when summonability flips. Two nested pending objects report whether a star upgrade, a summon or
 * an equipment action is available, and RoleHero combines them into a single OnPendingStateChange
 * flag.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Orders heroes by soul stone progress, highest first, then by ascending heroId.
/// </summary>
public class CanBeCalledHeroCompare : IComparer<RoleHero>
    {
        public int Compare(RoleHero xHero, RoleHero yHero)
        {
            float sub = yHero.SoulNumProgress - xHero.SoulNumProgress;
            if (sub == 0)
            {
                return xHero.heroId - yHero.heroId;
            }
            else
            {
                return sub > 0 ? 1 : -1;
            }
        }
    }

    /// <summary>
    /// Orders by state rank ascending (CanNotSummon, then CanSummon, then Summoned), then by level
    /// and star level, highest first, then by ascending heroId.
    /// </summary>
    public class GameHeroCompare : IComparer<RoleHero>
    {

        public int Compare(RoleHero xHero, RoleHero yHero)
        {
            int _sub = GetSummonedStateValue(xHero.State) - GetSummonedStateValue(yHero.State);
            if (_sub == 0)
            {
                int lvSub = yHero.Level - xHero.Level;
                if (lvSub == 0)
                {
                    int starLvSub = yHero.StarLevel - xHero.StarLevel;
                    if (starLvSub == 0)
                    {
                        return xHero.heroId-yHero.heroId;
                    }
                    else
                    {
                        return starLvSub;
                    }

                }
                return lvSub;
            }
            else
            {
                return _sub;
            }
        }

        private int GetSummonedStateValue(RoleHero.RoleHeroState state)
        {
            switch (state)
            {
                case RoleHero.RoleHeroState.CanNotSummon:
                    return 1;
                case RoleHero.RoleHeroState.CanSummon:
                    return 2;
                case RoleHero.RoleHeroState.Summoned:
                    return 3;
                default:
                    return 0;
            }
        }
    }

public class RoleHero : GameHero, IPending
{
		public enum RoleHeroState
		{
				Summoned = 0,
				CanSummon = 1,
				CanNotSummon = 2,
		}

		public event HeroOnSummonDele HeroSummonEvent;
		
		protected RoleHeroState _state=RoleHeroState.CanNotSummon;

		public RoleHero (HeroData hd):base(hd)
		{
		}

		public override void Release ()
		{
			base.Release ();
			ResetState();
		}
	
		/// <summary>
		/// Summoned is sticky; any other state is recomputed on every read and cached in _state, so
		/// 50 stones against a requirement of 40 give CanSummon. Reading State therefore also
		/// overwrites _state.
		/// </summary>
		public RoleHeroState State {
				get {
						if (_state == RoleHeroState.Summoned) {
								return _state;
						} else {
								_state = SoulNum_InPlayerBag >= SummonHeroSoulRequirement ? RoleHeroState.CanSummon : RoleHeroState.CanNotSummon;
								return _state;
						}
				}
		}

        public void ResetState()
        {
            this._state = RoleHeroState.CanNotSummon;
        }

		public HeroStateFilterType StateFilterType {
				get {
						switch (State) {

								case RoleHeroState.Summoned:
										return HeroStateFilterType.Summoned;
								case RoleHeroState.CanSummon:
										return HeroStateFilterType.CanSummon;
								case RoleHeroState.CanNotSummon:
								default:
										return HeroStateFilterType.CanNotSummon;
						}
				}
		}
		public bool IsSummoned {
				get { return State == RoleHeroState.Summoned; }
		}

		public bool IsCanSummon {
				get { return State == RoleHeroState.CanSummon; }
		}

		#region 招募状态

		//招募状态
		public void OnHeroSummon ()
		{
				// Summoning restarts the hero at quality 0, level 1, zero experience and a fresh
				// skill list.
				_quality = 0;
				Level = 1;
				_curExp = 0;
				InitSkillList (-1);
				_state = RoleHeroState.Summoned;

				// Fired after _state is set, so listeners that read State already see Summoned.
				DispatchHeroSummonEvent ();
		}
		private void DispatchHeroSummonEvent ()
		{
				if (HeroSummonEvent != null) {
						HeroSummonEvent (this);
				}
		}
		/// <summary>
		/// 将英雄加入被招募英雄队列
		/// </summary>
		public void SetStateUpdateListner (bool isAdd ,HeroOnSummonDele updateHandler)
		{
				// Adding a handler also starts watching bag counts, but only while the hero cannot
				// be summoned; removal always unsubscribes, which leaves the item event unchanged
				// if nothing was attached.
				if (isAdd) {
						HeroSummonEvent += updateHandler;
						if (State == RoleHeroState.CanNotSummon) {
								AddListner_SoulNum (true);
						}
				} else {
						HeroSummonEvent -= updateHandler;
						AddListner_SoulNum(false);
				}
		}
		//监听玩家英雄碎片数量是否变化
		private void AddListner_SoulNum (bool isAdd)
		{
				if (isAdd) {
						GameRolePlayer.GetInstance ().itemManager.OnItemNumChange += new ItemNumChangeDele (OnSoulNumChangedHandler);
				}else{
						// A new delegate over the same method still removes the earlier
						// subscription, because delegate equality compares target and method.
						GameRolePlayer.GetInstance ().itemManager.OnItemNumChange -= new ItemNumChangeDele (OnSoulNumChangedHandler);
				}
		}
		//玩家英雄碎片数量变化事件
		private void OnSoulNumChangedHandler (int itemId , int num)
		{
				if (itemId != _data.soulStoneId) {
						return;
				}
				// The cached _state must be read before State, since reading State replaces _state
				// with the fresh value.
				RoleHeroState oldState = _state;
				if (oldState != State) { //重新计算状态，如果可招募状态变化
						// Watching stops once the hero leaves CanNotSummon; the event is
						// dispatched for any state change detected here.
						if(State != RoleHeroState.CanNotSummon){
								AddListner_SoulNum(false);
						}
						DispatchHeroSummonEvent ();//抛出可招募英雄变更事件
				}
		}
		#endregion
	
		#region 星级

		public void OnUpStarLevel ()
		{
				StarLevel++;
		}

		/// <summary>
		/// 玩家背包中英雄碎片Cell
		/// </summary>
		public ItemCell SoulStoneCell {
				get {
						return GameRolePlayer.GetInstance ().itemManager.GetCell (_data.soulStoneId);
				}
		}

		/// <summary>
		///英雄碎石数量 玩家背包中此英雄碎片数量
		/// </summary>
		public int SoulNum_InPlayerBag {
				get {
						// A missing bag cell counts as zero stones.
						return SoulStoneCell == null ? 0 : SoulStoneCell.ItemNum;
				}
		}

		/// <summary>
		/// 星级提升需求的碎片数量
		/// </summary>
		public int StarLevelUpgradeSoulRequirement {
				get {
						return HeroPropertyCommon.HERO_STAR_SOUL_STONE_MAP [StarLevel];
				}
		}

		/// <summary>
		/// 招募需求的碎片数量
		/// </summary>
		public int SummonHeroSoulRequirement {
				get {
						return HeroPropertyCommon.HERO_SUMMON_SOUL_STONE_MAP [StarLevel];
				}
		}
		/// <summary>
		/// 碎片数量进度
		/// </summary>
		public float SoulNumProgress {
				get {
						// Progress is measured against the star upgrade cost once summoned and
						// against the summon cost before that, clamped to 0–1: 30 stones against
						// 50 give 0.6, and 80 give 1.
						if (this.IsSummoned) {
								return Mathf.Clamp01 (((float)SoulNum_InPlayerBag) / StarLevelUpgradeSoulRequirement);
						} else {
								return Mathf.Clamp01(((float)SoulNum_InPlayerBag) / SummonHeroSoulRequirement);
        }
    }
		}

		public bool CanUpgradeStar {
				get {
						// Requires the Summoned state, a star level below the maximum, and enough
						// stones for the next star.
						return ((State == RoleHeroState.Summoned) && (!IsFullStarLevel) && (SoulNum_InPlayerBag >= StarLevelUpgradeSoulRequirement));
				}
		}

		/// <summary>
		/// 招募需求金钱（对应已招募英雄的星级)
		/// </summary>
		public int MoneySummonedNeed {
				get {
						return HeroPropertyCommon.HERO_STAR_MONEY_MAP [StarLevel];
				}
		}

		/// <summary>
		/// 进阶需求金钱（对应进阶所需星级）
		/// </summary>
		public int MoneyAdvancedNeed {
				get {
						return HeroPropertyCommon.HERO_ADVANCED_MONEY_MAP [StarLevel];
				}
		}
		#endregion

	
		/// <summary>
		///	从数据库同步
		/// </summary>
		public override void ReadBaseDataMessage (MessageBase message)
		{
				base.ReadBaseDataMessage (message);
				// A hero loaded from a data message is owned, so it is marked Summoned whatever
				// its stone count.
				_state = RoleHeroState.Summoned;
		}

		/// <summary>
		/// 将位置信息转化为筛选项
		/// </summary>
		public HeroPostionFilterType PositionFilterType {
				get {
						// 0 maps to Front, 1 to Middle, and every other value to Behind.
						switch (_data.positionType) {
								case 0:
										return HeroPostionFilterType.Front;
								case 1:
										return HeroPostionFilterType.Middle;
								case 2:
								default:
										return HeroPostionFilterType.Behind;
						}
				}
		}

		/// <summary>
		/// 技能升级
		/// </summary>
		/// <param name="skillId">技能ID</param>
		public void UpgradeSkill (int skillId, int upLevel=1)
		{
				// A failed upgrade is only logged; the caller gets no result.
				if ( skillList.UpgradeSkill (skillId, upLevel)) {
				} else {
						Debug.LogWarning ("Herp [" + heroId + "] Upgrade skill[" + skillId + "] failed!");
				}
		}

		
		public byte HeroType {
				get {
						return _data.heroType;
				}
		}

		public bool IsBoss {
				get {
						return _data.heroType == 4;
				}
		}

		public string HeroDesc {
				get {
						return _data.desc;
				}
		}

		#region IPending implement

		private SoulStonePendingObj soulStonePending;

		private EquipPendingObj equipPending;

		/// <summary>
		/// Reads the child objects directly, so InitPending must run first; both are null before
		/// that.
		/// </summary>
		public bool HavePending {
				get {
						return soulStonePending.HavePending || equipPending.HavePending;
				}
		}

		public event SteinBoolChangeDele OnPendingStateChange;

		/// <summary>
		/// Kept in step by HandleOnPendingStateChange, which relies on the children raising their
		/// event only on real changes.
		/// </summary>
		private int _pendingCount = 0;//大于0 认为有Pending，等于0表示没有pending

		/// <summary>
		/// The last aggregate value given to listeners; UpdatePendingState compares against it so
		/// the event fires only when the count crosses zero.
		/// </summary>
		private bool _pendingState = false;

		public void InitPending ()
		{
				soulStonePending = new SoulStonePendingObj ();
				soulStonePending.InitPending (this);
				soulStonePending.OnPendingStateChange += new SteinBoolChangeDele (HandleOnPendingStateChange);
				// Children set their initial state without raising events, so the count is seeded
				// here by reading HavePending after each InitPending; the initial aggregate is
				// stored without firing OnPendingStateChange.
				if (soulStonePending.HavePending) {
						_pendingCount++;
				}
					
				equipPending = new EquipPendingObj ();
				equipPending.InitPending (this);
				equipPending.OnPendingStateChange += new SteinBoolChangeDele (HandleOnPendingStateChange);
				if (equipPending.HavePending) {
						_pendingCount++;
				}

				//刷新Pending状态
				_pendingState = _pendingCount > 0;

		}

		private void HandleOnPendingStateChange (bool curValue)
		{
				if (curValue) {
						_pendingCount++;
				} else {
						_pendingCount--;
				}

				UpdatePendingState ();
		}
		private void UpdatePendingState ()
		{
				// Example: two pending children give a count of 2; when one clears, the count
				// drops to 1 and no event fires until it reaches 0.
				bool newState = _pendingCount > 0;
				if (newState != _pendingState) {
						_pendingState = newState;
						if (OnPendingStateChange != null) {
								OnPendingStateChange (_pendingState);
						}
				}
		}

		protected abstract class HeroPending : IPending
		{

				public event SteinBoolChangeDele OnPendingStateChange;

				protected bool pendingState;

				protected RoleHero _hero;

				public virtual void InitPending (RoleHero hero)
				{
						_hero = hero;
				}

				/// <summary>
				/// Raises OnPendingStateChange only when the value actually changes, so repeated
				/// reports do not skew the parent's count.
				/// </summary>
				public void SetPendingState (bool newState)
				{
						bool oldState = pendingState;
						pendingState = newState;
						if (oldState != pendingState && OnPendingStateChange != null) {
								OnPendingStateChange (pendingState);
						}
				}

				public bool HavePending {
						get {
								return pendingState;
						}
				}

		}

		/// <summary>
		/// 碎片可升级Pending
		/// </summary>
		protected class SoulStonePendingObj : HeroPending
		{

				/// <summary>
				/// Summoned heroes start pending when a star upgrade is affordable, summonable
				/// heroes always start pending, and unsummonable ones never do.
				/// </summary>
				public override void InitPending (RoleHero hero)
				{
						base.InitPending (hero);
						switch (hero.State) {
								case RoleHero.RoleHeroState.Summoned:
										pendingState = hero.CanUpgradeStar;
										break;
								case RoleHero.RoleHeroState.CanSummon:
										pendingState = true;
										break;
								case RoleHero.RoleHeroState.CanNotSummon:
										pendingState = false;
										break;
						}

						// After setup, the flag is recomputed on bag changes and on star
						// level-ups, since the stone requirements are looked up by star level.
						GameRolePlayer.GetInstance ().itemManager.OnItemNumChange += HandleOnItemNumChange;
				
						hero.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
				}

				void HandleOnSteinCharacterModelEvent (SteinCharacterModelEventType eventType, GameHero model, object param = null)
				{
						switch (eventType) {
								case SteinCharacterModelEventType.StarLevelUp:
										SetPendingState (_hero.CanUpgradeStar);
										break;
						}
				}

				private void HandleOnItemNumChange (int itemId, int num)
				{
						// Other items are ignored; for this hero's stone, the same rule as in
						// InitPending is reapplied through SetPendingState, so only real changes
						// reach the parent.
						if (itemId != _hero.SoulStoneId) {
								return;
						}
						if (_hero.State == RoleHeroState.Summoned) {
								SetPendingState (_hero.CanUpgradeStar);
						} else {
								SetPendingState (_hero.State == RoleHeroState.CanSummon);
						}
				}
		}

		/// <summary>
		/// 四个装备可镶嵌的Pending
		/// </summary>
		protected class EquipPendingObj : HeroPending
		{

				int equipedCount = 0;

				/// <summary>
				/// Pending when any slot can be equipped or assembled; otherwise, when every slot
				/// is Opened, pending while the hero is below full quality; otherwise not pending.
				/// Example: all slots Opened and quality not full gives true.
				/// </summary>
				public override void InitPending (RoleHero hero)
				{
						pendingState = false;
						base.InitPending (hero);
						// Equipment cell states are refreshed before they are inspected.
						hero.UpdateEquipState ();//更新装备状态
						foreach (HeroEquipCell eCell in hero._heroEquipmentArr) {
								eCell.OnEquipCellChange += HandleOnEquipCellChange;
						}
						foreach (HeroEquipCell eCell in hero._heroEquipmentArr) {
								eCell.OnEquipCellChange += HandleOnEquipCellChange;
								if (eCell.State == EquipCellState.CanAssemble_CanEquip || eCell.State == EquipCellState.HaveEquip_CanEquip) {
										pendingState = true;
										return;
								} else if(eCell.State==EquipCellState.Opened){
										equipedCount++;
								}
						}

						if (equipedCount == _hero._heroEquipmentArr.Length) {
								pendingState = !_hero.IsFullQuality;
						}else{
								pendingState=false;
						}
				}

				//某可装备的装备栏状态发生变化
				private void HandleOnEquipCellChange (EquipCellState state)
				{
						// The counter is reset and every cell rescanned, so the state argument is
						// not used; the result goes through SetPendingState so the parent hears
						// only real changes.
						equipedCount = 0;
						foreach (HeroEquipCell eCell in _hero._heroEquipmentArr) {
								if (eCell.State == EquipCellState.CanAssemble_CanEquip || eCell.State == EquipCellState.HaveEquip_CanEquip) {
										SetPendingState (true);
										return;
								} else if(eCell.State==EquipCellState.Opened){
										equipedCount++;
								}
						}

						if (equipedCount == _hero._heroEquipmentArr.Length) {
								SetPendingState (!_hero.IsFullQuality);
						} else {
								SetPendingState (false);
						}
				}
		}
		#endregion
}
