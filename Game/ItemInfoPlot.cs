/*
 * Fills one list row from a PlotData record. Widgets are bound by object name in
 * OnAutoWidgetAssebled, and they must be bound before content arrives, because UpdateDetail writes
 * to those fields without checking them. UpdateDetail looks up the chapter and the loop data for
 * the plot and keeps both in public fields, which PlotData and other code can read later.
 * OnSelected passes a selection to listeners as the int event code of GoodsItemClick.clickItem.
 */
using UnityEngine;

/// <summary>
/// Row for a chapter stage: icon, name, chapter, type, daily attempts, and grayed out when not
/// opened.
/// </summary>
public class ItemInfoPlot : ASUIItemBase
{
    #region Data Struct
    /// <summary>
    /// Values are cast to int when passed to InvokeItemEvent, so clickItem goes out as event code
    /// 0.
    /// </summary>
    public enum GoodsItemClick
    {
        clickItem,
    }
    #endregion

    #region const values
    #endregion
    #region UI Fields
    UIIcon plotIcon;
    UILabel _chapterName;
    UILabel _plotType;
    UILabel _plotCount;
    UILabel _plotName;
    #endregion
    /// <summary>
    /// Both fields hold whatever the last PlotData content produced and are null until then.
    /// </summary>
    public ChapterData _parentChapter;
    public LoopPlotData _loopData;
    #region Methods
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // Content of any other type is ignored, so the widgets and both fields keep their earlier
        // values.
        if (content is PlotData)
        {
            UpdateDetail(content as PlotData);
        }
    }

    #region Assemble method(called by SUIManager)

    /// <summary>
    /// Any widget whose name is not listed is skipped, so the field for a missing name stays null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget uiWidget = widget as SUISpriteWidget;
                    switch (uiWidget.sprite.name)
                    {
                        case "plot_icon":
                            plotIcon = uiWidget.sprite.GetComponent<UIIcon>();
                            break;
                        default:
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget uiWidget = widget as SUILableWidget;
                    switch (uiWidget.lable.name)
                    {
                        case "chapter_name":
                            _chapterName = uiWidget.lable;
                            break;
                        case "plot_type":
                            _plotType = uiWidget.lable;
                            break;
                        case "plot_count":
                            _plotCount = uiWidget.lable;
                            break;
                        case "plot_name":
                            _plotName = uiWidget.lable;
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }


    }
    #endregion
    /// <summary>
    /// Returns the loop data stored by UpdateDetail, not the PlotData that was passed in.
    /// </summary>
    public LoopPlotData PlotData
    {
        get { return _loopData; }
    }

    private void UpdateDetail(PlotData plot)
    {
        // These locals shadow the fields of the same name and are copied into them just below.
        ChapterData _parentChapter = ChapterDataForm.GetInstance().GetData(plot.chapterId);
        // GetLoopPlotData must return data for every plot that is shown, because IsOpened is read
        // below without a null check.
        LoopPlotData _loopData = GameChapterManager.GetInstance().GetLoopPlotData(plot.plotId);
        this._parentChapter = _parentChapter;
        this._loopData = _loopData;
        plotIcon.IconID = plot.iconResId;
        _plotName.text = plot.PlotName;
        _chapterName.text = _parentChapter.storyIndexName;
        
        // Type 0 hides the type label; any other type shows it again, so a reused row displays it
        // for later plots.
        if (plot.plotType == 0)
        {
            _plotType.gameObject.SetActive(false);
        }
        else
        {
            _plotType.gameObject.SetActive(true);
            _plotType.text =ChapterLang.GetPlotTypeName(plot.plotType);
        }
        // A positive maxJoinTimes shows "(used/max)", for example "(2/5)". Zero means no limit,
        // and the text is blank.
        if (plot.maxJoinTimes > 0)
        {
            // The count asks GameChapterManager for the loop data again instead of reusing the
            // local value, and it shows that data's dayJoinTimes as the used count.
            _plotCount.text = string.Format("({0}/{1})", GameChapterManager.GetInstance().GetLoopPlotData(plot.plotId).dayJoinTimes, plot.maxJoinTimes);
        } 
        else
        {
            _plotCount.text = string.Empty;
        }

        if (!_loopData.IsOpened)
        {
            ColorUtils.GraySprite(plotIcon.UISprite,true);
        }
        else
        {
            ColorUtils.GraySprite(plotIcon.UISprite);
        }
    }

    /// <summary>
    /// Sends code 0 through InvokeItemEvent to whatever is listening for this row's events.
    /// </summary>
    void OnSelected()
    {
        InvokeItemEvent((int)GoodsItemClick.clickItem);
    }
    #endregion
}
