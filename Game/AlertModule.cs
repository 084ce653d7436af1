/// <summary>
/// Alert UI module. RegistUIs binds each UIID_Alert id to a prefab name and a view class, and
/// AlertHelper opens or closes those views by sending UIControlCommand with that id and an
/// AlertData parameter; FunctionOpenNotify expects a FunctionOpenData instead. The module reports
/// UseUICache as true, returns false from OnMessage for every message, and does nothing with custom
/// commands.
/// </summary>
public class AlertModule : ASteinUIModuleBase
{
    public class AlertCmd
    {
        public const int Open = 0;
        public const int Close = 1;
    }

    public class UIID_Alert
    {
        public const int TextAlert = 0;
        public const int NeedResponseAlert = 1;
        public const int LoadingAlert = 2;
        public const int FunctionOpenNotify = 3;
        public const int NeedResponseAlertSingle = 4;
        public const int HackFixAlert = 5;
    }

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.Alert; }
    }

    public override bool UseUICache
    {
        get { return true; }
    }

    protected override void RegistUIs()
    {
        UIRegist.Add(UIID_Alert.TextAlert, new UIRegisttryData("alert_text_ui", typeof(TextAlertUI)));
        UIRegist.Add(UIID_Alert.NeedResponseAlert, new UIRegisttryData("UIAlert_NeedResponse", typeof(NeedResponseAlertUI)));
        UIRegist.Add(UIID_Alert.LoadingAlert, new UIRegisttryData("alert_loading_ui", typeof(LoadingAlertUI)));
        UIRegist.Add(UIID_Alert.FunctionOpenNotify, new UIRegisttryData("functionopennotify_ui", typeof(FunctionOpenUI)));
        UIRegist.Add(UIID_Alert.NeedResponseAlertSingle, new UIRegisttryData("UIAlert_NeedResponse_single", typeof(NeedResponseSingleAlertUI)));
        UIRegist.Add(UIID_Alert.HackFixAlert, new UIRegisttryData("hack_alert", typeof(HackAlertUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        return false;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
    }
}
