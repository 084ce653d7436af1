using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The start jobs, run as a person runs them: the stand-in game server and the host example as
// processes, commands typed on the host's standard input.
public class StartJobTests : IDisposable
{
    private static readonly string Root = FindRoot();
    private readonly string _dir = Directory.CreateTempSubdirectory("startjob").FullName;
    private readonly Process _server;
    private readonly StringWriter _serverLog = new StringWriter();

    public StartJobTests()
    {
        _server = Start("stubs/GameServer/bin/{0}/net10.0/GameServer.dll",
            "--http 38080 --tcp 29090 --data " + Path.Combine(_dir, "server"));
        _server.OutputDataReceived += (s, e) => { lock (_serverLog) _serverLog.WriteLine(e.Data); };
        _server.BeginOutputReadLine();
        Thread.Sleep(1500);
    }

    public void Dispose()
    {
        _server.Kill();
        _server.WaitForExit();
    }

    [Fact]
    public void LogsInUnderANewNameEntersTheGameAndLogsInAgainWithTheSavedAccount()
    {
        string first = Play("wait 4", "show", "click btn_confirm", "wait 1",
            "type inputfield_username bob", "type inputfield_password pw", "click btn_confirm", "wait 3", "show",
            "click btn_enter_game", "wait 10", "show");

        Assert.Contains("input  inputfield_username", first);
        Assert.Contains("lable_server: \"Local\"", first);
        string log = ServerLog();
        Assert.Single(Lines(log, "[http] login ["));
        Assert.Contains("[http] new account [bob]", log);
        Assert.Contains("[http] server list for [bob]", log);
        Assert.Contains("label  name: \"Wanderer\"", first);
        Assert.Contains("label  level: \"10\"", first);
        Assert.Contains("label  coin_value: \"12,000\"", first);
        Assert.Contains("label  gold_value: \"300\"", first);

        string second = Play("wait 4", "show");
        Assert.Contains("lable_server: \"Local\"", second);
        Assert.Equal(2, Lines(ServerLog(), "[http] login [bob]").Length);
    }

    private string Play(params string[] commands)
    {
        Process player = Start("player/bin/{0}/net10.0/player.dll", "127.0.0.1:38080");
        foreach (string command in commands)
        {
            player.StandardInput.WriteLine(command);
        }
        player.StandardInput.WriteLine("quit");
        string output = player.StandardOutput.ReadToEnd();
        Assert.True(player.WaitForExit(60000));
        return output;
    }

    private Process Start(string dll, string args)
    {
        string config = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Root, string.Format(dll, config)) + "\" " + args);
        info.WorkingDirectory = Root;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.Environment["PERSISTENT_DATA_PATH"] = Path.Combine(_dir, "player");
        return Process.Start(info);
    }

    private string ServerLog()
    {
        Thread.Sleep(200);
        lock (_serverLog) return _serverLog.ToString();
    }

    private static string[] Lines(string text, string part)
    {
        return Array.FindAll(text.Split('\n'), l => l.Contains(part));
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
