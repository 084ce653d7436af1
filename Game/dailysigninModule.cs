/// <summary>
/// UI module for daily sign-in. It registers three UIs under the DailysigninMenu ids and handles
/// network command 19 by storing today's sign-in count and state on the player. On the
/// Dailysigin_UI custom command it refreshes the sign-in UI only when that UI is already open.
/// SendSigninMessage sends command 19 with nothing written to it here.
/// </summary>
public class DailySigninModule : ASteinUIModuleBase
{
    /// <summary>
    /// These ids are shared by RegistUIs, GetOpennedUi and the custom command that
    /// DailySigninHelper sends.
    /// </summary>
    public class DailysigninMenu
    {
        public const int Dailysigin_UI = 0;

        public const int GetDailygoods_UI = 1;

        public const int GetHeroReward = 2;
    }

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.DailySignin; }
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
        switch ( command.operation)
        {
            case (int)DailysigninMenu.Dailysigin_UI:
                // A closed UI yields null here, so the command does not open the UI.
                DailySigninUI signinUI = GetOpennedUi((int)DailysigninMenu.Dailysigin_UI) as DailySigninUI;
                if (signinUI != null)
                {
                    UnityEngine.Debug.Log("signinUI!=null");
                    signinUI.UpdateDailySigninData();
                }
                break;
        }
    }

    protected override void RegistUIs()
    {
        UIRegist.Add((int)DailysigninMenu.Dailysigin_UI, new UIRegisttryData("Dailysignin_UI", typeof(DailySigninUI)));

        UIRegist.Add((int)DailysigninMenu.GetDailygoods_UI, new UIRegisttryData("GetDailygoods_UI", typeof(GetDailySigninUI)));

        UIRegist.Add((int)DailysigninMenu.GetHeroReward, new UIRegisttryData("hero_summon_sucessed_ui", typeof(HeroSummonSuccessedUI)));

    }

    /// <summary>
    /// Returns true only for command 19 and false for any other command id.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        bool ret = true;
        switch (message.commandId)
        {
            case 19:
                ProcessDailySigninMessage(message);
                break;

            default:
                ret = false;
                break;
        }
        return ret;
    }

    protected void ProcessDailySigninMessage(MessageBase message)
    {
        // Opcode 1 carries two bytes, the sign-in count and state, which are stored on the player;
        // any other opcode carries one int, which is read into reType.
        byte opcode = message.readByte();
        int reType = 0;
        if (opcode == 1)
        {
            byte todaysigninTimes = message.readByte();

            byte todaysigninState = message.readByte();
            GameRolePlayer.GetInstance().dailySigninTimes = todaysigninTimes;
            GameRolePlayer.GetInstance().dailySigninState = todaysigninState;
        }
        else
        {
            reType = message.readInt();
        }
    }

    public void SendSigninMessage(object obj)
    {
        MessageBase outMsg = NetworkManager.GetInstance().GetMessage(19);
        NetworkManager.GetInstance().SendMessage(outMsg);
    }
}///class end
