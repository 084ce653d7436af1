/*
 * Feeds GateKeeper hand-built replies through TestSetup.Reply and checks what it decodes and
 * reports through its events. Keeper runs the startup steps once per test process and then returns
 * the GateKeeper singleton, so every test works on the same instance and subscribes its own
 * handlers. Each reply is written field by field with the same write calls the server side would
 * use.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// GateKeeper's reading of the login server's HTTP replies: login, server list.
public class LoginReplyTests
{
    /// <summary>
    /// Static, so the startup in Keeper runs only once however many tests call it.
    /// </summary>
    static bool _prefsStarted;

    static GateKeeper Keeper()
    {
        // As the game starts: resource paths, the player settings store, the network.
        if (!_prefsStarted)
        {
            _prefsStarted = true;
            SteinResUrlUtils.SetUrlUtil(new EditorResUtils());
            PlayerPrefsHelper.StartUp();
            NetworkManager.GetInstance().Startup();
        }
        return GateKeeper.GetInstance();
    }

    static List<(bool ok, string message)> LoginResults(GateKeeper keeper)
    {
        List<(bool, string)> results = new List<(bool, string)>();
        // The user argument is dropped; only the ok flag and the message are kept, in the order
        // the events fire.
        keeper.OnHttpLoginResult += (ok, user, message) => results.Add((ok, message));
        return results;
    }

    /// <summary>
    /// The body is a success byte of 1, the user type as a byte, then the server info as one
    /// comma-separated string.
    /// </summary>
    static MessageBase LoginReply(string serverInfo)
    {
        return TestSetup.Reply(4, m =>
        {
            m.writeByte(1);
            m.writeByte((byte)UserData.UserType.Tester);
            m.writeUTF(serverInfo);
        });
    }

    [Fact]
    public void LoginReplyFillsTheServerOfTheAccountAndSavesIt()
    {
        GateKeeper keeper = Keeper();
        keeper.CurUserData.uid = "bob";
        keeper.CurUserData.password = "pw";
        var results = LoginResults(keeper);

        Assert.True(keeper.OnMessage(LoginReply("127.0.0.1,29090,3,1,Local,2")));

        // Exactly one event is raised, marked ok and with an empty message.
        Assert.Equal(new[] { (true, "") }, results);
        UserData user = keeper.CurUserData;
        Assert.Equal(UserData.UserType.Tester, user.userType);
        Assert.Equal("127.0.0.1", user.serverIp);
        Assert.Equal(29090, user.serverPort);
        Assert.Equal(3, user.serverId);
        Assert.True(user.isNew);
        Assert.Equal("Local", user.serverName);
        Assert.Equal(2, user.serverState);

        // A restarted gate keeper loads the saved account.
        keeper.Terminate();
        // After Terminate, CurUserData holds the account as it was saved, not the fields set
        // above.
        UserData saved = keeper.CurUserData;
        Assert.True(keeper.HaveLastLoginAccount);
        Assert.Equal("bob", saved.uid);
        Assert.Equal("127.0.0.1", saved.serverIp);
        Assert.Equal(29090, saved.serverPort);
        Assert.Equal(3, saved.serverId);
        Assert.Equal("Local", saved.serverName);
        // The password is not kept on the device.
        Assert.Equal("", saved.password);
    }

    [Fact]
    public void RefusedOrMalformedLoginReportsFailure()
    {
        GateKeeper keeper = Keeper();
        var results = LoginResults(keeper);

        // A success byte of 0 followed by a reason is reported as a failure that carries that
        // reason.
        keeper.OnMessage(TestSetup.Reply(4, m => { m.writeByte(0); m.writeUTF("wrong password"); }));
        // The server info has only three fields, so it cannot be read and is reported as a failure
        // with an empty message.
        keeper.OnMessage(LoginReply("127.0.0.1,29090,3"));

        Assert.Equal(new[] { (false, "wrong password"), (false, "") }, results);
    }

    [Fact]
    public void ServerListReplyGivesEachServerItsFields()
    {
        GateKeeper keeper = Keeper();
        ServerData[] servers = null;
        keeper.OnReceiveServerList += list => servers = list;

        // A short count of 2, then one comma-separated string per server: ip, port, id, isNew,
        // name, status, isRecommand and haveRole.
        keeper.OnMessage(TestSetup.Reply(17, m =>
        {
            m.writeShort(2);
            m.writeUTF("10.0.0.1,9001,1,1,Alpha,2,1,0");
            m.writeUTF("10.0.0.2,9002,2,0,Beta,4,0,1");
        }));

        Assert.Equal(2, servers.Length);
        ServerData alpha = servers[0], beta = servers[1];
        // Port and id come back as shorts, so the expected values are cast to match.
        Assert.Equal(("10.0.0.1", (short)9001, (short)1, true, "Alpha"), (alpha.ip, alpha.port, alpha.id, alpha.isNew, alpha.name));
        Assert.Equal((ServerData.ServerStatus.HOT, true, false), (alpha.status, alpha.isRecommand, alpha.haveRole));
        Assert.Equal(("10.0.0.2", (short)9002, (short)2, false, "Beta"), (beta.ip, beta.port, beta.id, beta.isNew, beta.name));
        Assert.Equal((ServerData.ServerStatus.MAINTAIN, false, true), (beta.status, beta.isRecommand, beta.haveRole));
    }

    [Fact]
    public void VersionListReplyGivesTheUpdatesOrThePackageVersionOncePerRequest()
    {
        GateKeeper keeper = Keeper();
        // The settings object is created only when none exists, because the scene persists across
        // tests.
        if (Object.FindObjectOfType<SteinGameConfiger>() == null)
        {
            // The scene's settings object; the request goes to a local port nobody answers.
            SteinGameConfiger settings = new UnityEngine.GameObject("Configer").AddComponent<SteinGameConfiger>();
            settings.AuthorizeServer = AuthorizeServerType.Local;
            settings.localServerAddress = "127.0.0.1:9";
        }
        var calls = new List<(string versions, bool package, string current)>();
        // The version array is joined with spaces so that whole calls can be compared as tuples.
        GateKeeper.VersionListDele record = (versions, package, current) => calls.Add((string.Join(" ", versions), package, current));

        keeper.RequestVersionUpdateList(record);
        // The reply to the first request carries a count of 2 and two version strings, which
        // produce a call with no package.
        keeper.OnMessage(TestSetup.Reply(19, m => { m.writeInt(2); m.writeUTF("1.0.0.0.1"); m.writeUTF("1.0.0.0.2"); }));
        keeper.RequestVersionUpdateList(record);
        // A count of 0, then a package flag and the package version, answers the second request.
        keeper.OnMessage(TestSetup.Reply(19, m => { m.writeInt(0); m.writeBoolean(true); m.writeUTF("1.1.0"); }));
        // No request is waiting for this third reply, so no call is recorded for it.
        keeper.OnMessage(TestSetup.Reply(19, m => { m.writeInt(0); m.writeBoolean(false); }));

        Assert.Equal(new[] { ("1.0.0.0.1 1.0.0.0.2", false, ""), ("", true, "1.1.0") }, calls);
    }
}
