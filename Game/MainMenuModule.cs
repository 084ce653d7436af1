/*
 * A UI module for the main-menu and login flow. RegistUIs maps the numeric UIID_Login ids to panel
 * prefabs and classes, and ProcessCustomCommand turns LoginCmd operation codes into panel actions.
 * Register-UI visibility is held in SDKBtnToggle, whose setter opens or closes that panel. The
 * game-ready notifications reach the main menu only when GetOpennedUi finds it open, and
 * UseUICache reports true to the base module.
 */
using UnityEngine;

public class MainMenuModule : ASteinUIModuleBase
{
    /// <summary>
    /// Operation codes compared against CustomModuleCommand.operation in ProcessCustomCommand.
    /// </summary>
    public class LoginCmd
    {
        /// <summary>
        /// 验证
        /// </summary>
        public const int Certification = 0;
        /// <summary>
        /// 打开注册/重登UI
        /// </summary>
        public const int OpenRegistUI = 1;
        /// <summary>
        /// 关闭注册/重登UI
        /// </summary>
        public const int CloseRegistUI = 2;
        /// <summary>
        /// 游戏场景准备完成
        /// </summary>
        public const int GameReady = 3;
        /// <summary>
        /// 游戏基础数据准备完成
        /// </summary>
        public const int GameDataReady = 4;
    }

    /// <summary>
    /// Ids used as keys for UIRegist and for OpenUI, CloseUI and GetOpennedUi; the module maps an
    /// id to a panel only once RegistUIs adds it.
    /// </summary>
    public class UIID_Login
    {
        /// <summary>
        /// 主菜单
        /// </summary>
        public const int MainMenuUI = 0;
        /// <summary>
        /// 帐户登陆UI
        /// </summary>
        public const int LoginUI = 1;
        /// <summary>
        /// 帐户注册UI
        /// </summary>
        public const int RegistUI = 2;
        /// <summary>
        /// 选服页面
        /// </summary>
        public const int SelectServerUI = 3;
        /// <summary>
        /// 加载界面
        /// </summary>
        public const int FirstLoadingUI = 4;
    }

    /// <summary>
    /// Backing field of SDKBtnToggle; writing it directly changes the flag without opening or
    /// closing the panel.
    /// </summary>
    protected bool _sdkBtnToggle;

    public override void Startup(object param)
    {
        base.Startup(param);
    }

    public override void Terminate(object param)
    {
        base.Terminate(param);
    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.MainMenu;
        }
    }

    public override bool UseUICache
    {
        get { return true; }
    }

    protected override void RegistUIs()
    {
        // The LoginUI id is registered with the AccountBtnNew prefab and class, so opening LoginUI
        // shows that panel.
        UIRegist.Add(UIID_Login.MainMenuUI, new UIRegisttryData("MainMenuUINew", typeof(MainMenuUINew)));
        UIRegist.Add(UIID_Login.LoginUI, new UIRegisttryData("AccountBtnNew", typeof(AccountBtnNew)));
        UIRegist.Add(UIID_Login.RegistUI, new UIRegisttryData("RegistUINew", typeof(RegistUINew)));
        UIRegist.Add(UIID_Login.FirstLoadingUI, new UIRegisttryData("FirstLoadingUI", typeof(FirstLoadingUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        return false;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        switch (command.operation)
        {
            // Certification performs no action here.
            case LoginCmd.Certification:
                //账户验证
                break;
            // 切换显示或隐藏登陆、注册UI
            case LoginCmd.OpenRegistUI:
                SDKBtnToggle = true;
                break;
            case LoginCmd.CloseRegistUI:
                SDKBtnToggle = false;
                break;

            case LoginCmd.GameReady:
                // When the main menu is not open, the cast yields null and the notification is
                // dropped, not queued.
                MainMenuUINew main1 = GetOpennedUi((int)UIID_Login.MainMenuUI) as MainMenuUINew;
                if (main1 != null)
                {
                    main1.OnGameReady();
                }
                break;

            // 复用 MainMenuUI 选人界面
            case LoginCmd.GameDataReady:
                MainMenuUINew main2 = GetOpennedUi((int)UIID_Login.MainMenuUI) as MainMenuUINew;
                if (main2 != null)
                {
                    main2.OnGameDataReady();
                }
                break;
        }
    }

    public void ShowMainMenuUI(bool isOpen = true)
    {
        if (isOpen)
        {
            OpenUI((int)UIID_Login.MainMenuUI);
        }
        else
        {
            CloseUI((int)UIID_Login.MainMenuUI);
        }
    }

    public void OpenSelectServerUI(UserData userData)
    {
        OpenUI((int)UIID_Login.SelectServerUI, userData);
    }

    private void HandleOnReceiveServerList(ServerData[] servers)
    {
        // A null or empty list is ignored, so the main menu never receives an empty update.
        if (servers == null || servers.Length <= 0)
            return;
        MainMenuUINew main = GetOpennedUi((int)UIID_Login.MainMenuUI) as MainMenuUINew;
        if (main != null)
        {
            main.HandleServerListUpdate(servers);
        }
    }

    #region 处理界面

    public bool SDKBtnToggle
    {
        get { return _sdkBtnToggle; }
        // The setter runs on every assignment even when the value is unchanged, so setting true
        // twice calls OpenUI twice.
        set
        {
            _sdkBtnToggle = value;
            if (_sdkBtnToggle)
            {
                OpenUI((int)UIID_Login.RegistUI);
            }
            else
            {
                CloseUI((int)UIID_Login.RegistUI);
            }
        }
    }

    #endregion
}
