/// <summary>
/// Holds account, device and chosen-server fields, with serverId starting at -1; ServerTypeString
/// turns serverType into a lowercase tag, and a value outside the four enum members also gives
/// "all".
/// </summary>
public class UserData
{
	public enum UserType
	{
		Normal,
		Tester,
		GM
	}

	public enum ServerType
	{
		Test,
		AndroidOnly,
		IOSOnly,
		All
	}

	public string IMEI;
	public string deviceUID;

	public string uid;
	public byte loginType;
	public string token;
	public UserType userType;
	public string userName;
	public string password;

	public string serverIp;
	public short serverPort;

	public short serverId = -1;
	public bool isNew;
	public string serverName;
	public byte serverState;
	public ServerType serverType;

	public string ServerTypeString
	{
		get
		{
			switch (serverType)
			{
				case ServerType.Test:
					return "test";
				case ServerType.AndroidOnly:
					return "android";
				case ServerType.IOSOnly:
					return "ios";
				case ServerType.All:
					return "all";
				default:
					return "all";
			}
		}
	}
}
