/*
 * Keeps the player's chapter and stage progress on the client in a lazily created singleton. It
 * holds one chapter map per type (common and elite) and one plot cache keyed by plot id that both
 * types share. Server messages drive it: ReadFromMessage and HandleBattleResult call
 * UpdateChapterData, which loads chapters from ChapterDataForm from the first id up to the reached
 * one and stores the furthest plot id per type. ReadRolePlotList and the Update/Add methods write
 * stars and daily join counts into cached LoopPlotData. A stage's state is worked out by comparing
 * its id with that furthest id, and UpdateChapterDele tells listeners about new chapters and newly
 * opened plots.
 */
using System.Collections.Generic;

/// <summary>
/// evt is one of the ChapterEvt_* codes; the second argument is a chapter id for AddChapter events
/// but the newly reached plot id for the two open-plot events raised by OnFightOver.
/// </summary>
public delegate void UpdateChapterDele(int evt, int chapterId);

public class GameChapterManager {

	/// <summary>
	/// Event codes passed as the first argument of UpdateChapterDele.
	/// </summary>
	public const sbyte ChapterEvt_AddChapter = 0;
	public const sbyte ChapterEvt_OpenCommPlot = 1;
	public const sbyte ChapterEvt_OPenElitePlot = 2;

	/// <summary>
	/// Common chapter ids count up from 1 and elite ids from 1001, which is the split
	/// IsEliteChapter tests; 1000 is the gap between the two starts.
	/// </summary>
	public const int ChapterId_CommonStart = 1;
	public const int ChapterId_EliteStart = 1001;
	public const int ChapterIdOffer_CommonElite = 1000;

	/// <summary>
	/// Star count canAutoFight requires as the best result before a stage qualifies.
	/// </summary>
	public const int StarsNum_Max = 3;

	protected SteinPlayer _owner;

	/// <summary>
	/// Furthest chapter and plot reached per type, as last sent by the server; GetPlotState uses
	/// the plot ids as the bound between passed and closed stages.
	/// </summary>
	private int _commonChapterId;
	private int __commonPlotId;
	private int _eliteChapterId;
	private int __elitePlotId;
    public int currentPlotId;	//跳转逻辑到场景的时候是会清空的,所以UI保存一份
    public byte currentPlotType;

	public bool IsFirstInto = true;

	public sbyte CurChapterType = -1;
	/// <summary>
	/// 缓存所有的关卡信息
	/// </summary>
	Dictionary<int, LoopPlotData> _plotList = new Dictionary<int, LoopPlotData>();

	Dictionary<int, ChapterData> _commonChapterMap = new Dictionary<int, ChapterData>();
	Dictionary<int, ChapterData> _eliteChapterMap = new Dictionary<int, ChapterData>();

	/// <summary>
	/// -1 means the last fight opened no new plot; OnFightOver writes it after every battle.
	/// </summary>
	private int _newOpenPlotId = -1;

	public event UpdateChapterDele UpdateChapterDele;

	private GameChapterManager()
	{
		_owner = GameRolePlayer.GetInstance();
	}

	private static volatile GameChapterManager _instance = null;
	private static readonly object _lockHelper = new object();

	/// <summary>
	/// Double-checked locking: the outer check skips the lock once the instance exists, the inner
	/// check stops two threads that both saw null from each building one, and volatile makes the
	/// stored reference visible to other threads.
	/// </summary>
	public static GameChapterManager GetInstance()
	{
		if (_instance == null)
		{
			lock (_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new GameChapterManager();
				}
			}
		}
		return _instance;
	}

	protected void InvokeUpdateChapterDataEvent(int evt, int chapterId)
	{
		if (UpdateChapterDele != null)
		{
			UpdateChapterDele(evt, chapterId);
		}
	}

	public ChapterModule ChapterModule { get; set; }

	/// <summary>
	/// Resets caches and progress so the next ReadFromMessage rebuilds them; event subscribers,
	/// currentPlotId, CurChapterType and _newOpenPlotId keep their values.
	/// </summary>
	public void Release()
	{
		_plotList.Clear();
		_commonChapterMap.Clear();
		_eliteChapterMap.Clear();
		_commonChapterId = 0;
		_commonPlotId = 0;
		_eliteChapterId = 0;
		_elitePlotId = 0;
		IsFirstInto = true;
	}

	/// <summary>
	/// The setter writes only when the value differs and does nothing else on change.
	/// </summary>
	public int _commonPlotId
	{
		get { return __commonPlotId; }
		set
		{
			if (__commonPlotId != value)
			{
				__commonPlotId = value;
			}
		}
	}

	public int commonPlotId
	{
		get { return _commonPlotId; }
	}

	public int _elitePlotId
	{
		get { return __elitePlotId; }
		set
		{
			if (__elitePlotId != value)
			{
				__elitePlotId = value;
			}
		}
	}

	public int elitePlotId
	{
		get { return _elitePlotId; }
	}


	/// <summary>
	/// OnFightOver writes the backing field directly, bypassing this setter.
	/// </summary>
	public int newOpenPlotId
	{
		get { return _newOpenPlotId; }
		set
		{
			if (_newOpenPlotId != value)
			{
				_newOpenPlotId = value;
			}
		}
	}

	/// <summary>
	/// Returns the live dictionary, so changes a caller makes to it alter this manager's state; any
	/// unknown type gives null.
	/// </summary>
	public Dictionary<int, ChapterData> GetChapterMap(sbyte chapterType)
	{
		switch (chapterType)
		{
			case ChapterDataForm.CHAPTER_TYPE_COMMON:
				return _commonChapterMap;
			case ChapterDataForm.CHAPTER_TYPE_ELITE:
				return _eliteChapterMap;
			default:
				return null;
		}
	}

	/// <summary>
	/// A known id only swaps the stored data and does not refresh its plots, while a new id also
	/// caches its plots; the event fires in both cases, so each UpdateChapterData call raises it
	/// once per chapter in its range.
	/// </summary>
	public void AddChapter(sbyte chapterType, int chapterId, ChapterData data)
	{
		Dictionary<int, ChapterData> map = GetChapterMap(chapterType);
		if (map == null)
		{
			return;
		}

		if (map.ContainsKey(chapterId))
		{
			map[chapterId] = data;
		}
		else
		{
			map.Add(chapterId, data);
			AddPlotData(data);
		}

		InvokeUpdateChapterDataEvent(ChapterEvt_AddChapter, chapterId);
	}

	/// <summary>
	/// Null when the type is unknown or the chapter has not been added.
	/// </summary>
	public ChapterData GetChapter(sbyte chapterType, int chapterId)
	{
		ChapterData data = null;
		Dictionary<int, ChapterData> map = GetChapterMap(chapterType);
		if (map != null)
		{
			map.TryGetValue(chapterId, out data);
		}
		return data;
	}
	
	/// <summary>
	/// Copies the values into a new array in dictionary enumeration order; an unknown type gives
	/// null and an empty map an empty array.
	/// </summary>
	public ChapterData[] GetChapters(sbyte chapterType)
	{
		Dictionary<int, ChapterData> map = GetChapterMap(chapterType);
		if (map == null)
		{
			return null;
		}

		ChapterData[] chaptertDatas = new ChapterData[map.Values.Count];
		int i = 0;
		foreach (ChapterData chapterData in map.Values)
		{
			chaptertDatas[i] = chapterData;
			++i;
		}
		return chaptertDatas;
	}

	/// <summary>
	/// 返回指定关卡的状态
	/// </summary>
	public sbyte GetPlotState(int chapterType, int plotId)
	{
		// Any type other than common uses the elite bound. Example with common bound 105: plot 103
		// gives Pass, 106 gives Close, and 105 itself gives Pass only if its best is 3 stars,
		// otherwise NoPass. The lookup on the next line runs for every call, so asking about any
		// plot also caches it.
		int maxPlotId = chapterType == ChapterDataForm.CHAPTER_TYPE_COMMON ? _commonPlotId : _elitePlotId;
		LoopPlotData data = GetLoopPlotData(plotId);
		if (plotId == maxPlotId)
		{
			return data.HistoryMaxStartNum == LoopPlotData.MAX_STAR_NUM ? LoopPlotData.State_Pass : LoopPlotData.State_NoPass;
		}
		return plotId < maxPlotId ? LoopPlotData.State_Pass : LoopPlotData.State_Close;
	}

	/// <summary>
	/// The plot's own type from its table row picks which bound to compare against.
	/// </summary>
	public bool IsPass(int plotId)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData != null)
		{
			return GetPlotState(plotData.source.plotType, plotId) == LoopPlotData.State_Pass;
		}
		return false;
	}

	/// <summary>
	/// Pass alone is not enough: a plot below the bound is Pass whatever its stars, so a plot
	/// passed with a best of 2 stars still returns false here.
	/// </summary>
	public bool canAutoFight(int plotId)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData != null)
		{
			if (GetPlotState(plotData.source.plotType, plotId) == LoopPlotData.State_Pass)
			{
				if (plotData.HistoryMaxStartNum == GameChapterManager.StarsNum_Max)
				{
					return true;
				}
				return false;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// 判断是否为精英关卡
	/// </summary>
	public bool IsEliteChapter(ChapterData chapterData)
	{
		return chapterData.chapterId >= ChapterId_EliteStart;
	}

	/// <summary>
	/// Wire order is common chapter, common plot, elite chapter, elite plot, all ints; the common
	/// type is applied first.
	/// </summary>
	public void ReadFromMessage(MessageBase message)
	{
		int commonChapterId = message.readInt();
		int commonPlotId = message.readInt();
		int eliteChapterId = message.readInt();
		int elitePlotId = message.readInt();

		UpdateChapterData(ChapterDataForm.CHAPTER_TYPE_COMMON, commonChapterId, commonPlotId);
		UpdateChapterData(ChapterDataForm.CHAPTER_TYPE_ELITE, eliteChapterId, elitePlotId);
	}

	/// <summary>
	/// 更新开启和关闭关卡.
	/// </summary>
	public void UpdateChapterData(sbyte chapterType, int chapterId, int plotId)
	{
		// Example: common chapterId 3 loads chapters 1, 2 and 3 and adds each; elite loads from
		// 1001 in the same way. A chapterId below the start adds nothing but still stores the
		// bounds, and any other type is ignored.
		if (chapterType == ChapterDataForm.CHAPTER_TYPE_COMMON)
		{
			int start = ChapterId_CommonStart;
			for (int i = start; i <= chapterId; ++i)
			{
				ChapterData chapterData = ChapterDataForm.GetInstance().GetData(i);
				AddChapter(ChapterDataForm.CHAPTER_TYPE_COMMON, chapterData.chapterId, chapterData);
			}

			// Bounds are stored after the chapters are added, so listeners reacting to the
			// AddChapter events still see the previous bounds.
			_commonChapterId = chapterId;
			_commonPlotId = plotId;
		}
		else if (chapterType == ChapterDataForm.CHAPTER_TYPE_ELITE)
		{
			int start = ChapterId_EliteStart;
			for (int i = start; i <= chapterId; ++i)
			{
				ChapterData chapterData = ChapterDataForm.GetInstance().GetData(i);
				AddChapter(ChapterDataForm.CHAPTER_TYPE_ELITE, chapterData.chapterId, chapterData);
			}

			_eliteChapterId = chapterId;
			_elitePlotId = plotId;
		}
	}

	/// <summary>
	/// Existing entries only get the new source row and keep their stars and join counts; new
	/// entries also copy the chapter's display names.
	/// </summary>
	public void AddPlotData(ChapterData chapterData)
	{
		foreach (PlotData data in chapterData.plotList)
		{
			if (_plotList.ContainsKey(data.plotId))
			{
				_plotList[data.plotId].source = data;
			}
			else
			{
				LoopPlotData plotData = new LoopPlotData(data);
				plotData.chapterName = chapterData.chapterName;
				plotData.storyIndexName = chapterData.storyIndexName;
				plotData.plotId = data.plotId;
				_plotList.Add(data.plotId, plotData);
			}
		}
	}

	/// <summary>
	/// Always returns an object: on a miss it builds one from the plot and chapter tables and
	/// caches it under the plotId from the table row.
	/// </summary>
	public LoopPlotData GetLoopPlotData(int plotId)
	{
		if (_plotList.ContainsKey(plotId))
		{
			return _plotList[plotId];
		}
		LoopPlotData plotData = CreatePlotData(plotId);
		_plotList.Add(plotData.plotId, plotData);
		return plotData;
	}
                    
	/// <summary>
	/// Setting stars can raise the best-ever count, and a changed join count fires the plot's
	/// UpdateDele.
	/// </summary>
	public void SetPlotData(int plotId, int startNum, int joinTimes)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData == null)
		{
			return;
		}
		plotData.startNum = startNum;
		plotData.dayJoinTimes = joinTimes;
	}

	/// <summary>
	/// Reads the plot row first, then that row's chapter for the names shown with the stage.
	/// </summary>
	private LoopPlotData CreatePlotData(int plotId)
	{
		PlotData data = PlotDataForm.GetInstance().GetData(plotId);
		ChapterData chapterData = ChapterDataForm.GetInstance().GetData(data.chapterId);
		LoopPlotData plotData = new LoopPlotData(data);
		plotData.chapterName = chapterData.chapterName;
		plotData.storyIndexName = chapterData.storyIndexName;
		plotData.plotId = data.plotId;
		return plotData;
	}

	/// <summary>
	/// Each record is int chapter, int plot, sbyte type, sbyte stars, int join count, byte bought
	/// count; every field must be read to keep the stream aligned, though only the plot id selects
	/// the entry.
	/// </summary>
	public void ReadRolePlotList(MessageBase message)
	{
		int num = message.readInt();
		for (int i = 0; i < num; ++i)
		{
			int chapterId = message.readInt();
			int plotId = message.readInt();
			sbyte plotType =  message.readSbyte();
			sbyte startNum = message.readSbyte();
			int joinTimes = message.readInt();
			byte boughtJoinTimes = message.readByte();

			LoopPlotData plotData = GetLoopPlotData(plotId);
			if (plotData != null)
			{
				plotData.startNum = startNum;
				plotData.dayJoinTimes = joinTimes;
				plotData.boughtJoinTimes = boughtJoinTimes;
			}
		}
	}

	/// <summary>
	/// Only elite plots already in the cache are reset; after that the message supplies one int,
	/// the expedition reset count.
	/// </summary>
	public void ClearElitePlotJoinTimes(MessageBase message)
	{
		foreach (LoopPlotData loopPlotData in _plotList.Values)
		{
			if (loopPlotData.source.plotType == ChapterDataForm.CHAPTER_TYPE_ELITE)
			{
				loopPlotData.dayJoinTimes = 0;
			}
		}
		ExpeditionDataManager.GetInstance().canResetTimes = message.readInt();
	}

	#region 操作Model
	public void UpdatePlotStarNum(int plotId, int startNum)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData != null)
			plotData.startNum = startNum;
	}

	/// <summary>
	/// 0 is returned when no plot data is found.
	/// </summary>
	public int GetPlotHistoryMaxStartNum(int plotId)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		return plotData == null ? 0 : plotData.HistoryMaxStartNum;
	}


	public void UpdatePlotJoinTimes(int plotId, int joinTimes)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData != null)
			plotData.dayJoinTimes = joinTimes;
	}

	/// <summary>
	/// Increments by one, which always changes the value and so fires the plot's UpdateDele.
	/// </summary>
	public void AddPlotJoinTimes(int plotId)
	{
		LoopPlotData plotData = GetLoopPlotData(plotId);
		if (plotData != null)
			plotData.dayJoinTimes += 1;
	}
	#endregion

	/// <summary>
	/// The message starts with int plot id, byte plot type and byte result; a result of 1 adds byte
	/// stars, short join count and four progress ints in ReadFromMessage order, 0 adds an int error
	/// code, and any other value reads nothing more.
	/// </summary>
	public void HandleBattleResult(MessageBase message)
	{
		currentPlotId = message.readInt();
		currentPlotType = message.readByte();
        // Pass state is sampled before progress changes so OnPassPlot can tell a first clear from
        // a repeat.
        bool isPassOld = GameChapterManager.GetInstance().IsPass(currentPlotId);

		// The old plot bounds are kept so they can be compared with the new ones at the
		// OnFightOver call below.
		int chapterIdCommonOld = this._commonPlotId;
		int chapterIdEliteOld = this._elitePlotId;
		byte resultState = message.readByte();
		// 战斗完成
        UnityEngine.Debug.Log("====== curPot[" + currentPlotId + "]currentPlotType[" + currentPlotType + "]resultState[" + resultState + "]");
        // Set before the result branch, so it holds for wins, failures and unknown result codes.
        GameBattleManager.GetInstance().CurBattle.battleResult.isBattleComplete = true;
        if (resultState == 1)
        {
            byte star = message.readByte();
            short plotJoinTime = message.readShort();
            GameBattleManager.GetInstance().CurBattle.battleResult.star = star;

            int chapterIdCommon = message.readInt();
            int plotIdCommon = message.readInt();
            int chapterIdElite = message.readInt();
            int plotIdElite = message.readInt();

            //更新章节
            UpdateChapterData(ChapterDataForm.CHAPTER_TYPE_COMMON, chapterIdCommon, plotIdCommon);
            UpdateChapterData(ChapterDataForm.CHAPTER_TYPE_ELITE, chapterIdElite, plotIdElite);

            //更新战斗数据
            LoopPlotData plotData = GetLoopPlotData(currentPlotId);
            if (plotData != null)
            {
                // Stars can only raise the best-ever count; the join count comes straight from the
                // server.
                UpdatePlotStarNum(currentPlotId, star);
                UpdatePlotJoinTimes(currentPlotId, plotJoinTime);
                int spendEnergy = plotData.source.energyCost;
            }
            else
            {
                PlotData data = PlotDataForm.GetInstance().GetData(currentPlotId);
                if (data != null)
                {
                    int spendEnergy = data.energyCost;
                    if (data.isLoopPlot)
                    {
                        LoopPlotData loopPlotData = new LoopPlotData(data);
                        loopPlotData.startNum = star;
                        loopPlotData.dayJoinTimes = plotJoinTime;
                    }
                }
            }

            // Sampled after the progress update so the new bound is in effect.
            bool isPassNew = GameChapterManager.GetInstance().IsPass(currentPlotId);
            OnPassPlot(currentPlotId, isPassOld, isPassNew);

            // A changed bound means a new plot opened for that type. Example: common bound 104
            // before and 105 after gives isOpenCommPlot true.
            OnFightOver(true, currentPlotType, currentPlotId, chapterIdCommonOld != plotIdCommon, chapterIdEliteOld != plotIdElite);

        }
        // 战斗失败(包括系统错误)
        else if (resultState == 0)
        {

            // An already-processed error is only logged; every other code is shown to the player,
            // and the fight then ends with nothing opened.
            int errorCode = message.readInt();
            switch (errorCode)
            {
                case MessageError.MESSAGE_ERROR_PROCESSED:
                    UnityEngine.Debug.Log("PVE Battle MESSAGE_ERROR_PROCESSED");
                    break;
                default:
                    AlertHelper.ShowAlert(errorCode);
                    break;
            }
            OnFightOver(false, currentPlotType, currentPlotId, false, false);
        }
	}

	public void OnPassPlot(int plotId, bool isPassOld, bool isPassNew)
	{
		GuideSystem.GetInstance().OnPassPlot(plotId, isPassOld, isPassNew);
	}

	/// <summary>
	/// Clears the UI focus, then raises the common event before the elite one. If both opened, the
	/// elite plot id is the one kept in _newOpenPlotId because it is written second; if neither
	/// opened, the field returns to -1.
	/// </summary>
	public void OnFightOver(bool isPass, byte overPlotType, int overPlotId, bool isOpenCommPlot = false, bool isOpenNewElitPlot = false)
	{
		ChapterUI.FocusePlotId = -1;
		if (isOpenCommPlot)
		{
			_newOpenPlotId = _commonPlotId;
			InvokeUpdateChapterDataEvent(ChapterEvt_OpenCommPlot, _commonPlotId);
		}
		if (isOpenNewElitPlot)
		{
			_newOpenPlotId = _elitePlotId;
			InvokeUpdateChapterDataEvent(ChapterEvt_OPenElitePlot, _elitePlotId);
		}
		if (!isOpenCommPlot && !isOpenNewElitPlot)
		{
			_newOpenPlotId = -1;
		}
	}
}
