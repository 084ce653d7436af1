/*
 * Turns chapter rows of a TXT table into ChapterData records and serves them from one lazily
 * created instance. InternalGetClientData and InternalProcessData read the same columns, resolve
 * the chapter name and index name through the chapter language table, and attach a PlotData for
 * each id in plotIdStr. They differ only in how they reach the plot table: through the shared
 * client database, or through the PlotDataForm instance directly. InitAllData fills _dataMap from
 * LoadAll, GetData reads from it, and Unload empties it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapters are keyed by storyId.
/// </summary>
public class ChapterDataForm : ASteinDataForm
{
    protected static ChapterDataForm _instance;
    /// <summary>
    /// Values are stored as IClientData; GetData casts them back with "as", so a stored entry of
    /// another type comes back as null.
    /// </summary>
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();
    public const sbyte CHAPTER_TYPE_COMMON = (sbyte)ChapterType.Common;
    public const sbyte CHAPTER_TYPE_ELITE = (sbyte)ChapterType.Elite;

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to obtain the form.
    /// </summary>
    private ChapterDataForm() { }

    public override string ItemKeyName
    {
        get { return "storyId"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.TXT; }
    }

    public static ChapterDataForm GetInstance()
    {
        // The instance is created on the first call, and every later call returns that same
        // object.
        if (null == _instance)
        {
            _instance = new ChapterDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        ChapterData data = new ChapterData();
        // Both key and chapterId come from the storyId column, since ItemKeyName is "storyId", so
        // the two always hold the same value.
        data.key = ReadInt(ItemKeyName);
        data.chapterId = ReadInt("storyId");
        data.pictureId = ReadInt("pictureId");
        int chapterNameId = ReadInt("storyName");
        // Takes the name from the chapter language table, as InternalProcessData does.
        data.chapterName = GameChapterLangDataForm.GetInstance().GetString(chapterNameId);
        data.joinLevel = ReadInt("joinLevel");
        data.initPlotId = ReadInt("initPlotId");

        // plotList keeps the order of the ids in plotIdStr, since each id is appended in turn.
        int[] plotIds = ReadIdList("plotIdStr", ',');
        // pData is used without a null check, so the plot table must be reachable through the
        // client database before a chapter row is built.
        PlotDataForm pData = SteinClientDataBase.GetInstance().GetGameData(ClientDataType.CIENT_DATA_PLOT, SteinClientDataSource.Any) as PlotDataForm;
        foreach(int plotId in plotIds)
        {
            // A missing plot id adds null to plotList.
            PlotData pdata = pData.GetClientData(plotId) as PlotData;
            data.plotList.Add(pdata);
        }

        data.PlotIconIds = ReadIdList("sourceIdStr", ',');
        data.lineSourceId = ReadInt("lineSourceId");
        data.lineSourceType = ReadInt("lineSourceType");
        string PlotPos = ReadUTF8("plotPosStr");
        // PlotPos and PlotIconIds are read from separate columns, so their counts are not checked
        // against each other.
        data.PlotPos = SteinGeneralUtils.ParsePosList(PlotPos, ';', ',');
        int chapterIndexNameId = ReadInt("storyIndexName");
        data.storyIndexName = GameChapterLangDataForm.GetInstance().GetString(chapterIndexNameId);

        return data;
    }

    public override IClientData InternalProcessData()
    {
        ChapterData data = new ChapterData();
        data.key = ReadInt(ItemKeyName);
        data.chapterId = ReadInt("storyId");
        data.pictureId = ReadInt("pictureId");
        int chapterNameId = ReadInt("storyName");
        data.chapterName = GameChapterLangDataForm.GetInstance().GetString(chapterNameId);
        data.joinLevel = ReadInt("joinLevel");
        data.initPlotId = ReadInt("initPlotId");

        int[] chapterPlots = ReadIdList("plotIdStr", ',');

        foreach (int chapterPlotId in chapterPlots)
        {
            // The plot table must be loaded before chapters.
            PlotData pdata = PlotDataForm.GetInstance().GetData(chapterPlotId);
            data.plotList.Add(pdata);
        }

        data.PlotIconIds = ReadIdList("sourceIdStr", ',');
        data.lineSourceId = ReadInt("lineSourceId");
        data.lineSourceType = ReadInt("lineSourceType");
        string PlotPos = ReadUTF8("plotPosStr");
        data.PlotPos = SteinGeneralUtils.ParsePosList(PlotPos, ';', ',');
        int chapterIndexNameId = ReadInt("storyIndexName");
        data.storyIndexName = GameChapterLangDataForm.GetInstance().GetString(chapterIndexNameId);
        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> chapterList = LoadAll();
        foreach (IClientData data in chapterList)
        {
            // A duplicate storyId throws and stops the load.
            _dataMap.Add(data.key, data);
        }
    }

    public override void Unload()
    {
        // The instance itself survives; until the map is filled again, every GetData call logs an
        // error and returns null.
        _dataMap.Clear();
    }

    /// <summary>
    /// Logs an error and returns null for an unknown id.
    /// </summary>
    public ChapterData GetData(int id)
    {
        try
        {
            // For a missing key the indexer throws, and the catch below turns that exception into
            // the null result.
            return _dataMap[id] as ChapterData;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("ChapterDataForm GetData [" + id + "]" + ex.ToString());
            return null;
        }
    }
}
