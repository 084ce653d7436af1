/*
 * Drives one plot icon on a chapter map and lays it out in two sizes: a large layout for loop
 * plots and a small one for all others. Widgets are captured in OnAutoWidgetAssebled; SetIconData
 * and SetSpecialFlag_IsCommonPlotInElite must be called before SetContentImpl, because
 * SetContentImpl reads both values. SetContentImpl then sizes the bottom sprite, its collider and
 * the anchor widget, reads the plot state from GameChapterManager, and sets the icon, the button
 * state and the selection or focus visuals. The selection visuals also depend on
 * ChapterUI.FocusePlotId. ShowPlotInfo checks that the required plot has been passed before
 * sending the plot data to the Chapter module.
 */
using UnityEngine;

public class PlotItem : ASUIItemBase
{

    /// <summary>
    /// Visible size of the bottom sprite in the large layout; the anchor widget copies it.
    /// </summary>
    private int Bottom_Width_Big = 122;

    private int Bottom_Height_Big = 70;

    private int Bottom_Width_Small = 42;

    private int Bottom_Height_Small = 30;


    /// <summary>
    /// Local positions of the bottom sprite for each layout, assigned in InitSet.
    /// </summary>
    public Vector3 BottomPos_Big = new Vector3(0, 0, 0);

    public Vector3 BottomPos_Small = new Vector3(0, 0, 0);


    /// <summary>
    /// Start point of the selection marker for loop plots; the tween runs from here to this point
    /// plus SelectPos_to_Big.
    /// </summary>
    public Vector3 SelectPos_Big = new Vector3(0, 100.0f, 0);

    public Vector3 SelectPos_to_Big = new Vector3(0, -10, 0);

    public Vector3 SelectPos_Small = new Vector3(0, 70, 0);

    public Vector3 SelectPos_to_Small = new Vector3(0, -10, 0);


    /// <summary>
    /// Collider sizes are taller than the sprite heights, so the clickable area reaches above the
    /// visible bottom.
    /// </summary>
    private int Box_Width_Big = 122;

    private int Box_Height_Big = 130;

    private int Box_Width_Small = 90;

    private int Box_Height_Small = 108;

    /// <summary>
    /// Sprite names for non-loop plots: state 1 uses Name_Pass, state 0 uses Name_Close and state 2
    /// uses Name_NoPass.
    /// </summary>
    public const string Name_Pass = "small_plot_icon_finished";

    public const string Name_Close = "small_plot_icon_unfinished";

    public const string Name_NoPass = "small_plot_icon_current";


    public const string Name_Bottom_Big = "plotItem_bottom_big";

    public const string Name_Bottom_Small = "plotItem_bottom_big";


    /// <summary>
    /// Base depth for this layer; the selection marker's panel is set two above it.
    /// </summary>
    private const int MaxDepth_CurLayer = 3900;

    public UISprite bottom;

    public BoxCollider bottomBox;

    public UIButton backBtn;

    public GameObject SelectGo;

    public GameObject FocuseEffectGo;

    public UISprite FocuseHand;

    /// <summary>
    /// Plot state read from GameChapterManager; -1 until content is set. Values 0, 1 and 2 each
    /// select an icon in SetIcon.
    /// </summary>
    private sbyte _state = -1;

    public GameObject StartBar;



    public SUIFactoryContainer plotItemStartContainer;

    #region UI ITEM

    private UIWidget anchorWidget;


    private UIToggle iconToggle;

    private UIIcon plotIcon;

    private UIButton plotIconBtn_loop;

    private UIButton plotIconBtn_normal;

    private UISprite plotStateSprite;

    private UISprite iconSprite;

    /// <summary>
    /// Icon id for loop plots; it comes from SetIconData and keeps its last value when the item is
    /// reused.
    /// </summary>
    private int plotIconId = 0;

    #endregion

    private UIForwardEvents forwardEvts;

    private LoopPlotData viewData;


    /// <summary>
    /// When true, a non-loop plot is shown as passed and disabled, with all selection visuals
    /// hidden.
    /// </summary>
    private bool _isCommonPlotInElite = false;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "plotitem_start_container":
                        plotItemStartContainer = containerWidget.container;
                        // Each star slot in this container is built from startitem_plotInfo_small
                        // and gets a bool from GetPlotItemStartData.
                        this.SetPrefab<ListItem_UISwitch>(plotItemStartContainer, "startitem_plotInfo_small", OwnerModule);
                        break;

                }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggleWidget = widget as SUIToggleWidget;
                switch (toggleWidget.toggle.name)
                {
                    case "ploticon":
                        iconToggle = toggleWidget.toggle;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "bottom":
                        bottom = spriteWidget.sprite;
                        // The button and collider live on the bottom sprite's object; auto
                        // resizing is turned off so InitSet can set the collider size itself.
                        backBtn = bottom.gameObject.GetComponent<UIButton>();
                        bottomBox = bottom.gameObject.GetComponent<BoxCollider>();
                        bottom.autoResizeBoxCollider = false;
                        break;
                    case "selected":
                        UISprite selected = spriteWidget.sprite;
                        SelectGo = selected.gameObject;
                        break;
                    case "focuseEffect":
                        UISprite focuseEffect = spriteWidget.sprite;
                        FocuseEffectGo = focuseEffect.gameObject;
                        break;
                    case "finger":
                        FocuseHand = spriteWidget.sprite;
                        break;
                    case "back_start":
                        UISprite start = spriteWidget.sprite;
                        StartBar = start.gameObject;
                        break;
                    case "plot_loop":
                        iconSprite = spriteWidget.sprite;
                        plotIcon = iconSprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "plot_normal":
                        plotStateSprite = spriteWidget.sprite;
                        break;
                }
                break;
        }
    }

    #region UIITEM
    
    private void InitSet()
    {

        // The widget is added only if it is missing, so reused items keep the one they already
        // have.
        anchorWidget = NGUITools.AddMissingComponent<UIWidget>(gameObject);

        PlotData sourceData = viewData.source;
        bool isLoopPlot = sourceData.isLoopPlot;

       

        int plotHistoryMaxStartNum = GameChapterManager.GetInstance().GetPlotHistoryMaxStartNum(sourceData.plotId);
        // Stars are shown only for loop plots that have a recorded best star count above zero.
        bool showStart = isLoopPlot && plotHistoryMaxStartNum > 0;
        NGUITools.SetActive(StartBar, showStart);
        if (showStart)
        {
            
            // Always three slots; for a best count of 2 the data is true, true, false.
            plotItemStartContainer.SetContents(GetPlotItemStartData(3, plotHistoryMaxStartNum), -1);
            plotItemStartContainer.Reposition();
        }

     

        bottom.width = isLoopPlot ? Bottom_Width_Big : Bottom_Width_Small;



        bottom.height = isLoopPlot ? Bottom_Height_Big : Bottom_Height_Small;

        bottom.transform.localPosition = isLoopPlot ? BottomPos_Big : BottomPos_Small;

        



		if (isLoopPlot)
        {
            // Moves the collider up by half its extra height over the sprite: (130 - 70) / 2 = 30
            // for large; the small layout gives (108 - 30) / 2 = 39. The division is on ints.
            bottomBox.center = new Vector3(bottomBox.center.x, (Box_Height_Big - Bottom_Height_Big) / 2, bottomBox.center.z);

            bottomBox.size = new Vector2(Box_Width_Big, Box_Height_Big);
        }
        else
        {
            bottomBox.center = new Vector3(bottomBox.center.x, (Box_Height_Small - Bottom_Height_Small) / 2, bottomBox.center.z);

            bottomBox.size = new Vector2(Box_Width_Small, Box_Height_Small);
        }

        //一点要让anchorWidget的size与真实的bottom的size一致！！这样panel才能读取到真实的size！！
        //另外需要在父级的Panel设置好边界了！！这样panel子级才能被裁剪，同时判断大小
        anchorWidget.width = isLoopPlot ? Bottom_Width_Big : Bottom_Width_Small;
        // For a loop plot this gives 122 by 70; for others, 42 by 30.
        anchorWidget.height = isLoopPlot ? Bottom_Height_Big : Bottom_Height_Small;


        
        SelectGo.transform.localPosition = isLoopPlot ? SelectPos_Big : SelectPos_Small;
        

        
        // The tween is created once per object and is retargeted on every content set, so a reused
        // item bobs around the point for its current layout.
        TweenPosition selectTween = NGUITools.AddMissingComponent<TweenPosition>(SelectGo);
        selectTween.from = isLoopPlot ? SelectPos_Big : SelectPos_Small;
        selectTween.to = isLoopPlot ? SelectPos_Big + SelectPos_to_Big : SelectPos_Small + SelectPos_to_Small;

        // Forward events are pointed at the enclosing page on every content set.
        InitUIForwardEvent(bottom.gameObject);

        // Called here and again when the selection marker becomes visible, so the marker always
        // has its own panel.
        SetSelectedPanelDepth();

    }

    private void InitUIForwardEvent(GameObject bottomGo) {
        // The target is changed only when both the forwarding component and a parent UIPage exist;
        // otherwise it stays as it was.
        forwardEvts = bottomGo.GetComponent<UIForwardEvents>();
        UIPage forwardPage = NGUITools.FindInParents<UIPage>(bottomGo);
        if (forwardPage != null && forwardEvts != null)
        {
            forwardEvts.target = forwardPage.gameObject;
        }

    }

    private void SetSelectedPanelDepth() {

        UIPanel selectedPanel = NGUITools.AddMissingComponent<UIPanel>(SelectGo);

        // A panel at depth 3902 is drawn above NGUI panels with a lower depth, so the marker is
        // not hidden by the map items.
        selectedPanel.depth = MaxDepth_CurLayer+2;

    }

    //得到每个条目的data
    private object[] GetPlotItemStartData(int totleNum, int num)
    {
        // Entry i is true when i < num, so num above the total marks every slot and zero or less
        // marks none.
        object[] data = new object[totleNum];
        for (int i = 0; i < totleNum; i++)
        {
            data[i] = (i < num);
        }
        return data;
    }

    //-----------------------------------章节小图设置

    //设置Icon动态资源
    public void SetIconData(int iconId) {
        // Only stores the id; it is applied on the next icon refresh.
        plotIconId = iconId;
    }

    //设置Icon图标显示否
    public void SetSpecialFlag_IsCommonPlotInElite(bool isCommonPlotInElite)
    {
        // Only stores the flag; it takes effect on the next content set.
        _isCommonPlotInElite = isCommonPlotInElite;
    }


    public override void SetContentImpl(object content)
    {
        // Content of any other type is ignored, and the item keeps showing what it had before.
        if (content is LoopPlotData)
        {
            viewData = content as LoopPlotData;
            PlotData plotData = viewData.source;
            InitSet();
            if (!plotData.isLoopPlot && _isCommonPlotInElite)
            {
                // Common plots in elite mode skip the state lookup, so _state keeps its previous
                // value, which only the visuals in the other branch read.
                SetIcon(false, -1, PlotItem.Name_Pass);
                backBtn.isEnabled = false;
            }
            else
            {
                // The state comes from the manager, and the icon is always refreshed here because
                // this item may have shown different content before.
                sbyte state = GameChapterManager.GetInstance().GetPlotState(plotData.plotType, plotData.plotId);
                _state = state;
                SetIcon(state);
            }
            SetSelectGoVisable();
        } 
    }

    

    private bool IsFocusePlot {
        get {
            // True only for the item whose plot id matches the chapter's focus id.
            return viewData.plotId == ChapterUI.FocusePlotId;
        }
    }
  
    

    //只有状态为2时选框显示，否则只显示高亮特效
    private void SetSelectGoVisable()
    {
        // Visibility rules: elite common plots, state 0 and non-loop plots in state 1 show
        // nothing. Otherwise, while a focus id is set, only the focused item shows the effect and
        // the hand; with no focus id, only state 2 shows the selection marker.
        if(!viewData.source.isLoopPlot && _isCommonPlotInElite)
        {
            NGUITools.SetActive(SelectGo, false);
            NGUITools.SetActive(FocuseEffectGo, false);
            NGUITools.SetActive(FocuseHand.gameObject, false);
        }
        else
        {
            if (_state == 0 || (!viewData.source.isLoopPlot && _state == 1))
            {
                NGUITools.SetActive(SelectGo, false);
                NGUITools.SetActive(FocuseEffectGo, false);
                NGUITools.SetActive(FocuseHand.gameObject, false);
            }
            else
            {
                if (ChapterUI.FocusePlotId != -1)
                {
                    NGUITools.SetActive(SelectGo, false);
                    NGUITools.SetActive(FocuseEffectGo, IsFocusePlot);
                    NGUITools.SetActive(FocuseHand.gameObject, IsFocusePlot);
                }
                else
                {
                    NGUITools.SetActive(FocuseEffectGo, false);
                    NGUITools.SetActive(FocuseHand.gameObject, false);
                    NGUITools.SetActive(SelectGo, _state == 2);
                }
            }
        }

        // The depth is reset only when the marker is actually active in the scene.
        if (SelectGo.activeInHierarchy && SelectGo.activeSelf)
        {
            SetSelectedPanelDepth();
        }
    }

    public sbyte State
    {
        get
        {
            return _state;
        }
    }

    public void SetState(sbyte state)
    {
        // An unchanged state returns early; a changed one refreshes only the icon and button, not
        // the selection visuals.
        if (_state == state)
        {
            return;
        }
        _state = state;
        SetIcon(state);
    }
    //设置icon显示图标
	private void SetIcon(sbyte state)
    {
        
        // Each state picks a sprite and the button state: 0 is closed and disabled, 1 is passed
        // and enabled only for loop plots, and 2 is current and enabled. Other values leave the
        // icon and button as they were.
        PlotData plotData = viewData.source;
        bool isLoopPlot = plotData.isLoopPlot;

        switch (state)
        {
            case 0:
                SetIcon(isLoopPlot, plotIconId, PlotItem.Name_Close);
                backBtn.isEnabled = false;
                break;
            case 1:
                SetIcon(isLoopPlot, plotIconId, PlotItem.Name_Pass);
                if (isLoopPlot)
                {
                    backBtn.isEnabled = true;
                }
                else
                {
                    backBtn.isEnabled = false;
                }
                break;
            case 2:
                SetIcon(isLoopPlot, plotIconId, PlotItem.Name_NoPass);
                backBtn.isEnabled = true;
                break;
        }
        // Graying applies only to loop plots in state 0; every other case clears it.
        bool grayIconVisable = isLoopPlot && (state == 0);
        ColorUtils.GraySprite(iconSprite, grayIconVisable);
        
    }

    //设置icon显示图标的具体实现
    private void SetIcon(bool isLoopPlot, int iconId, string iconName)
    {
        // The toggle switches between the loop icon and the state sprite; the loop icon uses
        // iconId, and other plots use iconName.
        iconToggle.value = isLoopPlot;
        if (isLoopPlot)
        {
            plotIcon.IconID = iconId;
        }
        else
        {
            plotStateSprite.spriteName = iconName;
        }
    }

    private void ShowPlotInfo()
    {
        #region debug/footprint
        // Without content there is nothing to open.
        if (viewData == null || viewData.source == null)
        {
            return;
        }
        // Footprints are recorded only for plots 1 and 2 of chapter 1.
        if (viewData.source.chapterId == 1 && viewData.source.plotId == 1)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot1Icon);
        }
        if (viewData.source.chapterId == 1 && viewData.source.plotId == 2)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot2Icon);
        }
        #endregion
        // Tells the guide system the bottom button was clicked before any pass check, so a guide
        // step can advance even if the plot then refuses to open.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,
            new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "bottom"));
        //是普通关卡
        if (viewData.source.plotType == 1)
        {
            // Plots of type 1 need their required plot to be passed first; other types open at
            // once.
            int needPlotId = viewData.source.needPassPlotId;
            bool havePass = GameChapterManager.GetInstance().IsPass(needPlotId);
            //判断是否已经通关需求副本
            if (!havePass) //否
            {
                LoopPlotData preLoopPlotData = GameChapterManager.GetInstance().GetLoopPlotData(needPlotId);
                //提示：你还没有通过XXX副本
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(3108), 2.0f);
                return;
            }
        }
        // Operation 0 of the Chapter module gets the whole LoopPlotData of this item.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Chapter, 0, viewData));
    }

#endregion


}
