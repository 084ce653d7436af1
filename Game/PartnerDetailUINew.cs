/*
 * Two list-row classes: ListItem_Skill shows one character skill with icon, level, upgrade cost
 * and an add button, and ListItem_SummonPlot shows one story plot entry. When content is set, the
 * skill row subscribes to the skill's data-change event and to the player's money-change event,
 * and refreshes its widgets from those callbacks. It throttles add presses with a 0.5 second
 * cooldown that counts down in Update, and shows a description tip while the row is pressed. Both
 * rows report clicks to the guide system and then raise numbered item events for the owning list.
 */
using System.Text;
using UnityEngine;

public class ListItem_Skill : ASUIItemBase
{
    //-------------------------- Fields ------------------------------
    // Events
    public const int Evt_Add = 0;
    /// <summary>
    /// Codes passed to InvokeItemEvent: Evt_Add on an accepted add press and Evt_UpLevel after a
    /// level-up refresh.
    /// </summary>
    public const int Evt_OnPressed = 1;
    public const int Evt_UpLevel = 2;
    /// <summary>
    /// 点击按钮后的冷却时间
    /// </summary>
    private const float PopUpInterval = 0.5f;
    #region Widget

    public UIIcon SkillIcon;
    public UILabel SkillName;
    public UILabel Money;
    public UILabel AlertLab;
    public UILabel Level;
    public UIButton AddBtn;
    public GameObject AddBtnGo;
    public UISprite IconSprite;
    public UISprite addSprite;

    /// <summary>
    /// Level-up frame animation attached to the effect sprite at assembly; it is hidden until a
    /// level-up plays it and hidden again when it completes.
    /// </summary>
    private UISpriteAnimation _addPointEffect;

    #endregion
    public UIWidget mWidget;
    private CharacterSkill mSkill;
    /// <summary>
    /// Static, so the name label's start position is shared by every row instance and overwritten
    /// by each one that assembles.
    /// </summary>
    private static Vector3 _lpos_SkillName;
    /// <summary>
    /// Seconds left on the add-button cooldown; while it is above zero the button is disabled and
    /// OnAdd ignores presses.
    /// </summary>
    private float _leftTime;


    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {

            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spritewidget = widget as SUISpriteWidget;
                    switch (spritewidget.sprite.name)
                    {
                        case "icon_skill":
                            IconSprite = spritewidget.sprite;
                            SkillIcon = IconSprite.gameObject.GetComponent<UIIcon>();
                            break;

                        // pressed 提升帧动画
                        case "leveup_effect":
                            UISprite sprite = spritewidget.sprite;
                            // AddMissingComponent returns an existing UISpriteAnimation on that
                            // object or adds a new one.
                            _addPointEffect = NGUITools.AddMissingComponent<UISpriteAnimation>(sprite.gameObject);
                            if (_addPointEffect != null)
                            {
                                _addPointEffect.OnAnimComplete += HandleOnAnimComplete;
                                NGUITools.SetActive(_addPointEffect.gameObject, false);
                            }
                            break;

                        //pressed 按钮 ， 为了特效添加
                        case "add_flag":
                            addSprite = spritewidget.sprite;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labWidget = widget as SUILableWidget;

                    switch (labWidget.lable.name)
                    {
                        case "lab_skillname":
                            SkillName = labWidget.lable;
                            _lpos_SkillName = SkillName.gameObject.transform.localPosition;
                            break;

                        case "lab_money":
                            Money = labWidget.lable;
                            break;

                        case "lab_alert":
                            AlertLab = labWidget.lable;
                            break;

                        case "level_value":
                            Level = labWidget.lable;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget btnlab = widget as SUIButtonWidget;

                    switch (btnlab.button.name)
                    {
                        case "btn_add":
                            AddBtn = btnlab.button;
                            // The add button's parent object is what gets shown or hidden, so the
                            // whole button group disappears for a skill that is not open.
                            AddBtnGo = AddBtn.gameObject.transform.parent.gameObject;
                            break;

                    }
                }
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        mSkill = content as CharacterSkill;
        if (mSkill == null)
        {
            return;
        }

        SkillIcon.IconID = mSkill.SkillData.icon;
        ColorUtils.GraySprite(SkillIcon.UISprite, !mSkill.IsOpened);

        SkillName.text = mSkill.name;

        // Fills the widgets at once with evt None, so no level-up effect plays. Removing the
        // handler before adding it keeps a single subscription when the same skill is set again.
        UpdateSkillLevel(UpdateSkillEvt.None, mSkill);
        mSkill.OnSkillDataChange -= UpdateSkillLevel;
        mSkill.OnSkillDataChange += UpdateSkillLevel;

        // 金钱刷新
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        // Removing this handler just before adding it keeps a single money listener across
        // repeated SetContent calls.
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);
    }

    /// <summary>
    /// 更新技能数据
    /// </summary>
    private void UpdateSkillLevel(UpdateSkillEvt evt, CharacterSkill skill)
    {
        int lv = skill.InternalLevel;
        bool isOpen = skill.IsOpened;
        bool isFullLel = skill.IsFullLevel;
        ColorUtils.GraySprite(SkillIcon.UISprite, !isOpen);

        Level.text = skill.Level.ToString();

        // Formats localized text with the skill's OpenQuality name wrapped in that quality's color
        // markup and closed by [-]; the label is shown only while the skill is not open.
        AlertLab.text = string.Format(ManualLangCommon.GetString(8689),
            "[" + HeroQualityGeneral.GetQualityColorStr((sbyte)skill.OpenQuality) + "]" + HeroQualityGeneral.QUALITY_NAME_MAP[(sbyte)skill.OpenQuality] + "[-]");
        // A skill that is not open shows no cost; an open one shows its upgrade cost, colored by
        // whether the player can afford it.
        if (!isOpen)
        {
            Money.text = string.Empty;
        }
        else
        {
            SetMoneyText(skill.UplevelMoneyCost);
        }

        ColorUtils.GraySprite(IconSprite, !skill.IsOpened);
        NGUITools.SetActive(AddBtnGo, isOpen);
        NGUITools.SetActive(AlertLab.gameObject, !isOpen);


        NGUITools.SetActive(Money.gameObject, isOpen);
        NGUITools.SetActive(Level.gameObject, isOpen);
 

        SetAddBtnState();

        // Called on every refresh, so the tip listener is attached again each time the skill data
        // changes.
        AddTipEventListner(this.gameObject);


        // Only an UpLevel event plays the effect and raises Evt_UpLevel; the initial fill from
        // SetContentImpl passes None.
        if (evt == UpdateSkillEvt.UpLevel)
        {
            PlayAddPointEffect();
            InvokeItemEvent(Evt_UpLevel);
        }
    }

    private void OnAdd()
    {
        // A press during the cooldown is dropped without restarting it.
        if (_leftTime > 0)
        {
            return;
        }

        // Starting the cooldown before raising Evt_Add disables the button at once, so a second
        // press within 0.5 seconds is ignored.
        StartCD();
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_add"));
        InvokeItemEvent(Evt_Add);
    }

    private void MoneyValueChangeHandle(MoneyType type, int value)
    {
        switch (type)
        {
            // Only coin changes affect the cost text; other money types are ignored.
            case MoneyType.Coin:
                SetMoneyText(mSkill.UplevelMoneyCost);
                break;

            default:
                break;
        }
    }
    // 部分进阶材料不足的文字高亮显示
    private void SetMoneyText(int money)
    {
        // Compares current coins to the cost: with 800 coins, a cost of 1000 shows
        // "[FF0000]1000[-]" in red, while with 1000 coins it shows a plain "1000".
        bool isOwn = GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin) >= money;
        Money.text = isOwn ? money.ToString() : "[FF0000]" + money + "[-]";
    }

    private void PlayAddPointEffect() {
        if (_addPointEffect == null) {
            return;
        }
        NGUITools.SetActive(_addPointEffect.gameObject, true);
        // Reset restarts the animation from its first frame for each level-up.
        _addPointEffect.Reset();
    }

    private void HandleOnAnimComplete(UISpriteAnimation anim)
    {
        NGUITools.SetActive(_addPointEffect.gameObject, false);
    }

    /// <summary>
    /// 用Update 方法替换 ITrigger , 本类中不推荐使用定时器模块
    /// </summary>
    private void Update()
    {
        // Counts down by frame time, so at about 60 frames per second the 0.5 second cooldown
        // lasts roughly 30 frames. The button state is refreshed only once, when the timer crosses
        // zero.
        if (_leftTime > 0)
        {
            _leftTime -= Time.deltaTime;
            if (_leftTime <= 0)
            {
                SetAddBtnState();
            }
        }
       
    }

    /// <summary>
    /// 开始冷却计时
    /// </summary>
    private void StartCD()
    {
        _leftTime = PopUpInterval;
        SetAddBtnState();
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    private void SetAddBtnState()
    {
        // With no skill set, the button counts as full, so it stays disabled.
        bool isFull = mSkill == null ? true : mSkill.IsFullLevel;
        bool isCD = _leftTime > 0;
        // The button is greyed and disabled when the skill is at full level or the cooldown is
        // running, and enabled only when neither holds.
        bool isGray = isFull || isCD;
        AddBtn.isEnabled = !isGray;
        ColorUtils.GraySprite(addSprite, isGray);
    }

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }

    private void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // Pressing opens a tip with the skill description, anchored beside the row; releasing
            // sends CloseCurTip.
            TipModel.TextTipData data = TipModel.CurTextTipData;
            data.Text = GetSkillDes();
            data.AnchorPos = GetShowPos();
            data.IsArrowBg = true;

            SteinModuleManager.GetInstance().CallModule(
                new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.Open, data));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(
                new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.CloseCurTip, null));
        }
    }

    private Vector3 GetShowPos()
    {
        Vector3 tipPos = Vector3.zero;
        if (mWidget == null)
        {
            mWidget = this.gameObject.GetComponent<UIWidget>();
        }
        if (mWidget != null)
        {
            // Offsets the anchor by half the widget's width along local x before converting to
            // world and then screen coordinates. For example, width 200 gives x = 100, and 201
            // also gives 100 through integer division.
            tipPos.x = mWidget.width / 2;
        }
        Vector3 worldPos = this.transform.TransformPoint(tipPos);
        // Uses the camera that renders this object's layer, so the screen position matches where
        // the row is drawn.
        Camera camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        Vector3 screenPos = camera.WorldToScreenPoint(worldPos);
        return screenPos;
    }

    private string GetSkillDes()
    {
        if (mSkill == null || mSkill.SkillData == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(mSkill.SkillData.skillDes);
        // 条件
        string conditions = mSkill.skillDetailDes;
        // Extra detail text, when present, goes on a new line in yellow between [FFFF00] and [-].
        if (!string.IsNullOrEmpty(conditions))
        {
            sb.Append("\n");
            sb.Append("[FFFF00]");
            sb.Append(conditions);
            sb.Append("[-]");
        }
        return sb.ToString();
    }

    private string GetEffectDes(ASkillEffectDataBase skillEffect)
    {
        if (skillEffect == null || mSkill == null)
        {
            return string.Empty;
        }
        string strDes = GameSkillLangDataForm.GetInstance().GetString(skillEffect.skillEffectDesId);
        int lv = mSkill.InternalLevel;
        // Multiplies the absolute effect value by the internal level: a value of -5 at level 3
        // yields 15 for the format string.
        float value = Mathf.Abs(skillEffect.SkillEffectValue) * lv;
        return string.Format(strDes, value);
    }
}

public class ListItem_SummonPlot : ASUIItemBase
{
    public const int Evt_OnPressed = 0;

    private LoopPlotData _plotData;

    #region Widget

    public UIIcon PlotIcon;
    public UILabel PlotInfo;
    public UILabel PlotName;
    #endregion

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget sliderwidget = widget as SUISpriteWidget;
                    if (sliderwidget.sprite.name == "icon_plot")
                    {
                        UISprite dragslider = sliderwidget.sprite;
                        PlotIcon = dragslider.gameObject.GetComponent<UIIcon>();
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labWidget = widget as SUILableWidget;
                    if (labWidget.lable.name == "lab_plotinfo")
                    {
                        PlotInfo = labWidget.lable;
                    }
                    else if (labWidget.lable.name == "lab_scenename")
                    {
                        PlotName = labWidget.lable;
                    }
                }
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        // Content of any other type leaves the row unchanged.
        if (content is LoopPlotData)
        {
            _plotData = content as LoopPlotData;
            PlotIcon.IconID = _plotData.source.iconResId;

            #region plotinfo

            StringBuilder sb=new StringBuilder();
            sb.Append("["+ColorUtils.GetColorStr((short)1000)+"]" + _plotData.storyIndexName);
            if (_plotData.source.plotType == 1)
            {
                // Plot type 1 appends a red localized tag and the remaining daily entries out of
                // 3; with dayJoinTimes 1, the text reads (2/3).
                sb.Append("[FF0000]" + ManualLangCommon.GetString(1051) + "[-](" + (3 - _plotData.dayJoinTimes) + "/" + 3 + ")[-]");
            

            }

            PlotInfo.text = sb.ToString();

            #endregion

            PlotName.text = "[" + ColorUtils.GetColorStr((short)1000) + "]"+_plotData.source.PlotName+"[-]";
            // The icon is greyed while the plot is not opened.
            ColorUtils.GraySprite(PlotIcon.UISprite, !_plotData.IsOpened);
        }
    }

    private void EnterPlot()
    {
        // Reports the click to the guide system as a press of btn_waytoget before raising
        // Evt_OnPressed to the list.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,
            new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_waytoget"));
        InvokeItemEvent(Evt_OnPressed);
    }
}
