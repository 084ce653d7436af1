/*
 * Shows one reward chest on the expedition track and animates claiming it. SetContentImpl receives
 * a 0-based int and turns it into the 1-based index used to fetch plot data and position.
 * SetBoxState then picks the chest's size, sprite and shaking from that plot's reward state. A
 * claimable chest shakes through a SteinTimer that alternates 0.5 s of rotation with 0.3 s of
 * rest. GetReward stops the shake, shows the open chest and plays the effects, and the end of the
 * star animation raises item event 2.
 */
using UnityEngine;

public class ExpeditionRewardItem : ASUIItemBase
{
    private UISprite _rewardBg;
    private UISprite _rewardIcon;
    private UISprite _rotateEffect;
    private UISpriteAnimation _starEffect;
    private UIButton _showRewardBtn;
    /// <summary>
    /// 1-based position equal to content plus 1; it selects the plot record, the sprites and the
    /// position.
    /// </summary>
    public int index;
    private SteinTimer _timer;
    private TweenRotation tweenRotate;
    /// <summary>
    /// Tells the timer handler whether the period that just ended was a shake or a rest.
    /// </summary>
    private bool inShake;
    #region Component Name And Sprite Name
    public class ComponentName
    {
        public const string RewardIcon = "reward_icon";
        public const string RewardBg = "reward_bg";
        public const string RotateEffect = "rotate_effect";
        public const string StarEffect = "star_effect";
        public const string KeyRewardSpriteName = "crusade_chest_bottom_2";
        public const string NormalRewardSpriteName = "crusade_chest_bottom_1";
        public const string ChestBronzeSpriteName = "chest_bronze";
        public const string ChestBronzeOpenSpriteName = "chest_bronze_open";
        public const string ChestGoldSpriteName = "chest_gold";
        public const string ChestGoldOpenSpriteName = "chest_gold_open";
        public const string ChestPurpleSpriteName = "chest_purple";
        public const string ChestPurpleOpenSpriteName = "chest_purple_open";
    }
    #endregion

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case ComponentName.RewardBg:
                        _rewardBg = spriteWidget.sprite;
                        break;
                    case ComponentName.RewardIcon:
                        _rewardIcon = spriteWidget.sprite;
                        tweenRotate = _rewardIcon.GetComponent<TweenRotation>();
                        break;
                    case ComponentName.RotateEffect:
                        _rotateEffect = spriteWidget.sprite;
                        break;
                    case ComponentName.StarEffect:
                        _starEffect = spriteWidget.sprite.GetComponent<UISpriteAnimation>();
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Button:
                var buttonWidget = widget as SUIButtonWidget;
                _showRewardBtn = buttonWidget.button;
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // Content 2 gives index 3; indexes 3, 6, 9, 12 and 15 get the key background and all
        // others get the normal one.
        index = (int)content + 1;
        if(index == 3 || index == 6 || index == 9 || index == 12 || index == 15)
        {
            _rewardBg.spriteName = ComponentName.KeyRewardSpriteName;
        }
        else
        {
            _rewardBg.spriteName = ComponentName.NormalRewardSpriteName;
        }
        // Both claim effects start hidden each time content is set; GetReward turns them on.
        NGUITools.SetActive(_rotateEffect.gameObject, false);
        NGUITools.SetActive(_starEffect.gameObject, false);
        SetBoxState(index);
        transform.localPosition = ExpeditionDataManager.GetInstance().GetRewardPos(index);
    }

    private void SetBoxState(int index)
    {
        // Position is reset on each call because the claimed state moves the icon to y = -6.
        _rewardIcon.transform.localPosition = new Vector3(0, -4);
        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(index);
        // Claimed chests are 62 by 72 and still, and unclaimable ones are 60 by 58 and still. Any
        // other state, such as CanGetReward, is 60 by 58 and starts shaking.
        if(plotData.rewardState == ExpeditionPlotRewardState.GetRewardAlready)
        {
            _rewardIcon.width = 62;
            _rewardIcon.height = 72;
            tweenRotate.enabled = false;
            _rewardIcon.transform.localPosition = new Vector3(0, -6);
        }
        else if(plotData.rewardState == ExpeditionPlotRewardState.CannotGetReward)
        {
            _rewardIcon.width = 60;
            _rewardIcon.height = 58;
            tweenRotate.enabled = false;
        }
        else
        {
            _rewardIcon.width = 60;
            _rewardIcon.height = 58;
            ShakeBox();
        }
        // Indexes 3, 6, 9 and 12 use gold chests, 15 uses purple and the rest use bronze, each
        // switching to the open sprite once the reward is claimed; GetReward repeats the same
        // choice.
        if (index == 3 || index == 6 || index == 9 || index == 12)
        {
            if (plotData.rewardState == ExpeditionPlotRewardState.GetRewardAlready)
            {
                _rewardIcon.spriteName = ComponentName.ChestGoldOpenSpriteName;
            }
            else
            {
                _rewardIcon.spriteName = ComponentName.ChestGoldSpriteName;
            }
        }
        else if(index == 15)
        {
            if(plotData.rewardState == ExpeditionPlotRewardState.GetRewardAlready)
            {
                _rewardIcon.spriteName = ComponentName.ChestPurpleOpenSpriteName;
            }
            else
            {
                _rewardIcon.spriteName = ComponentName.ChestPurpleSpriteName;
            }
        }
        else
        {
            if(plotData.rewardState == ExpeditionPlotRewardState.GetRewardAlready)
            {
                _rewardIcon.spriteName = ComponentName.ChestBronzeOpenSpriteName;
            }
            else
            {
                _rewardIcon.spriteName = ComponentName.ChestBronzeSpriteName;
            }
        }
    }

    private void ShakeBox()
    {
        // The timer is created and subscribed once, so later calls restart it without adding
        // handlers.
        if(_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }
        _timer.StartTimer(0.5f, 0);
        inShake = true;
        tweenRotate.enabled = true;
    }

    private void StopShake()
    {
        tweenRotate.enabled = false;
        // Rotation is reset to identity so a stopped chest isn't left tilted mid-swing.
        _rewardIcon.transform.localRotation = Quaternion.identity;
        inShake = false;
    }

    /// <summary>
    /// When the 0.5 s shake ends, the chest stops and a 0.3 s rest starts. When the rest ends, the
    /// timer is toggled and ShakeBox starts the next 0.5 s shake.
    /// </summary>
    void HandleOnSteinTimerEvent (SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            if(inShake)
            {
                StopShake();
                _timer.StartTimer(0.3f, 0);
            }
            else
            {
                _timer.TogglePause();
                ShakeBox();
            }
        }
    }

    /// <summary>
    /// Claimable chests raise item event 1, and claimed chests do nothing. Unclaimable ones open
    /// the reward window with the Num of rewards[1] as its parameter, which needs at least two
    /// reward entries.
    /// </summary>
    private void ShowRewardDetail()
    {
        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(index);
        if(plotData.rewardState == ExpeditionPlotRewardState.CanGetReward)
        {
            InvokeItemEvent(1);
        }
        else if(plotData.rewardState == ExpeditionPlotRewardState.CannotGetReward)
        {
            var param = plotData.rewards[1].Num;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                    SteinModuleId.Expedition, ExpeditionModule.ExpeditionUIIndex.ExpeditionReward, param));
        }
    }

    public void SetArrowPos(Transform target)
    {
        var btnWidget = _showRewardBtn.GetComponent<UIWidget>();
        // Same placement as the plot arrow, but the target sits above the button by its widget
        // height with no extra gap.
        var pos = _showRewardBtn.transform.localPosition + new Vector3(0, btnWidget.height, 0);
        target.parent = btnWidget.transform.parent;
        target.localPosition = pos;
    }

    public void GetReward()
    {
        // The timer is toggled and the shake stopped so the open chest stays still while the
        // effects play.
        _timer.TogglePause();
        StopShake();
        if(index == 3 || index == 6 || index == 9 || index == 12)
        {
            _rewardIcon.spriteName = ComponentName.ChestGoldOpenSpriteName;
        }
        else if(index == 15)
        {
            _rewardIcon.spriteName = ComponentName.ChestPurpleOpenSpriteName;
        }
        else
        {
            _rewardIcon.spriteName = ComponentName.ChestBronzeOpenSpriteName;
        }
        NGUITools.SetActive(_rotateEffect.gameObject, true);
        NGUITools.SetActive(_starEffect.gameObject, true);
        _starEffect.OnAnimComplete += HandleOnAnimComplete;
    }

    /// <summary>
    /// Fires when the star animation completes: both effects are hidden and item event 2 is raised.
    /// </summary>
    void HandleOnAnimComplete (UISpriteAnimation anim)
    {
        NGUITools.SetActive(_rotateEffect.gameObject, false);
        NGUITools.SetActive(_starEffect.gameObject, false);
        InvokeItemEvent(2);
    }
}
