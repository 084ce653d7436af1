/*
 * Loads the client's configuration tables in two stages through a lazily created single instance.
 * Init starts the seven language forms at once and counts their ready callbacks down to a
 * first-pass event. It then queues the game table types and registers for frame updates.
 * FrameUpdate dequeues a few types per call, initializes each form from XML, and raises the
 * completion event when the queue runs dry. CreateGameData and CreateGameLangData map a type to an
 * XML file under DataListPath and hand the parsed document to a form. The lookup methods check
 * dataMap before loading and then read individual records or strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteinClientDataBase : IUpdateListener,IHFUpdateListener
{
	/// <summary>
	/// Number of queued tables initialized per FrameUpdate call. With 1, each frame loads a single
	/// table, so the load work is spread over as many frames as there are queued types.
	/// </summary>
	private const byte INIT_STEP = 1;
	
	/// <summary>
	/// File names are appended straight onto this folder path, so it keeps its trailing slash.
	/// </summary>
	public static readonly string DataListPath = Application.streamingAssetsPath + "/ClientData/";
	
	/// <summary>
	/// Created by GetInstance on first use and shared after that.
	/// </summary>
	private static SteinClientDataBase _instance;
	/// <summary>
	/// True once FrameUpdate has drained the queue. Init returns early while it is set, unless
	/// force is passed. Release clears it.
	/// </summary>
	protected bool _inited;
	/// <summary>
	/// True from Init until the queue is empty. FrameUpdate does nothing while it is false.
	/// </summary>
	protected bool _initing;

	/// <summary>
	/// Number of language-form ready callbacks still outstanding. Init sets it to match its seven
	/// OnDataReady subscriptions, and HandleOnDataReady counts it down.
	/// </summary>
	protected int _firstPassDataCount;

	/// <summary>
	/// 客户端数据初始化完毕回调
	/// </summary>
	public event SteinSimpleDele OnClientDataInitComplete;
    /// <summary>
    /// 客户端第一批数据加载完，用于显示loadingpanel.
    /// </summary>
    public event SteinSimpleDele OnClientDataFirstPassInitComplete;
	
	/// <summary>
	/// Dequeue order is initialization order. The hero table loads first and local notifications
	/// last, one type per frame at the current step size.
	/// </summary>
	private Queue<ClientDataType> _requestList = new Queue<ClientDataType>();
	/// <summary>
	/// Keyed by the data type cast to a byte. GetGameData and GetGameLangData return a hit
	/// directly, without loading any file.
	/// </summary>
	protected Dictionary<byte, ASteinDataForm> dataMap = new Dictionary<byte,ASteinDataForm>();
	
	/// <summary>
	/// Private, so GetInstance is the only way to obtain an instance.
	/// </summary>
	private SteinClientDataBase()
	{
	}
	
	public static SteinClientDataBase GetInstance()
	{
		if (_instance == null)
			_instance = new SteinClientDataBase();
		return _instance;
	}
	
	/// <summary>
	/// Appends every game table type to the queue that FrameUpdate drains. Init calls it after
	/// starting the language forms, so these tables load on later frames.
	/// </summary>
	private void InitRequestList()
	{
		_requestList.Enqueue( ClientDataType.CIENT_DATA_HERO );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_HERO_QUALITY );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_HERO_STAR );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_PLOT );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_CHAPTER );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_MONSTER );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_COMBAT_TEAM_LEVEL );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_SKILL_VIEW );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_BUFF_VIEW );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_BUFF_EFFECT );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_BUFF );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_SKILL_EFFECT );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_SKILL );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_EQUIPMENT_HERO );

		_requestList.Enqueue( ClientDataType.CIENT_DATA_CONSUMER );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_OUTFIT );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_SCROLL );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_SOULSTONE );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_FRAGMENT );
		_requestList.Enqueue( ClientDataType.CIENT_DATA_ITEM );

		_requestList.Enqueue(ClientDataType.CIENT_DATA_USER_VIP);
		_requestList.Enqueue(ClientDataType.CIENT_DATA_LEVEL_FUNCTION);
		_requestList.Enqueue(ClientDataType.CIENT_DATA_ARENA_REWARD);

		_requestList.Enqueue(ClientDataType.CIENT_DATA_ACTIVITY);
		_requestList.Enqueue(ClientDataType.CIENT_DATA_DAILYQUEST);
		_requestList.Enqueue(ClientDataType.CIENT_DATA_QUEST);

		_requestList.Enqueue(ClientDataType.CIENT_DATA_COMMONPRICE);
		
		_requestList.Enqueue(ClientDataType.CIENT_DATA_DAILY_SIGNIN);

		_requestList.Enqueue(ClientDataType.CIENT_DATA_LOADING_TIPS);

		_requestList.Enqueue(ClientDataType.CIENT_DATA_OUTFIT_ENCHANT);

		_requestList.Enqueue(ClientDataType.CIENT_DATA_GUIDE_STEP);
        _requestList.Enqueue(ClientDataType.CIENT_DATA_GUIDE_BATTLE);

        _requestList.Enqueue(ClientDataType.CIENT_DATA_LOCAL_NOTIFICATION);
	}

    /// <summary>
    /// Maps a queued type to its singleton form so FrameUpdate can initialize it. The language
    /// types are not listed here and fall through to the default branch.
    /// </summary>
    protected ASteinDataForm GetForm(ClientDataType dataType)
    {
        switch (dataType)
        {
            case ClientDataType.CIENT_DATA_HERO:
                return GameHeroDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_HERO_QUALITY:
                return GameHeroQualityPropertyDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_HERO_STAR:
                return GameHeroStarPropertyDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_PLOT:
                return PlotDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_CHAPTER:
                return ChapterDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_MONSTER:
                return MonsterDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_COMBAT_TEAM_LEVEL:
                return CombatTeamLevelDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_SKILL_VIEW:
                return GameSkillViewDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_BUFF_VIEW:
                return GameBuffViewDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_BUFF_EFFECT:
                return GameBuffEffectDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_BUFF:
                return GameBuffDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_SKILL_EFFECT:
                return GameSkillEffectDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_SKILL:
                return GameSkillDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_EQUIPMENT_HERO:
                return EquipmentHeroDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_CONSUMER:
                return ConsumableForm.GetInstance();
            case ClientDataType.CIENT_DATA_OUTFIT:
                return OutfitForm.GetInstance();
            case ClientDataType.CIENT_DATA_SCROLL:
                return ScrollDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_SOULSTONE:
                return SoulStoneForm.GetInstance();
            case ClientDataType.CIENT_DATA_FRAGMENT:
                return FragementForm.GetInstance();
            case ClientDataType.CIENT_DATA_ITEM:
                return ItemDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_USER_VIP:
                return GameUserVipDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_LEVEL_FUNCTION:
                return LevelFunctionDataForm.GetInstance();
            
            case ClientDataType.CIENT_DATA_ARENA_REWARD:
                return GameArenaRewardDataForm.GetInstance();
			case ClientDataType.CIENT_DATA_ACTIVITY:
                return ActivityDataForm.GetInstance();
			case ClientDataType.CIENT_DATA_DAILYQUEST:
                return DailyQuestDataForm.GetInstance();
			case ClientDataType.CIENT_DATA_QUEST:
                return QuestDataForm.GetInstance();			

			case ClientDataType.CIENT_DATA_COMMONPRICE:
                return CommonPriceDataForm.GetInstance();
			
			case ClientDataType.CIENT_DATA_DAILY_SIGNIN:
                return DailySigninDataForm.GetInstance();

            case ClientDataType.CIENT_DATA_OUTFIT_ENCHANT:
                return OutFitEnchantForm.GetInstance();

            case ClientDataType.CIENT_DATA_LOADING_TIPS:
                return LoadingTipsDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_GUIDE_STEP:
                return GuideStepDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_GUIDE_BATTLE:
                return GuideBattleDataForm.GetInstance();
            case ClientDataType.CIENT_DATA_LOCAL_NOTIFICATION:
                return LocalNotificationDataForm.GetInstance();

            // Any unlisted type is logged and yields null.
            default:
                Debug.LogError("Unhandled ClientDataType[" + dataType + "]");
                return null;
        }
    }

	/// <summary>
	/// Without force, a second call after loading has finished returns at once. With force, the
	/// language forms are restarted and the full type list is queued again.
	/// </summary>
	public void Init(bool force = false)
	{
		if (force)
		{
			//重新初始化客户端数据
		}
		else
		{
			if (_inited)
			{
				return;
			}
		}

		Debug.LogWarning("ClientDataBase Initing");
		// Must equal the number of OnDataReady subscriptions below. For example, adding an eighth
		// language form without raising this value fires the first-pass event before the eighth is
		// ready.
		_firstPassDataCount = 7;	//第一批数据数量
		// The handlers are attached before the Init calls below, so a form that reports ready
		// during its own Init still decrements the counter.
		GameHeroLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
        GamePlotLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
        GameChapterLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
        GameItemLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
        GameSkillLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
		GameUILangDataForm.GetInstance().OnDataReady += HandleOnDataReady;
        GameUIClientLangDataForm.GetInstance().OnDataReady += HandleOnDataReady;

        // The language forms load immediately, while the game tables wait for FrameUpdate. This is
        // why the first-pass event can fire before the whole data set is ready.
        GameHeroLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_HERO);
        GamePlotLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_PLOT);
        GameChapterLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_CHAPTER);
       GameItemLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_ITEM);
        GameSkillLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_SKILL);
        GameUILangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_UI);
        GameUIClientLangDataForm.GetInstance().Init(SteinClientDataSource.XML, ClientDataType.CIENT_DATA_LANG_UI_CLIENT);
		InitRequestList();
		// Registers this object as an update listener. FrameUpdate removes it again once the last
		// queued type has been dequeued.
		SDevidedUpdater.AddUpdateListener(this);
		// Set after the queue is filled, so the first FrameUpdate finds work waiting.
		_initing = true;
		_inited = false;
	}
	
	/// <summary>
	/// Each language form's ready callback lands here. When the counter reaches zero, the
	/// first-pass event fires once and its subscribers are cleared. If nobody is subscribed at that
	/// moment, nothing fires, and a handler added later runs only if another callback arrives.
	/// </summary>
	private void HandleOnDataReady()
	{
		_firstPassDataCount--;
		if (_firstPassDataCount <= 0 && OnClientDataFirstPassInitComplete != null)
        {
            this.OnClientDataFirstPassInitComplete();
            this.OnClientDataFirstPassInitComplete = null;
        }
	}
	
	/// <summary>
	/// Called once per frame while registered. It takes up to INIT_STEP types from the queue and
	/// has GetForm's form initialize itself from XML for each one.
	/// </summary>
	public void FrameUpdate(float delta)
	{
		if (_initing)
		{
			for (int i=0; i<INIT_STEP; ++i)
			{
				if (_requestList.Count > 0)
				{
					ClientDataType deqType = _requestList.Dequeue();
                    ASteinDataForm form = GetForm(deqType);
					// Passing the dequeued type tells the shared form which table it is loading.
					form.Init(SteinClientDataSource.XML, deqType);

					// The check runs right after the final dequeue. Completion is therefore
					// signalled in the same frame as the last table's Init call, not one frame
					// later.
					if (_requestList.Count <= 0)
					{
						// Unregistering here stops further FrameUpdate calls once nothing is left
						// to load.
						SDevidedUpdater.RemoveUpdateListener(this);
						_initing = false;
						_inited = true;
						
						// Unlike the first-pass event, these subscribers are kept. A later forced
						// Init raises the event for them again.
						if (this.OnClientDataInitComplete != null)
						{
							this.OnClientDataInitComplete();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unloads every language form and every game table form. It then clears both flags so that a
	/// plain Init call loads everything again.
	/// </summary>
	public void Release()
	{
		GameHeroLangDataForm.GetInstance().Unload();
        GamePlotLangDataForm.GetInstance().Unload();
        GameChapterLangDataForm.GetInstance().Unload();
        GameItemLangDataForm.GetInstance().Unload();
        GameSkillLangDataForm.GetInstance().Unload();
        GameUILangDataForm.GetInstance().Unload();
        GameUIClientLangDataForm.GetInstance().Unload();

		GameHeroDataForm.GetInstance().Unload();
		GameHeroQualityPropertyDataForm.GetInstance().Unload();
		GameHeroStarPropertyDataForm.GetInstance().Unload();
		PlotDataForm.GetInstance().Unload();
		ChapterDataForm.GetInstance().Unload();
		MonsterDataForm.GetInstance().Unload();
		CombatTeamLevelDataForm.GetInstance().Unload();
		GameSkillViewDataForm.GetInstance().Unload();
		GameBuffViewDataForm.GetInstance().Unload();
		GameBuffEffectDataForm.GetInstance().Unload();
		GameBuffDataForm.GetInstance().Unload();
		GameSkillEffectDataForm.GetInstance().Unload();
		GameSkillDataForm.GetInstance().Unload();
		EquipmentHeroDataForm.GetInstance().Unload();
		ConsumableForm.GetInstance().Unload();
		OutfitForm.GetInstance().Unload();
		ScrollDataForm.GetInstance().Unload();
		SoulStoneForm.GetInstance().Unload();
		FragementForm.GetInstance().Unload();
		ItemDataForm.GetInstance().Unload();
		GameUserVipDataForm.GetInstance().Unload();
		LevelFunctionDataForm.GetInstance().Unload();
		GameArenaRewardDataForm.GetInstance().Unload();
		ActivityDataForm.GetInstance().Unload();
		DailyQuestDataForm.GetInstance().Unload();
		QuestDataForm.GetInstance().Unload();
		CommonPriceDataForm.GetInstance().Unload();
		DailySigninDataForm.GetInstance().Unload();
		OutFitEnchantForm.GetInstance().Unload();
		LoadingTipsDataForm.GetInstance().Unload();
        GuideStepDataForm.GetInstance().Unload();
        GuideBattleDataForm.GetInstance().Unload();
        LocalNotificationDataForm.GetInstance().Unload();
        // Clearing _inited is what lets the next Init without force get past its early return.
        _inited = false;
		_initing = false;
	}
	
	/// <summary>
	/// Resolves a type to its singleton form and its XML file name. If the effective source is XML,
	/// it loads that file and passes the parsed data to the form through SetDataForm. It returns
	/// the form in either case, or null after logging for a type it does not list.
	/// </summary>
	protected ASteinDataForm CreateGameData(ClientDataType dataType, SteinClientDataSource source = SteinClientDataSource.Any)
	{
		ASteinDataForm dataForm = null;
		string fileName = string.Empty;
		switch (dataType)
		{
			case ClientDataType.CIENT_DATA_HERO:
				dataForm = GameHeroDataForm.GetInstance();
				fileName = "hero.xml";
				break;
			case ClientDataType.CIENT_DATA_HERO_QUALITY:
				dataForm = GameHeroQualityPropertyDataForm.GetInstance();
				fileName = "heroquality.xml";
				break;
			case ClientDataType.CIENT_DATA_HERO_STAR:
				dataForm = GameHeroStarPropertyDataForm.GetInstance();
				fileName = "herostar.xml";
				break;
			case ClientDataType.CIENT_DATA_PLOT:
				dataForm = PlotDataForm.GetInstance();
				fileName = "plot.xml";
				break;
			case ClientDataType.CIENT_DATA_CHAPTER:
				dataForm = ChapterDataForm.GetInstance();
				fileName = "story.xml";
				break;
			case ClientDataType.CIENT_DATA_MONSTER:
				dataForm = MonsterDataForm.GetInstance();
				fileName = "monster.xml";
				break;
			case ClientDataType.CIENT_DATA_COMBAT_TEAM_LEVEL:
				dataForm = CombatTeamLevelDataForm.GetInstance();
				fileName = "level.xml";
				break;
			case ClientDataType.CIENT_DATA_CONSUMER:
				dataForm = ConsumableForm.GetInstance();
				fileName = "consumable.xml";
				break;
			case ClientDataType.CIENT_DATA_OUTFIT:
				dataForm = OutfitForm.GetInstance();
				fileName = "outfit.xml";
				break;
			case ClientDataType.CIENT_DATA_SCROLL:
				dataForm = ScrollDataForm.GetInstance();
				fileName = "scroll.xml";
				break;
			case ClientDataType.CIENT_DATA_SOULSTONE:
				dataForm = SoulStoneForm.GetInstance();
				fileName = "soulStone.xml";
				break;
			case ClientDataType.CIENT_DATA_FRAGMENT:
				dataForm = FragementForm.GetInstance();
				fileName = "piece.xml";
				break;
			case ClientDataType.CIENT_DATA_SKILL:
				dataForm = GameSkillDataForm.GetInstance();
				fileName = "skill.xml";
				break;
			case ClientDataType.CIENT_DATA_SKILL_EFFECT:
				dataForm = GameSkillEffectDataForm.GetInstance();
				fileName = "skilleffect.xml";
				break;
			case ClientDataType.CIENT_DATA_BUFF:
				dataForm = GameBuffDataForm.GetInstance();
				fileName = "buff.xml";
				break;
			case ClientDataType.CIENT_DATA_BUFF_EFFECT:
				dataForm = GameBuffEffectDataForm.GetInstance();
				fileName = "buffeffect.xml";
				break;
			case ClientDataType.CIENT_DATA_SKILL_VIEW:
				dataForm = GameSkillViewDataForm.GetInstance();
				fileName = "skillView.xml";
				break;
			case ClientDataType.CIENT_DATA_BUFF_VIEW:
				dataForm = GameBuffViewDataForm.GetInstance();
				fileName = "buffView.xml";
				break;
			case ClientDataType.CIENT_DATA_ITEM:
				dataForm = ItemDataForm.GetInstance();
				fileName = "item.xml";
				break;
			case ClientDataType.CIENT_DATA_USER_VIP:
				dataForm = GameUserVipDataForm.GetInstance();
				fileName = "vip.xml";
				break;
			case ClientDataType.CIENT_DATA_LEVEL_FUNCTION:
				dataForm = LevelFunctionDataForm.GetInstance();
				fileName = "levelfunction.xml";
				break;
			case ClientDataType.CIENT_DATA_ARENA_REWARD:
				dataForm = GameArenaRewardDataForm.GetInstance();
				fileName = "arenarankreward.xml";
				break;
			case ClientDataType.CIENT_DATA_COMMONPRICE:
				dataForm = CommonPriceDataForm.GetInstance();
				fileName = "commonprice.xml";
				break;
			case ClientDataType.CIENT_DATA_ACTIVITY:
				dataForm = ActivityDataForm.GetInstance();
				fileName = "activityClient.xml";
				break;
			case ClientDataType.CIENT_DATA_DAILYQUEST:
				dataForm = DailyQuestDataForm.GetInstance();
				fileName = "dailyQuest.xml";
				break;
			case ClientDataType.CIENT_DATA_QUEST:
				dataForm = QuestDataForm.GetInstance();
				fileName = "quest.xml";
				break;
			case ClientDataType.CIENT_DATA_OUTFIT_ENCHANT:
				dataForm = OutFitEnchantForm.GetInstance();
				fileName = "outfitEnchant.xml";
				break;
		    case ClientDataType.CIENT_DATA_GUIDE_BATTLE:
				dataForm = GuideBattleDataForm.GetInstance();
				fileName = "battleGuide.xml";
				break;
			case ClientDataType.CIENT_DATA_LOADING_TIPS:
				dataForm = LoadingTipsDataForm.GetInstance();
				fileName = "loadingtips.xml";
				break;
			case ClientDataType.CIENT_DATA_LOCAL_NOTIFICATION:
				dataForm = LocalNotificationDataForm.GetInstance();
				fileName = "localNoti.xml";
				break;
		    default:
				break;
		}
		
		if (dataForm != null)
		{
			// With Any, the form's own DataSource decides. GetGameData always passes XML, so its
			// calls load the file every time. A caller passing Any for a form whose DataSource is
			// not XML gets the form back without a file read.
			SteinClientDataSource sourceToUse = source;
			if (sourceToUse == SteinClientDataSource.Any)
			{
				sourceToUse = dataForm.DataSource;
			}
			
			if (sourceToUse == SteinClientDataSource.XML)
			{
				// Reads the file from DataListPath plus the table name, for example
				// ClientData/hero.xml under the streaming assets folder.
				AlbenorXMLDoc doc = AlbenorXMLDoc.LoadXML(DataListPath, fileName);
				XMLDataHolder data = new XMLDataHolder();
				data.SetXMLData(doc);
				dataForm.SetDataForm(data);
			}
		}
		else
		{
			Debug.LogError("UNHandled GameClientDataType [" + dataType + "]");
		}
		return dataForm;
	}

    /// <summary>
    /// Builds a new GameLangDataForm on every call, so repeated calls yield separate objects. The
    /// file name is the language prefix followed by the table file; for example, LangEnglish plus
    /// Hero.xml reads LangEnglishHero.xml.
    /// </summary>
    private ASteinDataForm CreateGameLangData(ClientDataType dataType, string lang, SteinClientDataSource source = SteinClientDataSource.Any)
    {
        ASteinDataForm dataForm = new GameLangDataForm();
        string fileName = string.Empty;
        switch (dataType)
        {
            case ClientDataType.CIENT_DATA_LANG_HERO:
                fileName = "Hero.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_PLOT:
                fileName = "Plot.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_CHAPTER:
                fileName = "Story.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_ITEM:
                fileName = "Goods.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_SKILL:
                fileName = "Skill.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_UI:
                fileName = "UI.xml";
                break;
            case ClientDataType.CIENT_DATA_LANG_UI_CLIENT:
                fileName = "UIClient.xml";
                break;
            default:
                break;
        }

        if (dataForm != null)
        {
            // Here a passed Any is kept as Any. Any other value is replaced by the new form's
            // DataSource. The file is loaded only when that result is XML.
            SteinClientDataSource sourceToUse = source;
            if (sourceToUse != SteinClientDataSource.Any)
            {
                sourceToUse = dataForm.DataSource;
            }

            if (sourceToUse == SteinClientDataSource.XML)
            {
                // The prefix is glued directly onto the table file name with no separator.
                AlbenorXMLDoc doc = AlbenorXMLDoc.LoadXML(DataListPath, lang + fileName);
                XMLDataHolder data = new XMLDataHolder();
                data.SetXMLData(doc);
                dataForm.SetDataForm(data);
            }
        }
        else
        {
            Debug.LogError("UNHandled GameClientDataType [" + dataType + "]");
        }
        return dataForm;
    }
	
	/// <summary>
	/// Returns a form from dataMap when one is stored. Otherwise it calls CreateGameData with XML,
	/// which reads and parses the table file again on each such call.
	/// </summary>
	public ASteinDataForm GetGameData(ClientDataType dataType, SteinClientDataSource dataSource = SteinClientDataSource.Any)
	{
		ASteinDataForm form = null;
		// The byte cast means types compare by their low eight bits. Enum values are distinct keys
		// only while they stay below 256.
		if (dataMap.TryGetValue((byte)dataType,out form))
		{
			return form;
		}
		
		form = CreateGameData(dataType, SteinClientDataSource.XML);
		return form;
	}

    /// <summary>
    /// Checks dataMap first, then builds a fresh language form for the given prefix. The cache key
    /// is the type alone, so a stored entry is returned whatever language is requested.
    /// </summary>
    public ASteinDataForm GetGameLangData(ClientDataType dataType,string lang,SteinClientDataSource dataSource = SteinClientDataSource.XML)
    {
        ASteinDataForm form = null;
        if (dataMap.TryGetValue((byte)dataType, out form))
        {
            return form;
        }
        form = CreateGameLangData(dataType, lang, dataSource);
        return form;
    }

    /// <summary>
    /// Picks the file prefix from the current local language in GameLangManager and loads through
    /// the overload above. Any language not listed in the switch returns null.
    /// </summary>
    public  ASteinDataForm GetGameLangData(ClientDataType type)
    {
        GameLanguage lang = GameLangManager.GetInstance().localLang;
        ASteinDataForm dataForm = null;
        switch (lang)
        {
            case GameLanguage.Chinese:
                dataForm=GetGameLangData(type, "LangChinese", SteinClientDataSource.XML);
                break;
            case GameLanguage.English:
                dataForm = GetGameLangData(type, "LangEnglish", SteinClientDataSource.XML);
                break;
            case GameLanguage.Brazilian:
                dataForm = GetGameLangData(type, "LangBrazilian", SteinClientDataSource.XML);
                break;
            case GameLanguage.Polish:
                dataForm = GetGameLangData(type, "LangPolish", SteinClientDataSource.XML);
                break;
            case GameLanguage.Turkish:
                // Each prefix is used exactly as written and must match a file name present under
                // DataListPath.
                dataForm = GetGameLangData(type, "LangTurlish", SteinClientDataSource.XML);
                break;
            default:
                break;
        }
        return dataForm;
    }
	
	/// <summary>
	/// Fetches the table form through GetGameData, which loads XML on a cache miss. It returns null
	/// when no form exists, otherwise whatever the form holds for id.
	/// </summary>
	public IClientData GetClientData(ClientDataType type, int id, int[] paramArr = null)
	{
		ASteinDataForm form = GetGameData(type);
		if (form == null)
		{
			return null;
		}
		
		return form.GetClientData(id);
	}

    /// <summary>
    /// Each call resolves the current language's form, building and loading a new one on a cache
    /// miss. It returns that entry's nameStr. It returns an empty string when the form is missing,
    /// when id has no record, or when the record is not a GameLangData.
    /// </summary>
    public string GetString(int id, ClientDataType type)
    {
        ASteinDataForm form = GetGameLangData(type);
        if (form != null)
        {
            GameLangData langData = form.GetClientData(id) as GameLangData;
            if (langData == null)
                return string.Empty;
            return langData.nameStr;
        }
        return string.Empty;
    }
}
