// Stand-in game server: the HTTP servlet at /clientServlet (GateKeeper's WWW channel). A request body is
// [command u16][the client's 16 KiB message buffer]; the reply body is the bare message the client reads from 0.
// Also serves the resource update packages of its updates folder: GET /<platform>/<version>.file
// (SteinResVersionManager.PackageRequest: "http://" + updatePackagePath + "IOS/" + version + ".file").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

public class HttpServlet
{
    public const short CREATE_ACCOUNT = 3;
    public const short LOGIN = 4;
    public const short SERVER_LIST = 17;
    public const short VERSION_LIST = 19;

    private readonly HttpListener _listener = new HttpListener();
    private readonly RoleStore _store;
    private readonly ServerInfo _server;
    // Resource update packages, each named by its version "main.sub.mini.build.res.file" (the layout AlbenorFilePackage
    // reads: int32 part count; per part a uint16-length UTF-8 key, an int32 length, the bytes; little-endian).
    private readonly string _updatesDir;

    public HttpServlet(int port, RoleStore store, ServerInfo server, string updatesDir)
    {
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _store = store;
        _server = server;
        _updatesDir = updatesDir;
    }

    public void Start()
    {
        _listener.Start();
        Thread thread = new Thread(Run);
        thread.IsBackground = true;
        thread.Start();
    }

    private void Run()
    {
        while (true)
        {
            HttpListenerContext context = _listener.GetContext();
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Program.Log("http", "request failed: " + e.Message);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string package = Path.Combine(_updatesDir, Path.GetFileName(context.Request.Url.AbsolutePath));
        if (context.Request.HttpMethod == "GET" && package.EndsWith(".file") && File.Exists(package))
        {
            byte[] file = File.ReadAllBytes(package);
            Program.Log("http", "GET " + context.Request.Url.AbsolutePath + ": package " + Path.GetFileName(package) + ", " + file.Length + " bytes");
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = file.Length;
            context.Response.OutputStream.Write(file, 0, file.Length);
            return;
        }
        if (context.Request.Url.AbsolutePath != "/clientServlet" || context.Request.HttpMethod != "POST")
        {
            Program.Log("http", context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + ": not found");
            context.Response.StatusCode = 404;
            return;
        }
        MemoryStream body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);
        MessageReader request = new MessageReader(body.ToArray(), 0);
        short command = request.ReadShort();
        MessageWriter reply = new MessageWriter();
        lock (_store)
        {
            switch (command)
            {
                case LOGIN:
                    Login(request, reply);
                    break;
                case CREATE_ACCOUNT:
                    CreateAccount(request, reply);
                    break;
                case SERVER_LIST:
                    ServerList(request, reply);
                    break;
                case VERSION_LIST:
                    VersionList(request, reply);
                    break;
                default:
                    Program.Log("http", "unknown command " + command);
                    context.Response.StatusCode = 400;
                    return;
            }
        }
        byte[] bytes = reply.ToArray();
        context.Response.ContentType = "application/octet-stream";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    // In: UTF "uid,clientVersion", byte loginType, UTF userName, UTF deviceUID.
    // Out: sbyte 1, byte userType, UTF "ip,port,serverId,isNew,serverName,serverState"; or sbyte 0, UTF error.
    // An unknown uid gets a new account.
    private void Login(MessageReader request, MessageWriter reply)
    {
        string loginData = request.ReadUTF();
        byte loginType = request.ReadByte();
        string userName = request.ReadUTF();
        string deviceUID = request.ReadUTF();
        int comma = loginData.LastIndexOf(',');
        string uid = comma < 0 ? loginData : loginData.Substring(0, comma);
        string clientVersion = comma < 0 ? string.Empty : loginData.Substring(comma + 1);
        if (uid.Length == 0)
        {
            Program.Log("http", "login refused: empty uid");
            reply.WriteSbyte(0);
            reply.WriteUTF("Empty account name");
            return;
        }
        Account account = _store.FindAccount(uid);
        if (account == null)
        {
            account = new Account();
            account.uid = uid;
            account.name = userName;
            _store.accounts.Add(account);
            Program.Log("http", "new account [" + uid + "]");
        }
        account.loginType = loginType;
        account.deviceUID = deviceUID;
        _store.Save();
        Program.Log("http", "login [" + uid + "] name [" + userName + "] client version [" + clientVersion + "]");
        reply.WriteSbyte(1);
        reply.WriteByte(ServerInfo.UserTypeNormal);
        reply.WriteUTF(ServerEntry());
    }

    // In: UTF name, UTF password, byte type. Out: byte 1; or byte 0, UTF error when the name is taken.
    private void CreateAccount(MessageReader request, MessageWriter reply)
    {
        string name = request.ReadUTF();
        string password = request.ReadUTF();
        byte type = request.ReadByte();
        if (name.Length == 0 || _store.FindAccount(name) != null)
        {
            Program.Log("http", "create account refused [" + name + "]");
            reply.WriteByte(0);
            reply.WriteUTF(name.Length == 0 ? "Empty account name" : "Account name already taken");
            return;
        }
        Account account = new Account();
        account.uid = name;
        account.name = name;
        account.password = password;
        account.loginType = type;
        _store.accounts.Add(account);
        _store.Save();
        Program.Log("http", "account created [" + name + "]");
        reply.WriteByte(1);
    }

    // In: UTF uid. Out: short count, count x UTF "ip,port,id,isNew,name,status,isRecommend,haveRole".
    private void ServerList(MessageReader request, MessageWriter reply)
    {
        string uid = request.ReadUTF();
        Account account = _store.FindAccount(uid);
        bool haveRole = account != null && account.role != null;
        Program.Log("http", "server list for [" + uid + "]");
        reply.WriteShort(1);
        reply.WriteUTF(ServerEntry() + "," + (_server.isRecommend ? 1 : 0) + "," + (haveRole ? 1 : 0));
    }

    // "ip,port,id,isNew,name,state" of the one server, as the login reply and the server list carry it.
    private string ServerEntry()
    {
        return _server.ip + "," + _server.port + "," + _server.id + "," + (_server.isNew ? 1 : 0) + "," + _server.name + "," + _server.state;
    }

    // In: int main, sub, mini, build, resVersion. Out: int count of the update packages newer than the client's
    // main.sub.mini.build.res, count x UTF version, oldest first; or, with none, int 0, bool needPackageUpdate (client
    // main.sub.mini older than the server version), then UTF server version if true.
    private void VersionList(MessageReader request, MessageWriter reply)
    {
        int[] client = { request.ReadInt(), request.ReadInt(), request.ReadInt() };
        int build = request.ReadInt();
        int resVersion = request.ReadInt();
        int[] clientRes = { client[0], client[1], client[2], build, resVersion };
        List<int[]> updates = new List<int[]>();
        foreach (string file in Directory.Exists(_updatesDir) ? Directory.GetFiles(_updatesDir, "*.file") : new string[0])
        {
            int[] version = Array.ConvertAll(Path.GetFileNameWithoutExtension(file).Split('.'), int.Parse);
            if (ServerInfo.CompareVersion(clientRes, version) < 0)
            {
                updates.Add(version);
            }
        }
        if (updates.Count > 0)
        {
            updates.Sort((a, b) => ServerInfo.CompareVersion(a, b));
            List<string> names = updates.ConvertAll(v => string.Join(".", v));
            Program.Log("http", "version list for client " + string.Join(".", clientRes) + ": updates " + string.Join(", ", names));
            reply.WriteInt(names.Count);
            foreach (string name in names)
            {
                reply.WriteUTF(name);
            }
            return;
        }
        bool needPackageUpdate = ServerInfo.CompareVersion(client, _server.Version) < 0;
        Program.Log("http", "version list for client " + string.Join(".", client) + " build " + build + " res " + resVersion
            + ": package update " + (needPackageUpdate ? "needed (server " + _server.version + ")" : "not needed"));
        reply.WriteInt(0);
        reply.WriteBool(needPackageUpdate);
        if (needPackageUpdate)
        {
            reply.WriteUTF(_server.version);
        }
    }
}
