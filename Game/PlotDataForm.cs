/*
 * Reads plot rows into PlotData, stores them by plotId and serves them through one lazily created
 * instance. Each reader pulls ids and flags from the row and resolves the name and description
 * through GamePlotLangDataForm. A row whose area list and monster list differ in length is
 * rejected by throwing the nested exception. InitAllData fills _dataMap from LoadAll, GetData
 * reads it, and Unload clears it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

///<summary>
/// plot data access
///</summary>
public class PlotDataForm : ASteinDataForm
{
    private PlotDataForm()
    { }

    private static PlotDataForm _instance = null;
    /// <summary>
    /// Holds IClientData values, so GetData casts each record back to PlotData on the way out.
    /// </summary>
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    // data key name
    public override string ItemKeyName
    { get { return "plotId"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_southern; } }

    public static PlotDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new PlotDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// Texts here come from GamePlotLangDataForm, as in InternalProcessData, and heroExp is only
    /// read on that other path.
    /// </summary>
    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        PlotData outData = new PlotData();

        // ItemKeyName is "plotId", so key and plotId hold the same number.
        outData.key = ReadInt(ItemKeyName);
        outData.plotId = ReadInt("plotId");
        outData.chapterId = ReadInt("storyId");
        outData.iconResId = ReadInt("sourceId");
        outData.isLoopPlot = ReadBool("isLoopPlot");
        outData.isBosssPlot = ReadBool("isBossPlot");
        outData.plotType = ReadByte("plotType");

        int plotNameId = ReadInt("plotName");
        outData.PlotName = GamePlotLangDataForm.GetInstance().GetString( plotNameId ); 

        // The consumePower and joinConsumePower columns are each read twice, here and again below.
        // As a result, energyCost always equals consumePower and joinEnergyCost always equals
        // joinConsumePower.
        outData.energyCost = ReadInt("consumePower");
        outData.joinEnergyCost = ReadInt("joinConsumePower");
        outData.sceneId = ReadInt("sceneId");
        outData.monsterId = ReadInt("monsterId");
        outData.dropItemIds = ReadIdList("dropInfo", ',');
        outData.prePlotId = ReadInt("prePlotId");
        outData.nextPlotId = ReadInt("nextPlotId");
        outData.joinLevel = ReadInt("joinLevel");
        outData.needPassPlotId = ReadInt("needPassPlotId");
        int plotDescId = ReadInt("plotDesc");
        outData.plotDesc = GamePlotLangDataForm.GetInstance().GetString( plotDescId );
        outData.blessValue = ReadInt("blessValue");
        outData.maxJoinTimes = ReadInt("maxJoinTimes");
        outData.consumePower = ReadInt("consumePower");
        outData.joinConsumePower = ReadInt("joinConsumePower");
        outData.combatZoneArray = ReadIdList("areaListStr", ',');
        outData.monsterIdArray = ReadIdList( "monsterListStr", ',');
        // The two lists must hold the same count: three area ids with two monster ids throws. The
        // exception leaves this method before bgmResId is read and before any record is returned.
        if( outData.combatZoneArray.Length != outData.monsterIdArray.Length )
        {
            throw new MonsterLengthDoNotMatchAreaLengthException();
        }
        outData.bgmResId = ReadInt( "bgmResId" );

        return outData;
    }

    /// <summary>
    /// Same as InternalGetClientData apart from heroExp, so any other field change must be made in
    /// both readers.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        PlotData outData = new PlotData();

        outData.key = ReadInt(ItemKeyName);
        outData.plotId = ReadInt("plotId");
        outData.chapterId = ReadInt("storyId");
        outData.iconResId = ReadInt("sourceId");
        outData.isLoopPlot = ReadBool("isLoopPlot");
        outData.isBosssPlot = ReadBool("isBossPlot");
        outData.plotType = ReadByte("plotType");

        int plotNameId = ReadInt("plotName");
        outData.PlotName = GamePlotLangDataForm.GetInstance().GetString( plotNameId ); 

        outData.energyCost = ReadInt("consumePower");
        outData.joinEnergyCost = ReadInt("joinConsumePower");
        outData.sceneId = ReadInt("sceneId");
        outData.monsterId = ReadInt("monsterId");
        outData.dropItemIds = ReadIdList("dropInfo", ',');
        outData.prePlotId = ReadInt("prePlotId");
        outData.nextPlotId = ReadInt("nextPlotId");
        outData.joinLevel = ReadInt("joinLevel");
        outData.needPassPlotId = ReadInt("needPassPlotId");
        int plotDescId = ReadInt("plotDesc");
        outData.plotDesc = GamePlotLangDataForm.GetInstance().GetString( plotDescId ); 
        outData.blessValue = ReadInt("blessValue");
        outData.maxJoinTimes = ReadInt("maxJoinTimes");
        outData.consumePower = ReadInt("consumePower");
        outData.joinConsumePower = ReadInt("joinConsumePower");
        outData.combatZoneArray = ReadIdList("areaListStr", ',');
        outData.monsterIdArray = ReadIdList( "monsterListStr", ',');
        outData.heroExp = ReadInt("heroExp");
        if( outData.combatZoneArray.Length != outData.monsterIdArray.Length )
        {
            throw new MonsterLengthDoNotMatchAreaLengthException();
        }
        outData.bgmResId = ReadInt( "bgmResId" );

        return outData;
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for( int i = 0; i < dataList.Count; ++i )
        {
            // Add throws ArgumentException on a repeated plotId, and also on a second call without
            // Unload, because the old keys remain.
            _dataMap.Add( dataList[i].key, dataList[i] );
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public PlotData GetData( int key )
    {
        if( _dataMap.ContainsKey(key) )
        {
            // The cast to IClientData changes nothing; "as PlotData" yields null if the stored
            // record is of another type.
            return (IClientData)_dataMap[key] as PlotData;
        }
        else
        {
            Debug.LogError("PlotData: have no data key[" + key + "]");
            return null;
        }
    }

    /// <summary>
    /// Carries no message or data, so a catcher learns only that the area and monster counts
    /// differed.
    /// </summary>
    public class MonsterLengthDoNotMatchAreaLengthException : Exception
    { }
}
