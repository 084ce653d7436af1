/*
 * A modal name-entry dialog on the front alert layer. The text input is bound when its widget is
 * auto-assembled, and InitUI fills it with the player's current role name. OnOpen subscribes to
 * the player's name-change event and caps input length; OnClose removes that subscription.
 * Confirming either sends at once, when the player has no name yet, or first shows an alert whose
 * callback sends. Sending rejects emoji and blank input, cuts the text to 16 characters and hands
 * it to TeamInfoModule. When the player's name becomes non-empty, the dialog closes and may pop an
 * open arena UI.
 */
using UnityEngine;

public class ChangeNameUI : AStein2DUIBase
{
    /// <summary>
    /// Set only in OnAutoWidgetAssebled from the TextInput widget, so every method that reads it
    /// needs that assembly to have run first.
    /// </summary>
    private UIInput Username;  

    private TeamInfoModule Module
    {
        get
        {
            return _module as TeamInfoModule;
        }
    }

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
            return SteinUILayer.FrontAlert;
        }
    }

    protected override void ManualAssembleUI()
    {

    }

    protected override void InitUI()
    {
        // Pre-fills the input, so a player who already has a name sees that name and can edit it.
        Username.value = GameRolePlayer.GetInstance().roleName;
    }

    public void OnCancel()
    {
        Module.CloseUI( (int)TeamInfoModule.TeamMenu.ChangeName_UI, null );
        TryStartArena();
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The handler subscribed here is removed in OnClose, so the dialog only reacts to name
        // changes while it is open.
        GameRolePlayer.GetInstance().OnNameChange += HandleOnNameChange;
        // Matches the 16-character cut applied in SendChangeNameMessage.
        Username.characterLimit = 16;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameRolePlayer.GetInstance().OnNameChange -= HandleOnNameChange;
    }

    void HandleOnNameChange(string name)
    {
        // The handler ignores its name argument and checks the player's stored name instead, so it
        // only closes the dialog once a non-empty name is stored.
        if (GameRolePlayer.GetInstance().roleName.Equals(string.Empty) == false)
        {
                Module.CloseUI( (int)TeamInfoModule.TeamMenu.ChangeName_UI, null );
                TryStartArena();
        }
    }

    public void OnConfirm()
    {
        // A player with no name yet sends without a confirmation alert; the 300000 argument goes
        // to a parameter that SendChangeNameMessage does not read.
        if ( GameRolePlayer.GetInstance().roleName.Equals( string.Empty ) == true )
        {
            SendChangeNameMessage( 300000 );
        }
        else if ( GameRolePlayer.GetInstance().changeNameCount == 0 )
        {
            // Localized text 1099 is formatted with the value 100 and shown when changeNameCount
            // is 0, and text 1100 otherwise; both alerts call SendChangeNameMessage as their
            // callback.
            AlertHelper.ShowAlert( string.Format(
                ManualLangCommon.GetString( 1099 ),
                100 ),
                null, new AlertDelegate( SendChangeNameMessage ) );
        }
        else
        {
            AlertHelper.ShowAlert( ManualLangCommon.GetString( 1100 ),
                null, new AlertDelegate( SendChangeNameMessage ) );
        }
    }

    void SendChangeNameMessage(object obj)
    {
        // The emoji check runs before the blank check, so input containing an emoji gets message
        // 201 even if it is otherwise blank.
        if (ToUnicode(Username.value) == true)
        {
            AlertHelper.ShowAlert(ManualLangCommon.GetString(201));
            return;
        }
        // Trim also rejects whitespace-only input such as three spaces, which shows text 1101 for
        // 2 and sends nothing.
        if (Username.value.Equals(string.Empty) || Username.value.Trim().Equals(string.Empty))
        {
            string message = ManualLangCommon.GetString(1101);
            AlertHelper.ShowTextAlert(message, 2);
            return;
        }
        else if (Username.value.Length >= 16)
        {
            // A 20-character input sends only its first 16 characters; an input of exactly 16
            // passes through unchanged.
            string newname = Username.value.Substring(0, 16);
            Module.SendChangeNameMessage(newname);
        }
        else
        {
            Module.SendChangeNameMessage(Username.value);
        }
    }

    private void OnCloseNameUI()
    {
        Module.CloseUI((int)TeamInfoModule.TeamMenu.ChangeName_UI, null);
        TryStartArena();
    }


    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.TextInput:
                {
                    SUIInputWidget inputWidget = widget as SUIInputWidget;
                    Username = inputWidget.textInput;
                    break;
                }
            default:
                break;
        }
    }

	void OnRandomName()
	{
	}

    void TryStartArena()
    {
        // Pops only when the player's name or the input is still empty, and only if the arena UI
        // that is open is an ArenaUI.
        if (GameRolePlayer.GetInstance().roleName.Equals(string.Empty) || Username.value.Equals(string.Empty))
        {
            ASteinUIBase arena = SteinModuleManager.GetInstance().GetOpeningUI(SteinModuleId.Arena, 0);
            if (arena != null)
            {
                if (arena is ArenaUI)
                {
                    PopupUIStack.GetInstance().PopUI();
                }
            }
        }
    }
    /// <summary>
    /// utf16转utf8字节数组布尔判断
    /// </summary>
    public static bool ToUnicode(string str)
    {
        // The result depends only on isEmojiCharacter(str).
        byte[] bts = System.Text.Encoding.Unicode.GetBytes(str);
        string r = "";
        for (int i = 0; i < bts.Length; i += 2)
        {
            r += "\\u" + bts[i + 1].ToString("x").PadLeft(2, '0') + bts[i].ToString("x").PadLeft(2, '0');
        }
        return isEmojiCharacter(str);
    }

    //是否是emoji表情数据
    public static bool isEmojiCharacter(string str)
    {
        // Matches UTF-16 surrogate pairs: high surrogate D83C followed by low DF00–DFFF, or D83D
        // followed by DC00–DE4F or DE80–DEFF, so an emoji outside these ranges is not detected.
        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"\ud83c[\udf00-\udfff]|\ud83d[\udc00-\ude4f]|\ud83d[\ude80-\udeff]");
        System.Text.RegularExpressions.Match mc = re.Match(str);
        return mc.Success;
    }
}
