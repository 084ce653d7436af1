/// <summary>
/// Carries a menu event id (Show, Hide or Close), the target module and the UI id for forwarding to
/// a menu UI.
/// </summary>
public class UIEventData_Menu
{
	public UIEventData_Menu(sbyte evtId, SteinModuleId moduleId, int uiid = 0)
	{
		this.EventID = evtId;
		this.ModuleId = moduleId;
		this.UIID = uiid;
	}

	public const sbyte Show = 1;

	public const sbyte Hide = 2;

	public const sbyte Close = 3;

	public sbyte EventID;

	public SteinModuleId ModuleId;

	public int UIID;
}
