/*
 * Shows a function-unlock notification from a FunctionOpenData on the FrontAlert layer: an icon,
 * message text and an optional link button. OnAutoWidgetAssebled picks the label, link button and
 * icon sprite out of the assembled prefab by name, and InitUI creates the close timer. OnOpen then
 * fills those widgets, so all three must have been found before the first open. With a link the
 * text is narrowed and shifted to leave room for the button, and a positive lastTime makes the
 * view close itself when the timer ends.
 */
using UnityEngine;

public class FunctionOpenUI : AStein2DUIBase
{
    private UILabel _notifyTxt;

    private UIIcon _funIcon;

    private bool IsAutoClose = false;
    private SteinTimer _timer;

    private UIButton _linkBtn;
    private FunctionOpenData _notifyData;

    private int funId;

    /// <summary>
    /// Label layout for the two cases: with a link the text is 480 wide at x = -22, without one it
    /// is 640 wide at x = 58. Only x changes; y and z keep their prefab values.
    /// </summary>
    private const int Width_HaveLink = 480;
    private const int Width_NoLink = 640;

    private const int PosX_HaveLink = -22;
    private const int PosX_NoLink = 58;

    public override float Thickness { get { return 10.0f; } }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.FrontAlert; } }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWidget = (widget as SUILableWidget);
                    switch (lableWidget.lable.name)
                    {
                        case "text_alert":
                            {
                                _notifyTxt = lableWidget.lable;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    break;
                }
            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget btnWidget = (widget as SUIButtonWidget);
                    switch (btnWidget.button.name)
                    {
                        case "btn_link":
                            {
                                _linkBtn = btnWidget.button;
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
                    var spriteWidget = (widget as SUISpriteWidget);
                    switch (spriteWidget.sprite.name)
                    {
                        case "fun_icon":
                            UISprite component = spriteWidget.sprite;
                            // The sprite may not carry a UIIcon yet, so one is added if missing;
                            // OnOpen sets IconID on it.
                            this._funIcon = NGUITools.AddMissingComponent<UIIcon>(component.gameObject);
                            break;
                    }
                    break;
                }
        }
    }

    protected override void InitUI()
    {
        _timer = new SteinTimer();
        _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
    }

    /// <summary>
    /// Closes the view when the timer started in OnOpen ends; other timer events are ignored.
    /// </summary>
    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (SteinTimerEvent.TimeUp == eventType)
        {
            Close(null);
        }
    }

    public override void OnClose(object param)
    {
        // Resets the auto-close flag so the next OnOpen works it out again from its own data.
        IsAutoClose = false;
        base.OnClose(param);
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // param must be a FunctionOpenData: any other value makes the as-cast null, and the next
        // line throws.
        _notifyData = param as FunctionOpenData;
        int iconIndex = this._notifyData.funIconId;
        this._funIcon.IconID = iconIndex;
        var haveLink = (_notifyData.Link != null);
        NGUITools.SetActive(_linkBtn.gameObject, haveLink);

        _notifyTxt.width = haveLink ? Width_HaveLink : Width_NoLink;

        Vector3 txt_position = _notifyTxt.transform.localPosition;
        float posX = haveLink ? PosX_HaveLink : PosX_NoLink;
        _notifyTxt.transform.localPosition = new Vector3(posX, txt_position.y, txt_position.z);
        _notifyTxt.text = _notifyData.AlertContent;
        
        
        // A lastTime of zero or less starts no timer, so the view stays open until DoLink or other
        // code closes it.
        IsAutoClose = (_notifyData.lastTime > 0.0f);
        if (IsAutoClose)
        {
            _timer.StartTimer(_notifyData.lastTime);
        }

        // Tells the guide system this view has finished opening, identified by the Alert module
        // and the FunctionOpenNotify id.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Alert, AlertModule.UIID_Alert.FunctionOpenNotify));
    }

    

    public string GetIconName(int funId)
    {
        return "function_icon_worldchannel";
    }

    /// <summary>
    /// Does nothing when there is no link. Otherwise the guide system hears of the btn_link click,
    /// the view closes, and navigation runs last.
    /// </summary>
    void DoLink()
    {
        if (_notifyData.Link != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_link"));
            Close(null);
            _notifyData.Link.DoNavigation();
        }
    }
}

public class FunctionOpenData
{

    public string AlertContent = string.Empty;
    public int funId;
    public int funIconId;
    public string iconName;
    public float lastTime;
    
    public INavigation Link;

    public object Data;
}
