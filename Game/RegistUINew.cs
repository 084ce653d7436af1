/*
 * Account entry screen. It fills the username in advance with the current user's uid and, on
 * confirm, sends the trimmed credentials to GateKeeper.Login. Widgets are wired by object name
 * during assembly, and the user data comes from GateKeeper, the same source the main menu reads.
 */
using System.Linq;
using UnityEngine;

public class RegistUINew : AStein2DUIBase
{
    //@SDD_2DUI
    private GameObject _accountRoot;
    private UIInput unInput;
    private UIInput pwInput;

    override public void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.TextInput:
                {
                    SUIInputWidget textWidget = widget as SUIInputWidget;
                    switch (textWidget.textInput.name)
                    {
                        case "inputfield_username":
                            {
                                unInput = textWidget.textInput;
                            }
                            break;
                        case "inputfield_password":
                            {
                                pwInput = textWidget.textInput;
                            }
                            break;
                        default: break;

                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    switch (spriteWidget.name)
                    {
                        case "account":
                            {
                                _accountRoot = spriteWidget.gameObject;
                            }
                            break;
                        default: break;
                    }

                }
                break;
            default: break;
        }
    }

    private MainMenuModule Module
    {
        get { return _module as MainMenuModule; }
    }

    #region implmeneted from StedinUIBase
    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.Main; }
    }

    protected override int OpenSound
    {
        get { return -1; }
    }

    protected override int CloseSound
    {
        get { return -1; }
    }
    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        Debug.Log("Regist UI OPEN");
        // Filled in from the stored uid so that OnAccountConfirm can tell whether a different
        // account is being used.
        unInput.value = GateKeeper.GetInstance().CurUserData.uid;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    #endregion

    private UserData userData
    {
        get
        {
            return GateKeeper.GetInstance().CurUserData;
        }
    }
    #region 事件
    public void OnAccountConfirm()
    {
        // Both fields are trimmed, so input made only of spaces counts as empty.
        string userName = unInput.value.Trim();
        string password = pwInput.value.Trim();
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
        {
            // Empty input is only logged; no request is sent and no message is shown. The log
            // records whether the password was empty, not its text.
            Debug.LogError("OnRegist: userName[" + userName + "] passwordEmpty[" + string.IsNullOrEmpty(password) + "]");
        }
        else
        {
            // Entering a name other than the stored uid clears all stored preferences before
            // logging in. Entering the same name keeps them.
            if (!userName.Equals(userData.uid))
            {
                PlayerPrefsHelper.DeleteAll();
            }
            // No login result is handled in this class.
            GateKeeper.GetInstance().Login(userName, password);
        }
    }

    /// <summary>
    /// Cancel does nothing.
    /// </summary>
    public void OnAccountCancel()
    {
    }

    #endregion
}
