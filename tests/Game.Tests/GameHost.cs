using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

// Runs the jobs as a person runs them: the stand-in game server and the host example as processes,
// commands typed on the host's standard input (README "Start").
public sealed class GameHost : IDisposable
{
    // The commands that log in under a new name and enter the game to the function menu.
    public static readonly string[] EnterGame =
    {
        "wait 4", "type inputfield_username bob", "type inputfield_password pw", "click btn_confirm", "wait 3",
        "click btn_enter_game", "wait 10"
    };

    private static readonly string Root = FindRoot();
    private readonly string _dir = Directory.CreateTempSubdirectory("gamehost").FullName;
    private readonly Process _server;
    private readonly StringWriter _serverLog = new StringWriter();
    private readonly int _httpPort = FreePort();
    // The server's game (TCP) port.
    public readonly int TcpPort = FreePort();

    // The server makes each new account's role from role.json beside this file (a role that has played a while),
    // edited first by the test when it needs another; with newPlayer, as the server's own new player's role. It
    // offers the resource update packages of the folder updates (from the repository root) names, else none; version
    // is the server's version when given.
    public GameHost(Action<JsonObject> editRole = null, string updates = null, bool newPlayer = false, string version = null)
    {
        JsonObject role = JsonNode.Parse(File.ReadAllText(Path.Combine(Root, "tests/Game.Tests/role.json"))).AsObject();
        if (editRole != null)
        {
            editRole(role);
        }
        Directory.CreateDirectory(Path.Combine(_dir, "server"));
        if (!newPlayer)
        {
            File.WriteAllText(Path.Combine(_dir, "server", "newrole.json"), role.ToJsonString());
        }
        _server = Start("stubs/GameServer/bin/{0}/net10.0/GameServer.dll",
            "--http " + _httpPort + " --tcp " + TcpPort + " --data " + Path.Combine(_dir, "server")
            + " --updates " + Path.Combine(updates == null ? _dir : Root, updates ?? "updates")
            + (version == null ? "" : " --version " + version));
        _server.OutputDataReceived += (s, e) => { lock (_serverLog) _serverLog.WriteLine(e.Data); };
        _server.BeginOutputReadLine();
        for (int i = 0; i < 300 && !ServerLog().Contains("listening"); i++)
        {
        }
    }

    public void Dispose()
    {
        _server.Kill();
        _server.WaitForExit();
    }

    // Starts the host, types the commands, then quit; returns what it printed.
    public string Play(params string[] commands)
    {
        Process player = Start("player/bin/{0}/net10.0/player.dll", "127.0.0.1:" + _httpPort);
        foreach (string command in commands)
        {
            player.StandardInput.WriteLine(command);
        }
        player.StandardInput.WriteLine("quit");
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit(60000);
        return output;
    }

    // The client's persistent folder (its saved account) under the session's folder: another one plays another account.
    public string PlayerFolder = "player";

    // The files the client writes under its persistent folder.
    public string PlayerFile(string path)
    {
        return Path.Combine(_dir, PlayerFolder, path);
    }

    // Environment settings of the host example (README "Settings"), e.g. CLIENT_DEBUGER.
    public readonly Dictionary<string, string> PlayerSettings = new Dictionary<string, string>();

    public string ServerLog()
    {
        Thread.Sleep(200);
        lock (_serverLog) return _serverLog.ToString();
    }

    public static string[] Lines(string text, string part)
    {
        return Array.FindAll(text.Split('\n'), l => l.Contains(part));
    }

    public static string[] Concat(string[] first, params string[] then)
    {
        string[] all = new string[first.Length + then.Length];
        first.CopyTo(all, 0);
        then.CopyTo(all, first.Length);
        return all;
    }

    private Process Start(string dll, string args)
    {
        string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Root, string.Format(dll, config)) + "\" " + args);
        info.WorkingDirectory = Root;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.Environment["PERSISTENT_DATA_PATH"] = Path.Combine(_dir, PlayerFolder);
        foreach (KeyValuePair<string, string> setting in PlayerSettings)
        {
            info.Environment[setting.Key] = setting.Value;
        }
        return Process.Start(info);
    }

    // The client reads the game port as a short: a free one below 32768.
    private static int FreePort()
    {
        Random random = new Random();
        while (true)
        {
            int port = random.Next(20000, 32000);
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return port;
            }
            catch (SocketException)
            {
            }
        }
    }

    private static string FindRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.sln")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }
}
