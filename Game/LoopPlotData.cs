/// <summary>
/// Runtime state of one stage wrapped around a static PlotData row: stars with a best-ever high
/// mark, daily and bought join counts, and display names copied from its chapter. Pass and open
/// states are not stored; they are asked of the GameChapterManager singleton using the row's type
/// and id. Changing the daily join count raises UpdateDele with the instance itself.
/// </summary>
public delegate void UpdatePlotDataDele(LoopPlotData plotData);

public class LoopPlotData
{
    /// <summary>
    /// Values GetPlotState returns: Close is beyond the reached plot, and NoPass is the reached
    /// plot while its best is under MAX_STAR_NUM.
    /// </summary>
    public const sbyte State_None = -1;
    public const sbyte State_Close = 0;
    public const sbyte State_Pass = 1;
    public const sbyte State_NoPass = 2;

    public const sbyte MAX_STAR_NUM = 3;

    /// <summary>
    /// Built on first read and then reused.
    /// </summary>
    private string _fullChapterName = string.Empty;

    public PlotData source;
    public string chapterName;
    public string storyIndexName;
    public int plotId;

    /// <summary>
    /// The only field whose change raises UpdateDele.
    /// </summary>
    private int _dayJoinTimes;
    public byte boughtJoinTimes;

    private int _startNum;
    /// <summary>
    /// Starts at 0 and only the startNum setter raises it, so it never decreases.
    /// </summary>
    private int _historyMaxStartNum;

    public event UpdatePlotDataDele UpdateDele;



    public LoopPlotData(PlotData sor)
    {
        source = sor;
    }

    public int dayJoinTimes
    {
        get { return _dayJoinTimes; }
        set
        {
            if (_dayJoinTimes != value)
            {
                _dayJoinTimes = value;
                InvokeUpdateEvent();
            }
        }
    }

    /// <summary>
    /// Remaining daily entries. Example: max 5 with 2 used gives 3; the result goes negative if
    /// more than the max are recorded.
    /// </summary>
    public int LastJoinTimes
    {
        get { return source.maxJoinTimes - _dayJoinTimes; }
    }

    public int startNum
    {
        get { return this._startNum; }
        // Example: with a best of 3, setting 1 stores 1 and the best stays 3; a star change raises
        // no event.
        set
        {
            if (_startNum != value)
            {
                _startNum = value;
                if (_startNum > _historyMaxStartNum)
                {
                    _historyMaxStartNum = _startNum;
                }
            }
        }
    }

    public int HistoryMaxStartNum
    {
        get { return this._historyMaxStartNum; }
    }

    protected void InvokeUpdateEvent()
    {
        if (UpdateDele != null)
        {
            UpdateDele(this);
        }
    }

    public bool IsPass
    {
        get
        {
            if (source == null)
            {
                return false;
            }
            sbyte state = GameChapterManager.GetInstance().GetPlotState(source.plotType, source.plotId);
            return state == State_Pass;
        }
    }

    /// <summary>
    /// 是否已开启(是否可挑战)
    /// </summary>
    public bool IsOpened
    {
        get
        {
            if (source == null)
            {
                return false;
            }
            sbyte state = GameChapterManager.GetInstance().GetPlotState(source.plotType, source.plotId);
            // True for any plot id up to and including its type's reached plot.
            return state == State_NoPass || state == State_Pass;
        }
    }

    public string FullChapterName
    {
        get
        {
            // The result always contains " -", so it is never empty and is built only once; later
            // name changes are not reflected. Example: "A" and "B" give "A -B".
            if (string.IsNullOrEmpty(_fullChapterName))
            {
                _fullChapterName = storyIndexName + " -" + chapterName;
            }
            return _fullChapterName;
        }
    }

    /// <summary>
    /// 是否有座次根关卡类型有关
    /// </summary>
    public bool IsHaveStartLevel()
    {
        // Types 2 to 6 never have star levels; every other type follows isLoopPlot.
        switch (source.plotType)
        {
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                return false;
            default:
                return source.isLoopPlot;
        }
    }
}
