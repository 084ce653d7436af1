/*
 * Loads guide configuration rows into two kinds of records, whole guides and single guide steps,
 * and keeps them for lookup by id. The dataType column picks the kind: any value other than
 * GuideStep gives a GuideData with level bounds, trigger checkers, can-guide checkers and a
 * reversed step id list. GuideStep gives a GuideStepData with actions, start and completion
 * checkers, UI layout, mask, hero and pointer settings. Condition strings of comma- and
 * semicolon-separated fields become checker objects through the two GetChecker overloads.
 * InitAllData fills a shared id map plus one list per kind, Unload empties all three, and the
 * getters read from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GuideStepDataForm : ASteinDataForm
{
    /// <summary>
    /// Single shared instance, created on the first GetInstance call; the constructor is private,
    /// so GetInstance is the only way to get one.
    /// </summary>
    private static GuideStepDataForm _instance;
    /// <summary>
    /// Holds both record kinds under their key; the two lists below hold the same objects split by
    /// dataType.
    /// </summary>
    protected Dictionary<int, AGuideDataBase> _dataMap = new Dictionary<int, AGuideDataBase>();
    protected List<GuideData> _guideDataList = new List<GuideData>();
    protected List<GuideStepData> _stepDataList = new List<GuideStepData>();

    private GuideStepDataForm()
    {
    }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.CFG; }
    }

    public static GuideStepDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideStepDataForm();
        }
        return _instance;
    }

    //Read from data.
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        // dataType is read first because it decides which record type is built and which columns
        // the rest of the method reads.
        AGuideDataBase.GuideDataType dataType =
            (AGuideDataBase.GuideDataType)ReadInt("dataType");

        // Every type other than GuideStep, not one specific value, is read as a whole guide.
        if (dataType != AGuideDataBase.GuideDataType.GuideStep)
        {
            GuideData newGuideData = new GuideData();
            newGuideData.id = ReadInt("id");
            newGuideData.dataType = dataType;
            newGuideData.minLevel = ReadInt("minLevel");
            newGuideData.maxLevel = ReadInt("maxLevel");

            string conditionStr = ReadUTF8("triggerCondition");
            // The trigger string separates checkers with ';' and their fields with ',', so one
            // entry can have any number of fields.
            ParseGuideTriggerCondition(newGuideData, conditionStr);

            string conditionStr2 = ReadUTF8("isCanGuide");
            ParseIsCanGuide(newGuideData, conditionStr2);

            // Step ids come back in reverse column order.
            newGuideData.steps = ReadStepArray();

            return newGuideData;
        }

        GuideStepData newHeroData = new GuideStepData();

        newHeroData.id = ReadInt("id");
        newHeroData.dataType = dataType;

        //Initial actions.
        newHeroData.actionData = ReadIdList("startAction", ',');
        newHeroData.endActionData = ReadIdList("endAction", ',');

        //String condition----------------------------
        string condition = ReadUTF8("isCanGuide");
        // Both condition strings fill dictionaries keyed by event type, so each type may appear at
        // most once per string; a repeat makes Dictionary.Add throw.
        ParseSetpTriggerCondition(newHeroData.checkerDic, condition);

        string completeCondition = ReadUTF8("completeCondition");
        ParseSetpTriggerCondition(newHeroData.completeCheckerDic, completeCondition);
        //---------------------------------------

        newHeroData.needAlert = ReadBool("needAlert");
        newHeroData.guideUIType =
            (GuideStepData.GuideUIType)ReadInt("uiType");

        int[] dataList = ReadIdList("uiOfferset", ',');
        // uiOfferset needs at least three entries: the first is the anchor and the next two become
        // x and y of the UI root, with z fixed at 0. A list [2, 100, -50] gives anchor 2 and
        // position (100, -50, 0); fewer entries throw IndexOutOfRangeException.
        newHeroData.anchor = dataList[0];
        newHeroData.uiRootPos = new Vector3(dataList[1], dataList[2], 0.0f);

        dataList = ReadIdList("pointerOfferset", ',');
        // pointerOfferset needs at least two entries, used as x and y with z at 0.
        newHeroData.pointerOfferset = new Vector3(dataList[0], dataList[1], 0.0f);

        ReadMaskFlag(newHeroData);

        newHeroData.guideHero = ReadIdList("guideHeroId", ',');
        newHeroData.heroRotation = ReadQuaternion("heroRotation");
        newHeroData.heroAction = ReadInt("heroAction");

        // The column holds a text id, turned into the display string through the UI language form.
        newHeroData.guideText =
            ((GameLangDataForm)GameUILangDataForm.GetInstance())
            .GetString(ReadInt("guideText"));
        newHeroData.needPoitner = ReadBool("needPointer");
        newHeroData.menuFlag = ReadInt("menuFlag");
        newHeroData.guidePointerWidgetType =
            (DynamicUIControlData.WidgetType)ReadInt("pointWidgetType");
        newHeroData.guidePointerWidgetName = ReadUTF8("pointWidgetName");

        newHeroData.isGuideEnd = ReadBool("isLastStep");
        newHeroData.isPause = ReadIdList("ispause", ',');

        return newHeroData;
    }

    /// <summary>
    /// Builds the current row the same way as InternalGetClientData, with the same columns and the
    /// same branch on dataType; the two bodies match, so a change to one only reaches both paths if
    /// made in both.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        AGuideDataBase.GuideDataType dataType = (AGuideDataBase.GuideDataType)ReadInt("dataType");

        if (dataType != AGuideDataBase.GuideDataType.GuideStep)
        {
            GuideData newGuideData = new GuideData();
            newGuideData.id = ReadInt("id");
            newGuideData.dataType = dataType;
            newGuideData.minLevel = ReadInt("minLevel");
            newGuideData.maxLevel = ReadInt("maxLevel");

            string conditionStr = ReadUTF8("triggerCondition");
            ParseGuideTriggerCondition(newGuideData, conditionStr);

            string conditionStr2 = ReadUTF8("isCanGuide");
            ParseIsCanGuide(newGuideData, conditionStr2);

            newGuideData.steps = ReadStepArray();

            return newGuideData;
        }

        GuideStepData newHeroData = new GuideStepData();

        newHeroData.id = ReadInt("id");
        newHeroData.dataType = dataType;

        //Initial actions.
        newHeroData.actionData = ReadIdList("startAction", ',');
        newHeroData.endActionData = ReadIdList("endAction", ',');

        //String condition----------------------------
        string condition = ReadUTF8("isCanGuide");
        ParseSetpTriggerCondition(newHeroData.checkerDic, condition);

        string completeCondition = ReadUTF8("completeCondition");
        ParseSetpTriggerCondition(newHeroData.completeCheckerDic, completeCondition);
        //---------------------------------------

        newHeroData.needAlert = ReadBool("needAlert");
        newHeroData.guideUIType =
            (GuideStepData.GuideUIType)ReadInt("uiType");

        int[] dataList = ReadIdList("uiOfferset", ',');
        newHeroData.anchor = dataList[0];
        newHeroData.uiRootPos = new Vector3(dataList[1], dataList[2], 0.0f);

        dataList = ReadIdList("pointerOfferset", ',');
        newHeroData.pointerOfferset = new Vector3(dataList[0], dataList[1], 0.0f);

        ReadMaskFlag(newHeroData);

        newHeroData.guideHero = ReadIdList("guideHeroId", ',');
        newHeroData.heroRotation = ReadQuaternion("heroRotation");
        newHeroData.heroAction = ReadInt("heroAction");

        newHeroData.guideText =
            ((GameLangDataForm)GameUILangDataForm.GetInstance())
            .GetString(ReadInt("guideText"));

        newHeroData.needPoitner = ReadBool("needPointer");
        newHeroData.menuFlag = ReadInt("menuFlag");
        newHeroData.guidePointerWidgetType =
            (DynamicUIControlData.WidgetType)ReadInt("pointWidgetType");
        newHeroData.guidePointerWidgetName = ReadUTF8("pointWidgetName");

        newHeroData.isGuideEnd = ReadBool("isLastStep");
        newHeroData.isPause = ReadIdList("ispause", ',');

        return newHeroData;
    }

    //这是用来解决，3D转换成2D中，4元数没有办法对应的情况的。
    float ReadQuaternion(string name)
    {
        // The test is on the column name, not on the cell: a null or empty name gives 0 without
        // reading, otherwise the column is read as one float.
        if (string.IsNullOrEmpty(name))
        {
            return 0f;
        }

        return ReadFloat(name);
    }

    void ReadMaskFlag(GuideStepData newHeroData)
    {
        // 0 means no mask, 1 means a black mask, and any other value turns the mask on without
        // black; for example 2 gives useMask true and isBalckMask false.
        int useMask = ReadInt("useMask");
        newHeroData.useMask = useMask == 0 ? false : true;
        newHeroData.isBalckMask = useMask == 1 ? true : false;
    }

    int[] ReadStepArray()
    {
        int[] steps = ReadIdList("steps", ',');

        // A null id list passes through as null rather than an empty array.
        if (steps == null) return null;

        int[] newSteps = new int[steps.Length];

        for (int i = 0, size = steps.Length; i < size; i++)
        {
            // Fills from the back, so a list [1, 2, 3] becomes [3, 2, 1].
            newSteps[i] = steps[size - i - 1];
        }

        return newSteps;
    }

    //Helper function to parse condition into checker instance.
    protected void ParseGuideTriggerCondition(GuideData guideData, string conditionStr)
    {
        // Needs a non-null string for Split; empty groups such as in ";;" are dropped and add no
        // checker.
        string[] conditionList = conditionStr.Split(new char[] { ';' },
                                      StringSplitOptions.RemoveEmptyEntries);

        List<AGuideEventChecker> checkerList = new List<AGuideEventChecker>();
        AGuideEventChecker checker = null;

        for (int i = 0; i < conditionList.Length; i++)
        {
            string[] paramsParsed = conditionList[i].Split(new char[] { ',' },
                                                          StringSplitOptions.RemoveEmptyEntries);

            // Each group goes whole to the array overload, which lets a SwitchGuide entry carry
            // extra sub-guide ids.
            checker = GetChecker(paramsParsed);
            checkerList.Add(checker);
        }

        guideData.triggerCheckers = checkerList;
    }

    protected void ParseIsCanGuide(GuideData guideData, string conditionStr)
    {
        //Split it for different checkers.
        string[] conditionList = conditionStr.Split(new char[] { ',', ';' },
                                 StringSplitOptions.RemoveEmptyEntries);

        // Splitting on both separators flattens the string, so fields are taken three at a time no
        // matter where ';' sits.
        List<AGuideEventChecker> checkerList = new List<AGuideEventChecker>();
        AGuideEventChecker checker = null;

        //Parse every single checker.
        //Every Checker has it's own Params, so It should be considered specially.
        //Now all of them is just 2 int params.
        int k = 0;

        while (k < conditionList.Length)
        {
            // The field count must be a multiple of three, or k + 1 or k + 2 runs past the end and
            // throws; six fields give two checkers from fields 0-2 and 3-5. A SwitchGuide here
            // gets the two-int GuideSwitchChecker, not the variable-length one.
            checker = GetChecker((GuideEventType)int.Parse(conditionList[k]),
                                              conditionList[k + 1], conditionList[k + 2]);
            k += 3;
            checkerList.Add(checker);
        }

        guideData.IsCanGuide = checkerList;
    }

    /// <summary>
    /// Same triple format as ParseIsCanGuide, but results go into the caller's dictionary instead
    /// of a new list, so entries already in dic are kept.
    /// </summary>
    protected void ParseSetpTriggerCondition(
        Dictionary<GuideEventType, AGuideEventChecker> dic, string conditionStr)
    {
        //Split it for different checkers.
        string[] conditionList = conditionStr.Split(new char[] { ',', ';' },
                                 StringSplitOptions.RemoveEmptyEntries);

        AGuideEventChecker checker = null;

        //Parse every single checker.
        //Every Checker has it's own Params, so It should be considered specially.
        //Now all of them is just 2 int params.
        int i = 0;

        while (i < conditionList.Length)
        {
            checker = GetChecker((GuideEventType)int.Parse(conditionList[i]),
                                              conditionList[i + 1], conditionList[i + 2]);
            i += 3;
            // Keyed by the checker's own checkerType; a key already present, from this string or
            // earlier, makes Add throw ArgumentException.
            dic.Add(checker.checkerType, checker);
        }
    }

    protected AGuideEventChecker GetChecker(string[] strParams)
    {
        // A null array gives a null checker instead of throwing.
        if (strParams == null) return null;

        AGuideEventChecker checker = null;

        // The first field is the event type; every type except SwitchGuide needs at least three
        // fields, since strParams[1] and strParams[2] are read.
        GuideEventType checkerType = (GuideEventType)int.Parse(strParams[0]);
        if (checkerType == GuideEventType.SwitchGuide)
        {
            int guideId = int.Parse(strParams[1]);
            int[] subGuideIdList = null;

            // For fields [type, 7, 8, 9], guideId is 7 and subGuideIdList is [8, 9]; with only
            // [type, 7] the list stays null.
            if (strParams.Length > 2)
            {
                subGuideIdList = new int[strParams.Length - 2];
                for (int i = 2, size=strParams.Length; i < size; i++)
                {
                    subGuideIdList[i-2] = int.Parse(strParams[i]);
                }
            }

            checker = new GuideSwitchChecker(GuideEventType.SwitchGuide, guideId, subGuideIdList);
        }
        else
        {
            checker = GetChecker(checkerType, strParams[1], strParams[2]);
        }

        return checker;
    }

    protected AGuideEventChecker GetChecker(GuideEventType checkerType,
                                            string param1, string param2)
    {
        AGuideEventChecker checker = null;

        // Each case parses the two strings into the types its checker takes; int.Parse throws
        // FormatException on non-numeric text, and fields are passed as raw strings only for
        // BuildingClick param1 and GuideTargetClick param2.
        switch (checkerType)
        {
            case GuideEventType.HeroNum:
                checker = new HeroNumChecker(GuideEventType.HeroNum,
                        int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.EnterFunctionMenu:
                checker = new EnterFunctionMenuGuideEventChecker(
                              GuideEventType.EnterFunctionMenu, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.GameFunctionState:
                checker = new GameFunctionStateChecker(
                              GuideEventType.GameFunctionState, (GameFunctionType)(int.Parse(param1)),
                              (GameFunctionState)(int.Parse(param2)));
                break;

            case GuideEventType.FunctionMenuState:
                checker = new FunctionMenuStateChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.GameFunctionStateChange:
                // This checker is tagged as GameFunctionStateChange, so anything keyed by
                // checkerType files it under GameFunctionStateChange.
                checker = new GameFunctionStateChangeChecker(GuideEventType.GameFunctionStateChange,
                          (GameFunctionType)(int.Parse(param1)),
                          (GameFunctionState)(int.Parse(param2)));
                break;

            case GuideEventType.FunctionState:
                checker = new FunctionStateChecker(GuideEventType.FunctionState, int.Parse(param1),
                                                   SByte.Parse(param2));
                break;

            case GuideEventType.BuildingClick:
                checker = new BuildingGuideEventChecker(GuideEventType.BuildingClick, param1);
                break;

            case GuideEventType.OnUIOpen:
                checker = new UIIsOpeningChecker(checkerType,
                          (SteinModuleId)int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.OnUIOpenComplete:
                checker = new UIEventChecker(checkerType,
                          (SteinModuleId)int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.OnUIClosed:
                checker = new UIIsCloseingChecker(checkerType,
                          (SteinModuleId)int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.GuideTargetClick:
                checker = new WidgetEventChecker(GuideEventType.GuideTargetClick,
                          (DynamicUIControlData.WidgetType)int.Parse(param1), param2);
                break;
                
            case GuideEventType.CanGetQuestReward:
                // param2 is not used here, but the triple-based parsers still need a third field
                // in its place.
                checker = new CanGetQuestRewardChecker(checkerType, int.Parse(param1));
                break;

            case GuideEventType.IsPassPlot:
                checker = new PlotPassChecker(checkerType, SByte.Parse(param1),
                                              int.Parse(param2));
                break;

            // These three types share one checker class, told apart by the checkerType passed
            // through.
            case GuideEventType.IsCanNextFightInPlot:
            case GuideEventType.IsAutoFightInPlot:
            case GuideEventType.IsCanCastUltra:
                checker = new FightStateChecker(checkerType, int.Parse(param1),
                                                int.Parse(param2));
                break;

            // All these hero-related types build a HeroListChecker with the type passed through.
            case GuideEventType.HaveCanSummon_Hero:
            case GuideEventType.HaveCanEquip_Hero:
            case GuideEventType.HaveCanUpLevelSkill_Hero:
            case GuideEventType.HaveCanUpQuality_Hero:
            case GuideEventType.IsShowingSkillList_Hero:
            case GuideEventType.IsPressedEquip_Hero:
            case GuideEventType.HaveWayToGet:
                checker = new HeroListChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.IsTeamInitOK:
                checker = new SelectTeamerChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.IsFinishedGuide:
                checker = new GuideCountChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.SwitchGuide:
                checker = new GuideSwitchChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.GuideFlagChecker:
                checker = new GuideFlagChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;

            case GuideEventType.NextStepStory:
                checker = new NextStoryChecker(checkerType, int.Parse(param1), int.Parse(param2));
                break;
            case GuideEventType.CurChapterType:
                // As with CanGetQuestReward, only param1 is parsed.
                checker = new CurChapterTypeChecker(checkerType, int.Parse(param1));
                break;

            default:
                // Unknown types are only logged, and the method returns null for them.
                Debug.LogError("Unhandled GuideEventType [" + checkerType + "]");
                break;
        }

        return checker;
    }


    public List<AGuideDataBase> GetAll()
    {
        // Returns a new list, so callers can change it without touching the map; its order follows
        // the dictionary's value order.
        List<AGuideDataBase> resultList = new List<AGuideDataBase>(_dataMap.Values);
        return resultList;
    }

    protected override void InitAllData()
    {
        // Each record from LoadAll goes into the map by its key, then into one of the two lists by
        // its dataType.
        List<IClientData> dataList = LoadAll();

        foreach (IClientData item in dataList)
        {
            AGuideDataBase guideData = item as AGuideDataBase;
           
            try
            {
                // A duplicate key makes Add throw; the error is logged and collected, the first
                // record stays in the map, and loading goes on with the next.
                _dataMap.Add(item.key, guideData);
            }
            catch (Exception ex)
            {
                Debug.LogError("[" + item.key + "]" + ex.ToString());
                ExceptionCollector.CollectErrorMessage("[" + item.key + "]" + ex.ToString());
            }

            // This runs even after a failed Add, so a record with a duplicate key still lands in a
            // list while GetData returns the earlier one.
            if (guideData.dataType != AGuideDataBase.GuideDataType.GuideStep)
            {
                _guideDataList.Add((item as GuideData));
            }
            else
            {
                _stepDataList.Add((item as GuideStepData));
            }
        }
    }
   

    public override void Unload()
    {
        // Clears all three collections but keeps the instance; lookups throw until the data is
        // loaded again.
        _dataMap.Clear();
        _guideDataList.Clear();
        _stepDataList.Clear();
    }

    public AGuideDataBase GetData(int id)
    {
        // A missing id throws KeyNotFoundException from the dictionary indexer.
        return _dataMap[id];
    }

    //new Add Function.
    public GuideData GetGuideData(int id)
    {
        // Gives null when the id belongs to a step record, since the as cast fails.
        return GetData(id) as GuideData;
    }

    public GuideData[] GetAllGuideData()
    {
        // Returns a copy in load order; changing the array does not change the stored list.
        return _guideDataList.ToArray();
    }

    public GuideStepData GetGuideStepData(int id)
    {
        // Gives null when the id belongs to a whole guide record.
        return GetData(id) as GuideStepData;
    }

    public GuideStepData[] GetAllStepData()
    {
        // Returns a copy of the step records in load order.
        return _stepDataList.ToArray();
    }
}
