/*
 * The TeamInfo module: it registers four UIs, handles replies to name-change requests and sends
 * name-change and icon-change requests. A name sent is held in currentName until a successful
 * reply stores it on the player. An icon change is applied on the player before its request is
 * sent.
 */
using UnityEngine;

public class TeamInfoModule : ASteinUIModuleBase
{
    /// <summary>
    /// Holds the name from the last SendChangeNameMessage call; a success reply applies this value.
    /// </summary>
    private string currentName;

    public class TeamMenu
    {
        public const int TeamInfo_UI = 0;
        public const int ChangeIcon_UI = 1;
        public const int ChangeName_UI = 2;
        public const int Setting_UI = 3;
    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.TeamInfo;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
    }

    protected override void RegistUIs()
    {
        UIRegist.Add((int)TeamMenu.TeamInfo_UI, new UIRegisttryData("TeamInfo_UI", typeof(TeamInfoUI)));
        UIRegist.Add((int)TeamMenu.ChangeIcon_UI, new UIRegisttryData("ChangeIcon_UI", typeof(ChangeIconUI)));
        UIRegist.Add((int)TeamMenu.ChangeName_UI, new UIRegisttryData("ChangeName_UI", typeof(ChangeNameUI)));
        // The Setting_UI id opens the TeamLevelUp_UI prefab as a LevelUpUI.
        UIRegist.Add((int)TeamMenu.Setting_UI, new UIRegisttryData("TeamLevelUp_UI", typeof(LevelUpUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        bool result = true;
        switch (message.commandId)
        {
            case (short)TeamSubId.reqChangeName:
            {
                ProcessChangeNameMessage(message);
                break;
            }
            default:
            // Returns true only for reqChangeName replies.
            result = false;
            break;
        }

        return result;
    }

    public void ProcessChangeNameMessage(MessageBase message) 
    {
        // The reply holds a result byte followed by one int: the new change count on success, or
        // an alert reason otherwise.
        byte result = (byte)message.readByte();
        int reason = 0;
        if (result == 1)
        {
            GameRolePlayer.GetInstance().changeNameCount = message.readInt();
            GameRolePlayer.GetInstance().roleName = currentName;
        }
        else
        {
            reason = (int)message.readInt();
            AlertHelper.ShowAlert(reason);
        }
    }

    public void SendChangeNameMessage(string name)
    {
        currentName = name;
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)TeamSubId.reqChangeName);
        message.writeUTF(name);
        NetworkManager.GetInstance().SendMessage(message);
    }

    public void SendChangeIconMessage(int iconID)
    {
        // The icon changes on the player before the server replies.
        GameRolePlayer.GetInstance().ChangeRoleIcon(iconID);
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)TeamSubId.reqChangeIcon);
        message.writeInt(iconID);
        NetworkManager.GetInstance().SendMessage(message);
    }
}
