/*
 * Keeps the player's account data and login state in a lazily created singleton and drives login
 * in two stages. First a login over WWW messages sends the uid, version and device id; the reply
 * carries a game server address, which is written into CurUserData and saved to PlayerPrefs. Then
 * ConnectServer opens a TCP connection to that server, and a timer shows a loading alert and
 * offers a reconnect on timeout. The connected callback only sets a flag, and the next FrameUpdate
 * sends the TCP login. OnMessage sends replies by command id to handlers that raise the login,
 * account-created and server-list events or a one-shot version-list callback.
 */
using UnityEngine;
using System;
using static NetworkConfig;
using System.Collections.Generic;

/// <summary>
/// Gate keeper.
/// </summary>
public class GateKeeper : IMessageListener, IUpdateListener, IHFUpdateListener
{
    public delegate void VersionListDele(string[] versions, bool needPackageUpdate, string curVersion);
    
    #region http登陆

    /// <summary>
    /// PlayerPrefs key under which SaveUserData writes the account record and LoadUserData reads it
    /// back.
    /// </summary>
    protected const string USER_DATA_KEY = "USER_DATA";
    
    public GameOperatorType sdkType = GameOperatorType.GOT_JS;

    protected UserData _curUserData;
    protected bool _haveLastLoginAccount = false;
    
    /// <summary>
    /// 连接服务器成功后是否立刻开始登陆
    /// </summary>
    protected bool _startingLogin = false;
    
    /// <summary>
    /// 连接服务器期间是否正在显示加载提示
    /// </summary>
    protected bool _showingLoadingAlert = false;
    protected const int MAX_RETRY_NUM = 5;
    protected int _retryCount = 0;
    
    protected bool _reconnecting = false;
    /// <summary>
    /// Zero means no key yet; LoginKey draws a new one on first use after Startup or Clear reset
    /// it.
    /// </summary>
    protected int _loginKey = 0;

    public event HttpLoginResultDele OnHttpLoginResult;
    public event HttpLoginResultDele OnAccountCreated;
    public event ServerListResultDele OnReceiveServerList;

    /// <summary>
    /// 当连接超时时间超过设定时间后是否触发超时
    /// </summary>
    private SteinRealTimeTimer connectTimer = new SteinRealTimeTimer();
    /// <summary>
    /// 掉线情况下时，重试连接是否超时
    /// </summary>
    protected SteinTimer retryTimer = new SteinTimer();
    protected VersionListDele _versionListCallBack;
    
    #region 单例

    private static volatile GateKeeper _instance = null;
    private static readonly System.Object _lockHelper = new System.Object();

    private GateKeeper()
    {
    }
    
    /// <summary>
    /// Double-checked locking: the volatile field and the second null test under the lock mean only
    /// one instance is created when several threads call this at once.
    /// </summary>
    public static GateKeeper GetInstance()
    {
        if (_instance == null)
        {
            lock (_lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new GateKeeper();
                }
            }
        }
        return _instance;
    }
    #endregion
    
    /// <summary>
    /// Events carry CurUserData, so handlers see the server fields that ProcessLoginGameMessage has
    /// just filled in.
    /// </summary>
    protected void InvokeOnLoginResultEvent(bool success, string message)
    {
        if (OnHttpLoginResult != null)
        {
            OnHttpLoginResult(success, CurUserData, message);
        }
    }

    protected void InvokeOnAccountCreatedEvent(bool success, string message)
    {
        if (OnAccountCreated != null)
        {
            OnAccountCreated(success, CurUserData, message);
        }
    }
    
    protected void InvokeOnReceiveServerListEvent(ServerData[] servers)
    {
        if (OnReceiveServerList != null)
        {
            OnReceiveServerList(servers);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Startup(object param = null)
    {
        // Sets up the WWW message and update listeners and loads saved account data. The connecter
        // is chosen from sdkType, so Init must be called before this for a non-default SDK type to
        // take effect.
        _loginKey = 0;
        NetworkManager.GetInstance().AddMessageListener(MessageType.WWWMessage, this);
        SDevidedUpdater.AddUpdateListener(this);
        InitUserData();
        SDKConnecterRoot.SetConnecter(sdkType);
    }

    public void Terminate(object param = null)
    {
        // Clearing the field means the next CurUserData or HaveLastLoginAccount access loads the
        // account again from PlayerPrefs.
        _curUserData = null;
        SDevidedUpdater.RemoveUpdateListener(this);
        NetworkManager.GetInstance().RemoveMessageListener(MessageType.WWWMessage, this);
    }

    public void Init(GameOperatorType sdkType)
    {
        this.sdkType = sdkType;
    }

    protected MessageBase GetMessage(short messageId)
    {
        return NetworkManager.GetInstance().GetMessage(MessageType.WWWMessage, messageId);
    }

    protected void SendMessage(MessageBase toSend)
    {
        NetworkManager.GetInstance().SendMessage(MessageType.WWWMessage, toSend);
    }

    /// <summary>
    /// Returns false only for command ids it does not handle, so other listeners can tell the
    /// message was not processed here. Each id matches the one used by the matching request: 4 for
    /// login, 3 for account creation, 17 for the server list and 19 for the version list.
    /// </summary>
    public bool OnMessage(MessageBase message)
    {
        bool messageProcessed = true;
        switch (message.commandId)
        {
            case 4:
                ProcessLoginGameMessage(message);
                break;
            case 3:
                ProcessCreateAccountMessage(message);
                break;
            case 17:
                ProcessServerListMessage(message);
                break;
            case 19:
                ProcessVersionListMessage(message);
                break;
            default:
                Debug.LogWarning("GateKeeper Not Process [" + message.commandId + "]");
                messageProcessed = false;
                break;
        }
        return messageProcessed;
    }

    /// <summary>
    /// Does work only while _curUserData is null, so a loaded or created record is kept until
    /// Terminate clears it. _haveLastLoginAccount records whether it came from saved data.
    /// </summary>
    protected void InitUserData()
    {
        if (_curUserData == null)
        {
            if (!TryLoadLastLoginAccont(out _curUserData))
            {
                _curUserData = new UserData();
                _haveLastLoginAccount = false;
            }
            else
            {
                _haveLastLoginAccount = true;
            }
        }
    }

    public bool HaveLastLoginAccount
    {
        get
        {
            InitUserData();
            return _haveLastLoginAccount;
        }
    }

    public UserData CurUserData
    {
        get
        {
            InitUserData();
            return _curUserData;
        }
    }

    /// <summary>
    /// 尝试加载最后一次登陆的账户数据
    /// </summary>
    protected bool TryLoadLastLoginAccont(out UserData user)
    {
        // Also sets _curUserData itself, and replaces the saved deviceUID with the current
        // device's identifier.
        user = LoadUserData();
        if (user == null)
        {
            return false;
        }
        else
        {
            _curUserData = user;
        	_curUserData.deviceUID = SystemInfo.deviceUniqueIdentifier;
            return true;
        }
    }

    /// <summary>
    /// 加载玩家账户数据
    /// </summary>
    protected UserData LoadUserData()
    {
        // Returns null only when nothing is stored under the key. If a read fails partway, the
        // error is logged and a partly filled record is still returned, so it counts as a loaded
        // account.
        MessageBase message = PlayerPrefsHelper.ReadMessage(USER_DATA_KEY);
        if (message == null)
        {
            return null;
        }
        UserData data = new UserData();
        try
        {
            // Fields are read in exactly the order SaveUserData writes them; adding or moving a
            // field means changing both methods in the same position, or older records will read
            // wrongly.
            data.uid = message.readUTF();
            data.loginType = message.readByte();
            data.token = message.readUTF();
            data.deviceUID = message.readUTF();
            data.userName = message.readUTF();
            data.password = message.readUTF();
            data.serverIp = message.readUTF();
            data.serverPort = message.readShort();
            data.serverId = message.readShort();
            data.isNew = message.readBoolean();
            data.serverName = message.readUTF();
            data.serverState = message.readByte();
            Debug.Log("LoadUserData [" + data.uid + "]");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return data;
    }

    /// <summary>
    /// 保存玩家账户数据
    /// </summary>
    protected void SaveUserData(UserData toSave)
    {
        HexStrMessage message = new HexStrMessage();
        message.InitAsSendMessage();
        message.writeUTF(toSave.uid);
        message.writeByte(toSave.loginType);
        message.writeUTF(toSave.token);
        message.writeUTF(toSave.deviceUID);
        message.writeUTF(toSave.userName);
        // The password is not kept on the device; its field stays, empty, so saved records read the same.
        message.writeUTF(string.Empty);
        message.writeUTF(toSave.serverIp);
        message.writeShort(toSave.serverPort);
        message.writeShort(toSave.serverId);
        message.writeBoolean(toSave.isNew);
        message.writeUTF(toSave.serverName);
        message.writeByte(toSave.serverState);
        Debug.Log("SaveUserData [" + toSave.uid + "]");
        PlayerPrefsHelper.SaveMessage(USER_DATA_KEY, message);
    }

    /// <summary>
    /// 删除玩家账户数据
    /// </summary>
    protected void DeleteUserData()
    {
    }

    /// <summary>
    /// Uses the account name as the uid too, so GetLoginData sends the name.
    /// </summary>
    public void Login(string accountName, string accountPassword)
    {
        Debug.Log("GateKeeper Login [" + accountName + "]");
        CurUserData.userName = accountName;
        CurUserData.password = accountPassword;
        CurUserData.uid = accountName;
        Login();
    }

    protected void Login()
    {
        // Login message 4 holds the "uid,version" string, the login type byte, the user name and
        // the device id, in that order.
        CurUserData.deviceUID = SystemInfo.deviceUniqueIdentifier;
        MessageBase message = GetMessage(4);
        message.writeUTF(GetLoginData());
        message.writeByte(CurUserData.loginType);
        message.writeUTF(CurUserData.userName);
        message.writeUTF(CurUserData.deviceUID);
        Debug.Log("HTTP Login [" + CurUserData.uid + "][" + CurUserData.loginType + "][" + CurUserData.userName + "][" + CurUserData.deviceUID + "]");
        SendMessage(message);
    }

    /// <summary>
    /// 获取登陆数据，规则：UID,GAME_VERSION
    /// </summary>
    protected string GetLoginData()
    {
        // For example, a uid of abc gives "abc," followed by the configured version string.
        string result = CurUserData.uid;
        result += ",";
        result += SteinGameConfiger.GetInstance().VersionString;
        return result;
    }

    private void ProcessLoginGameMessage(MessageBase message)
    {
        // Only a result of 1 counts as success; any other value is followed by an error string
        // that is passed on to the login event.
        sbyte result = message.readSbyte();
        if (result == 1)
        {
            CurUserData.userType = (UserData.UserType)message.readByte();
            try
            {
                // Expects six comma-separated fields: server ip, port, server id, new-player flag,
                // server name and server state. For example "host,8000,3,1,S1,2" gives port 8000,
                // id 3 and isNew true. Empty fields are removed, so an empty field shifts the
                // later ones.
                string[] infos = message.readUTF().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (infos.Length != 6)
                {
                    Debug.LogError("Message string array length [" + infos.Length + "] is not valid!");
                }
                // With fewer than six fields this indexing throws, and the catch reports a failed
                // login; the length check above only logs.
                CurUserData.serverIp = infos[0];
                CurUserData.serverPort = short.Parse(infos[1]);
                CurUserData.serverId = short.Parse(infos[2]);
                CurUserData.isNew = byte.Parse(infos[3]) == 1 ? true : false;
                CurUserData.serverName = infos[4];
                CurUserData.serverState = byte.Parse(infos[5]);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                ExceptionCollector.CollectException(e);
                InvokeOnLoginResultEvent(false, string.Empty);
                return;
            }
            // The record is saved before the success event fires, so handlers that reload saved
            // data see the new server fields.
            SaveUserData(CurUserData);
            InvokeOnLoginResultEvent(true, string.Empty);
            UserFootprintHelper.SetCurUser(CurUserData.uid);
            Debug.Log("ProcessLoginGameMessage sccusess [" + CurUserData.uid + "][" + CurUserData.serverName + "][" + CurUserData.serverIp + "][" + CurUserData.serverPort + "]");
        }
        else
        {
            string errorString = message.readUTF();
            Debug.LogError(errorString);
            InvokeOnLoginResultEvent(false, errorString);
        }
    }

    /// <summary>
    /// 开始流程：服务器连接
    /// </summary>
    public void ConnectServer()
    {
        // Any earlier handler is removed first so only one stays attached; the TimeUp branch and
        // FrameUpdate remove it.
        connectTimer.OnSteinTimerEvent -= new TimerEvent(HandleOnConnectTimerEvent);
        connectTimer.OnSteinTimerEvent += new TimerEvent(HandleOnConnectTimerEvent);
        // HandleOnConnectTimerEvent shows a loading alert on interval events and gives up the
        // attempt on time-up unless FrameUpdate detaches it first.
        connectTimer.StartTimer(5f, 0.5f);
        // Network listeners are attached before Connect so the connected event reaches
        // OnConnetced.
        SetupNetEventListen();
        MonoAckTcpNetwork.GetInstance().Connect(CurUserData.serverIp, CurUserData.serverPort);
    }

    private void HandleOnConnectTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeInterval:
                // The flag keeps the loading alert from being opened again on every interval tick;
                // FrameUpdate and the TimeUp branch reset it.
                if (!_showingLoadingAlert)
                {
                    _showingLoadingAlert = true;
                    AlertHelper.ShowLoadingAlert(2f);
                }
                break;
            case SteinTimerEvent.TimeUp:
                AlertHelper.CloseLoadingAlert();
                _showingLoadingAlert = false;
                connectTimer.OnSteinTimerEvent -= new TimerEvent(HandleOnConnectTimerEvent);
                // The alert's button calls OnReconnect, which starts a fresh ConnectServer with a
                // new timer run.
                AlertHelper.ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(31004), null, OnReconnect, GameUILangDataForm.GetInstance().GetString(31005));
                // Ends the pending attempt and detaches the listeners so a late connect does not
                // trigger a login after the timeout alert.
                MonoAckTcpNetwork.GetInstance().EndConnect();
                ClearNetEventListen();
                break;
        }
    }

    private void OnReconnect(object data)
    {
        ConnectServer();
    }

    /// <summary>
    /// 开始流程：服务器连接2
    /// </summary>
    /// <param name="serverIp"></param>
    /// <param name="serverPort"></param>
    public void ConnectServer(string serverIp, short serverPort)
    {
        CurUserData.serverIp = serverIp;
        CurUserData.serverPort = serverPort;
        ConnectServer();
    }

    /// <summary>
    /// 需要时在打开游戏后调用断开连接
    /// </summary>
    public void DisConnect()
    {
        ClearNetEventListen();
        MonoAckTcpNetwork.GetInstance().Disconnect();
    }

    /// <summary>
    /// The flag makes the next FrameUpdate after connecting take the ReconnectLogin path, which
    /// also stops the retry timer.
    /// </summary>
    public void ReConnect()
    {
        DisConnect();
        _reconnecting = true;
        ConnectServer();
    }

    /// <summary>
    /// 网络发生错误的响应
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="msg"></param>
    private void HandleOnNetworkEvent(NetworkEventType eventType, string msg)
    {
        switch (eventType)
        {
            case NetworkEventType.NETWORK_ERROR:
                break;
        }
    }

    /// <summary>
    /// 重试计时到时后重新连接服务器
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:
                retryTimer.OnSteinTimerEvent -= new TimerEvent(HandleOnSteinTimerEvent);
                // After MAX_RETRY_NUM (5) time-ups it stops retrying, shows the reconnect alert
                // and resets the count; before that, each time-up starts another ConnectServer.
                _retryCount++;
                if (_retryCount >= MAX_RETRY_NUM)
                {
                    ClearNetEventListen();
                    AlertHelper.CloseLoadingAlert();
                    AlertHelper.ShowReconnectAlert();
                    _retryCount = 0;
                }
                else
                {
                    ConnectServer();
                }
                break;
        }
    }

    /// <summary>
    /// 当连接成功处理回调
    /// </summary>
    public void OnConnetced()
    {
        // Only sets a flag; the login itself runs on the next FrameUpdate.
        _startingLogin = true;
    }

    public void FrameUpdate(float delta)
    {
        if (_startingLogin)
        {
            _startingLogin = false;
            _showingLoadingAlert = false;
            // The handler is detached before OnTimeUp so ending the timer does not run the timeout
            // branch and show the reconnect alert.
            connectTimer.OnSteinTimerEvent -= new TimerEvent(HandleOnConnectTimerEvent);
            connectTimer.OnTimeUp();
            AlertHelper.ShowLoadingAlert(2f);
            AlertHelper.CloseLoadingAlert();
            AlertHelper.CloseReconnectAlert();
            Debug.Log("Login");
            // The reconnect path is taken only after ReConnect set the flag; OnAppActive and plain
            // ConnectServer go to TCPLogin.
            if (_reconnecting)
            {
                ReconnectLogin();
                _reconnecting = false;
            }
            else
            {
                TCPLogin();
            }
        }
    }

    /// <summary>
    /// 重连时使用的登陆方式
    /// </summary>
    protected void ReconnectLogin()
    {
        ClearNetEventListen();
        retryTimer.OnTimeUp();
        TCPLogin();
        AlertHelper.CloseLoadingAlert();
    }

    /// <summary>
    /// 侦听网络对象的连接事件和网络错误事件
    /// </summary>
    protected void SetupNetEventListen()
    {
        MonoAckTcpNetwork.GetInstance().OnConnectedEvent += new SteinSimpleDele(OnConnetced);
        MonoAckTcpNetwork.GetInstance().OnNetworkEvent += new NetworkEventDele(HandleOnNetworkEvent);
    }

    /// <summary>
    /// 取消侦听网络对象的连接事件和网络错误事件
    /// </summary>
    public void ClearNetEventListen()
    {
        MonoAckTcpNetwork.GetInstance().OnConnectedEvent -= new SteinSimpleDele(OnConnetced);
        MonoAckTcpNetwork.GetInstance().OnNetworkEvent -= new NetworkEventDele(HandleOnNetworkEvent);
    }

    protected int LoginKey
    {
        get
        {
            // Unity's integer Random.Range excludes the upper bound, so the key is between 1 and
            // 9999 and never 0, the unset value.
            if (_loginKey == 0)
            {
                _loginKey = UnityEngine.Random.Range(1, 10000);
            }
            return _loginKey;
        }
    }

    /// <summary>
    /// Resets the login key so the next TCPLogin sends a new one, and detaches both SDK and network
    /// listeners.
    /// </summary>
    public void Clear()
    {
        _loginKey = 0;
        RemoveSDKListeners();
        ClearNetEventListen();
    }

    /// <summary>
    /// tcp登陆
    /// </summary>
    public void TCPLogin()
    {
        // TCP login message 1 holds server id, uid, login key, token and the sdkType byte; the
        // record is saved first so the server chosen for this login persists.
        MessageBase message = NetworkManager.GetInstance().GetMessage(MessageType.AckTcpMessage, 1);
        message.writeInt(CurUserData.serverId);
        message.writeUTF(CurUserData.uid);
        message.writeInt(LoginKey);
        message.writeUTF(CurUserData.token);
        message.writeByte((byte)sdkType);
        SaveUserData(CurUserData);
        NetworkManager.GetInstance().SendMessage(message);
        Debug.Log("TCPLogin: === serverId[" + CurUserData.serverId + "]  uid[" + CurUserData.uid + "]");
    }

    /// <summary>
    /// 指定登陆使用的serverId
    /// </summary>
    /// <param name="serverId"></param>
    public void TCPLogin(short serverId)
    {
        CurUserData.serverId = serverId;
    }

    /// <summary>
    /// 重发客户端存储的服务器侧消息
    /// </summary>
    public void ResendCachedMessage()
    {
        MonoAckTcpNetwork.GetInstance().ResendCachedMessages();
    }

    /// <summary>
    /// 创建新用户
    /// </summary>
    public void CreateNewAccont(string accountName, string accountPassword, byte accontType)
    {
        MessageBase message = GetMessage(3);
        message.writeUTF(accountName);
        message.writeUTF(accountPassword);
        message.writeByte(accontType);
        SendMessage(message);
        // The name and password are kept so that a successful reply can save this account;
        // SaveUserData stores the password as an empty string.
        CurUserData.userName = accountName;
        CurUserData.password = accountPassword;
    }

    /// <summary>
    /// 处理创建账户信息
    /// </summary>
    private void ProcessCreateAccountMessage(MessageBase message)
    {
        byte flag = message.readByte();
        if (flag == 1)
        {
            SaveUserData(CurUserData);
            InvokeOnAccountCreatedEvent(true, string.Empty);
        }
        else
        {
            string error = message.readUTF();
            Debug.Log(error);
            InvokeOnAccountCreatedEvent(false, error);
        }
    }
    #endregion


    #region 登陆服务器列表请求
    /// <summary>
    /// 登陆服务器列表请求
    /// </summary>
    public void RequestServerList()
    {
        MessageBase message = GetMessage(17);
        message.writeUTF(CurUserData.uid);
        NetworkManager.GetInstance().SendMessage(MessageType.WWWMessage, message);
    }

    private void ProcessServerListMessage(MessageBase message)
    {
        // The count is a short; each ServerData reads its own fields from the message in turn. An
        // empty list shows an alert instead of raising OnReceiveServerList.
        short lenth = message.readShort();
        ServerData[] servers = new ServerData[lenth];
        for (int i = 0; i < lenth; i++)
        {
            servers[i] = new ServerData();
            servers[i].Init(message);
        }
        if (lenth > 0)
        {
            InvokeOnReceiveServerListEvent(servers);
        }
        else
        {
            AlertHelper.ShowSingleBtnAlert("RequestServerList Failed", null, null, null);
        }
    }
    #endregion

    #region 资源列表请求
    public void RequestVersionUpdateList(VersionListDele callBack)
    {
        // Only one callback is kept: a second request before the reply replaces the first, and the
        // callback is cleared after it runs once.
        _versionListCallBack = callBack;
        Debug.Log(string.Format("RequestVersionUpdateList {0}.{1}.{2}.{3}.{4}",
                              SteinGameConfiger.GetInstance().mainVersion,
                              SteinGameConfiger.GetInstance().subVersion,
                              SteinGameConfiger.GetInstance().miniVersion,
                              SteinGameConfiger.GetInstance().build,
                              SteinGameConfiger.GetInstance().resVersion));
        MessageBase message = GetMessage(19);
        message.writeInt(SteinGameConfiger.GetInstance().mainVersion);
        message.writeInt(SteinGameConfiger.GetInstance().subVersion);
        message.writeInt(SteinGameConfiger.GetInstance().miniVersion);
        message.writeInt(SteinGameConfiger.GetInstance().build);
        message.writeInt(SteinGameConfiger.GetInstance().resVersion);
        NetworkManager.GetInstance().SendMessage(MessageType.WWWMessage, message);
    }

    private void ProcessVersionListMessage(MessageBase message)
    {
        int lenth = message.readInt();
        List<string> versions = new List<string>();
        bool needPackageUpdate = false;
        string curVersion = string.Empty;
        // A positive count means a list of version strings follows. Otherwise a package-update
        // flag follows, plus the current version string only when the flag is true.
        if (lenth > 0)
        {
            for (int i = 0; i < lenth; i++)
            {
                versions.Add(message.readUTF());
            }
        }
        else
        {
            needPackageUpdate = message.readBoolean();
            if (needPackageUpdate)
            {
                curVersion = message.readUTF();
            }
        }
        if (_versionListCallBack != null)
        {
            _versionListCallBack(versions.ToArray(), needPackageUpdate, curVersion);
            _versionListCallBack = null;
        }
    }
    #endregion

    public void OnAppActive()
    {
        // Drops any connection and connects again without setting _reconnecting, so the login
        // after connecting is a plain TCPLogin.
        DisConnect();
        ConnectServer();
    }

    public void AutoLogin()
    {
        SDKAutoLogin();
    }

    public void SDKAutoLogin()
    {
        // The three SDK handlers are attached before init and quick login so results from those
        // calls reach them; RemoveSDKListeners, called from Clear, detaches them.
        SDKConnecterRoot.Connecter.OnSDKLoginSuccess += new SDKLoginSuccessDele(HandleOnSDKLoginSuccess);
        SDKConnecterRoot.Connecter.OnSDKLoginError += new SDKErrorDele(HandleOnSDKLoginError);
        SDKConnecterRoot.Connecter.OnSDKResetGame += new SDKLoginSuccessDele(HandleOnSDKResetGame);
        SDKConnecterRoot.Connecter.CallSDKInit();
        SDKConnecterRoot.Connecter.CallSDKQuickLogin();
    }

    protected void RemoveSDKListeners()
    {
        SDKConnecterRoot.Connecter.OnSDKLoginSuccess -= new SDKLoginSuccessDele(HandleOnSDKLoginSuccess);
        SDKConnecterRoot.Connecter.OnSDKLoginError -= new SDKErrorDele(HandleOnSDKLoginError);
        SDKConnecterRoot.Connecter.OnSDKResetGame -= new SDKLoginSuccessDele(HandleOnSDKResetGame);
    }

    private void HandleOnSDKResetGame(string uid, byte userType, string token, string username)
    {
        Debug.Log("HandleOnSDKResetGame");
        SteinGameCore.GetInstance().RestartGame(uid, userType, token, username);
    }

    private void HandleOnSDKLoginError(string errorMsg)
    {
        AlertHelper.ShowAlert(errorMsg, null, null, null, null, null, null);
    }

    public void HandleOnSDKLoginSuccess(string uid, byte userType, string token, string username)
    {
        // A different uid from the stored one wipes all PlayerPrefs, including the saved account
        // record, before the game core handles the login.
        if (CurUserData.uid != uid)
        {
            PlayerPrefsHelper.DeleteAll();
        }
        SteinGameCore.GetInstance().HandleGameLogin(uid, userType, token, username);
    }

    public void HttpLogin(string uid, byte userType, string token, string username)
    {
        // As in HandleOnSDKLoginSuccess, a new uid clears PlayerPrefs; the in-memory record is
        // then overwritten with the SDK values and sent as login message 4.
        if (CurUserData.uid != uid)
        {
            PlayerPrefsHelper.DeleteAll();
        }
        if (userType == 1)
        {
            AlertHelper.ShowTextAlert(1402, 2f);
        }
        CurUserData.uid = uid;
        CurUserData.loginType = userType;
        CurUserData.token = token;
        CurUserData.userName = username;
        Login();
    }

    public void SDKExit()
    {
        SDKConnecterRoot.Connecter.CallSDKTerminate();
    }
}
