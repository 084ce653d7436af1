using UnityEngine;
using System.Collections.Generic;

public class ChapterData : IClientData
{
    public int key { get; set; }

    public int chapterId;
    public string chapterIDName;
    public int pictureId;
    public string chapterName;
    public int joinLevel;
    public int initPlotId;
    public List<PlotData> plotList = new List<PlotData>();

    public int lineSourceId;

    /// <summary>
    /// 地图类型
    /// </summary>
    public int lineSourceType;

    /// <summary>
    /// 剧情点位置
    /// </summary>
    public Vector3[] PlotPos;

    /// <summary>
    /// 剧情点贴图资源ID
    /// </summary>
    public int[] PlotIconIds;
    public string storyIndexName;

    /// <summary>
    /// 根据id获取章节战斗信息
    /// </summary>
    public PlotData GetPlot(int id)
    {
        // Matches on plotId, so it returns the plot with that id, or null.
        return plotList.Find(X => X.plotId == id);
    }
}
