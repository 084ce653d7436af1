/*
 * Popup that, on each open, fills its labels from the ArenaDataManager singleton's oldRank and
 * myRank, works out the rank gain and a diamond reward, places the gain label and arrow beside the
 * current rank label, and starts a looping spin on the effect sprite. Its six widget fields are
 * bound by name in OnAutoWidgetAssebled, and InitData uses every one of them, so all six must be
 * bound before OnOpen runs. Both OpenMail and OnMaskClick close the popup.
 */
using UnityEngine;


/// <summary>
/// Popup showing the player's previous best and current arena rank, the gain, and a diamond reward
/// worked out from both.
/// </summary>
public class ArenaBestRanklUI : AStein2DUIBase
{
    /// <summary>
    /// Widget names matched in OnAutoWidgetAssebled. A widget whose name is not listed here is
    /// ignored and leaves its field null.
    /// </summary>
    public class ComponentName
    {
        public const string BestRankValue = "best_rank_value_label";
        public const string CurrentRankValue = "current_rank_value_label";
        public const string DiamondRewardNumber = "diamond_number_label";
        public const string RankIncreaseValue = "rank_increase_label";
        public const string RankIncreaseSprite = "rank_increase_flag_sprite";
        public const string RotateSprite = "rotate_effect";
    }

    private UILabel _bestRankValue;
    private UILabel _currentRankValue;
    private UILabel _rankIncreaseValue;
    private UILabel _diamondNumber;
    private UISprite _rankIncreaseSprite;

    private UISprite _rotateSprite;

    /// <summary>
    /// Target Euler angle for the spin: one full turn about z.
    /// </summary>
    private Vector3 rotateAngle = new Vector3(0, 0, -360f);

    public override float Thickness
    {
        get
        {
            return 10.0f;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        // Only labels and sprites are bound. Any other widget type passes through after the base
        // call.
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
            {
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case ComponentName.BestRankValue:
                        {
                            _bestRankValue = lableWidget.lable;
                            break;
                        }
                    case ComponentName.CurrentRankValue:
                        {
                            _currentRankValue = lableWidget.lable;
                            break;
                        }
                    case ComponentName.RankIncreaseValue:
                        {
                            _rankIncreaseValue = lableWidget.lable;
                            break;
                        }
                    case ComponentName.DiamondRewardNumber:
                        {
                            _diamondNumber = lableWidget.lable;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                break;
            }
            case DynamicUIControlData.WidgetType.Sprite:
            {
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case ComponentName.RankIncreaseSprite:
                        {
                            _rankIncreaseSprite = spriteWidget.sprite;
                            break;
                        }
                    case ComponentName.RotateSprite:
                        {
                            _rotateSprite = spriteWidget.sprite;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                break;
            }

        }
    }

    protected override void InitUI()
    {
    }

    /// <summary>
    /// The ranks are read again on every open, so reopening the popup shows the current values.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        InitData();
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    private void InitData()
    {
        _bestRankValue.text = ArenaDataManager.GetInstance().oldRank.ToString();
        _currentRankValue.text = ArenaDataManager.GetInstance().myRank.ToString();

        // The gain is the absolute difference, e.g. old rank 500 and new rank 120 give 380.
        int rankIncrease = Mathf.Abs(ArenaDataManager.GetInstance().myRank - ArenaDataManager.GetInstance().oldRank);
        // NGUI colour markup: [rrggbb] starts a colour and [-] ends it. A gain of 380 shows as "(
        // 380)", with the brackets in one colour and the number in another.
        string rankIncreaseFormat = "[df953d]([-]  [94ff2a]{0}[-][df953d])[-]";
        _rankIncreaseValue.text = string.Format(rankIncreaseFormat, rankIncrease);
        // With old rank 500 and new rank 120, this shows "X2313".
        _diamondNumber.text = "X" + GetDiamondNumber(rankIncrease);

        LayoutIncreaseComponent();
        Quaternion rotateTo = Quaternion.Euler(rotateAngle);
        // A 2.5 second spin to -360 degrees; setting 'to' in Euler angles and looping keeps it
        // turning instead of stopping at the start angle.
        TweenRotation tweenRotation = TweenRotation.Begin(_rotateSprite.gameObject, 2.5f, rotateTo);
        tweenRotation.to = rotateAngle;
        tweenRotation.style = UITweener.Style.Loop;

    }

    private void OpenMail()
    {
        // The popup closes first, and then the module manager is asked to open the game email
        // module.
        Close();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.GameEmail, 0));
    }

    private void OnMaskClick()
    {
        Close();
    }

    /// <summary>
    /// Reward is ceil(1000 * (f(old) - f(new))) with f(r) = ln(sqrt(r)) + min(r / 60, 3.6). For old
    /// 500, new 120: f(500) ≈ 3.107 + 3.6, f(120) ≈ 2.394 + 2.0, difference ≈ 2.313, reward 2313.
    /// The number is worked out from the ranks alone; rankIncrease is not used.
    /// </summary>
    private int GetDiamondNumber(int rankIncrease)
    {
        // Mathf.Log is the natural log, so this term equals 0.5 * ln(rank). A rank of 0 makes it
        // negative infinity.
        float first = Mathf.Log(Mathf.Sqrt(ArenaDataManager.GetInstance().oldRank)) + GetMin(ArenaDataManager.GetInstance().oldRank);
        float second = Mathf.Log(Mathf.Sqrt(ArenaDataManager.GetInstance().myRank)) + GetMin(ArenaDataManager.GetInstance().myRank);
        // The result is positive when the rank number fell (improved) and negative when it rose.
        // With old rank 120 and new rank 500, the label would read "X-2313".
        float result = first - second;
        result *= 1000;
        // Rounds up, so 2312.4 becomes 2313 and -2312.4 becomes -2312.
        return Mathf.CeilToInt(result) ;
    }

    private float GetMin(int rank)
    {
        // Grows by 1 per 60 ranks, capped at 3.6 from rank 216 on.
        float result = (float)(rank / 60f);
        // At rank 120 the value is 2.0. At rank 300 the raw value is 5.0, which is clamped to 3.6.
        result = result < 3.6f ? result : 3.6f;
        return result;
    }

    private void LayoutIncreaseComponent()
    {
        // The gain label is put 10 units to the right of the current rank label, and its arrow 23
        // units past that.
        Vector3 rankIncreaseLabelPos = _currentRankValue.transform.localPosition;
        // The x position depends on the current rank label's width. For a label at x = 0 with
        // width 40, the gain label goes to 50 and the arrow to 73.
        rankIncreaseLabelPos.x += _currentRankValue.width + 10;
        _rankIncreaseValue.transform.localPosition = rankIncreaseLabelPos;
        _rankIncreaseSprite.transform.localPosition = rankIncreaseLabelPos + new Vector3(23,0,0);
    }
}
