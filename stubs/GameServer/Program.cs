// Stand-in game server: the program. Serves the client's HTTP servlet and TCP game protocol on 127.0.0.1 only,
// answering from the accounts and their roles in its data folder.
// Arguments: [--http PORT] [--tcp PORT] [--data DIR] [--version MAIN.SUB.MINI] [--updates DIR]; defaults 8080, 9090,
// data/ beside the project file, 1.0.0, updates/ beside the project file (the resource update packages offered).
// The TCP port must fit a short (the client reads it as one).
using System;
using System.IO;
using System.Reflection;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int httpPort = 8080;
        int tcpPort = 9090;
        string dataDir = typeof(Program).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value;
        string version = "1.0.0";
        string updatesDir = Path.Combine(Path.GetDirectoryName(dataDir), "updates");
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 == args.Length)
            {
                return Usage();
            }
            switch (args[i])
            {
                case "--http":
                    httpPort = int.Parse(args[i + 1]);
                    break;
                case "--tcp":
                    tcpPort = int.Parse(args[i + 1]);
                    break;
                case "--data":
                    dataDir = args[i + 1];
                    break;
                case "--version":
                    version = args[i + 1];
                    break;
                case "--updates":
                    updatesDir = args[i + 1];
                    break;
                default:
                    return Usage();
            }
        }

        RoleStore store = RoleStore.Load(dataDir);
        ServerInfo server = new ServerInfo(tcpPort, version);
        new HttpServlet(httpPort, store, server, updatesDir).Start();
        new TcpServer(tcpPort, store, server).Start();

        Console.WriteLine("GameServer (stand-in) listening on 127.0.0.1");
        Console.WriteLine("  HTTP  http://127.0.0.1:" + httpPort + "/clientServlet  (client setting localServerAddress = 127.0.0.1:" + httpPort + ")");
        Console.WriteLine("  TCP   127.0.0.1:" + tcpPort + "  (server " + server.id + " \"" + server.name + "\", version " + server.version + ")");
        Console.WriteLine("  data  " + store.AccountsPath + ", " + store.accounts.Count + " account(s)");
        Console.WriteLine("  updates  " + updatesDir);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    private static int Usage()
    {
        Console.Error.WriteLine("usage: GameServer [--http PORT] [--tcp PORT] [--data DIR] [--version MAIN.SUB.MINI] [--updates DIR]");
        return 1;
    }

    public static void Log(string channel, string text)
    {
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + channel + "] " + text);
    }
}

// The one game server the stand-in offers: its entry in the login reply and the server list, and its version.
public class ServerInfo
{
    public const byte UserTypeNormal = 0;
    // UserData.ServerType.Test
    public const sbyte ServerTypeTest = 0;

    public readonly string ip = "127.0.0.1";
    public readonly short port;
    public readonly short id = 1;
    public readonly string name = "Local";
    public readonly bool isNew = true;
    // ServerData.ServerStatus.NOLMAL: 0 (hidden) and 4 (maintain) keep normal users out.
    public readonly byte state = 1;
    public readonly bool isRecommend = true;
    public readonly string version;

    public ServerInfo(int tcpPort, string version)
    {
        port = (short)tcpPort;
        this.version = version;
    }

    public int[] Version
    {
        get { return Array.ConvertAll(version.Split('.'), int.Parse); }
    }

    // As the client compares (GameLogic.CompareVersionNum): part by part over the client's parts.
    public static int CompareVersion(int[] client, int[] server)
    {
        for (int i = 0; i < client.Length; i++)
        {
            int result = client[i].CompareTo(i < server.Length ? server[i] : 0);
            if (result != 0)
            {
                return result;
            }
        }
        return 0;
    }
}
