/// <summary>
/// Module for the team screen, registered as UI 0 "team_ui". It handles no custom commands and no
/// incoming messages. It sends message 74 with UTF hero info and a role id, after storing that id
/// as the PVP target. It sends message 68 with a byte index.
/// </summary>
public class TeamModule : ASteinUIModuleBase
{
	public override SteinModuleId ModuleID
	{
		get
		{
			return SteinModuleId.Team;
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
		UIRegist.Add(0, new UIRegisttryData("team_ui", typeof(TeamUI)));
	}

	public override bool OnMessage(MessageBase message)
	{
		return false;
	}

	public void SendArenaBattleMessage(string heroInfo, int roleId)
	{
		PVPManager.GetInstance().targetPlayerId = roleId;
		MessageBase message = NetworkManager.GetInstance().GetMessage(74);
		message.writeUTF(heroInfo);
		message.writeInt(roleId);
		NetworkManager.GetInstance().SendMessage(message);
	}

	public void SendExpeditionBattleStartMessage(byte index)
	{
		MessageBase message = NetworkManager.GetInstance().GetMessage(68);
		message.writeByte(index);
		NetworkManager.GetInstance().SendMessage(message);
	}
}
