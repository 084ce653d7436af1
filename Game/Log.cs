/*
 * Sends tagged messages to the Unity console. Print and PrintError prefix the source name, then
 * DisplayLog shows the text only if its source shares a bit with the fixed filter. Battle logs
 * skip the filter and depend only on the UseBattleLog switch.
 */
using System;
using UnityEngine;

public class Log
{
    [Flags]
    public enum LogSource
    {
        None = 0,
        SteinCore = 1 << 0,
        SteinEditor = 1 << 1,
        SteinServer = 1 << 2,
        Project = 1 << 3,
    }

    public enum LogType
    {
        Log = 0,   //黑色
        Warnning = 1, //蓝色
        Error = 2,    //红色
    }
    private readonly static LogSource _logFilter = LogSource.SteinCore
        | LogSource.SteinEditor
        | LogSource.SteinServer
        | LogSource.Project;

    public static bool UseBattleLog = false;

    public static string Fromat(string content, LogSource logSource = LogSource.None)
    {
        // A combination of flags prints through the enum's ToString; for example,
        // SteinCore|Project gives "[SteinCore, Project]text".
        return logSource == LogSource.None ? content : string.Format("[{0}]{1}", logSource, content);
    }

    public static void Print(string content, LogSource logSource = LogSource.None)
    {
        DisplayLog(Fromat(content, logSource), logSource, LogType.Log);
    }

    public static void PrintError(string content, LogSource logSource = LogSource.None)
    {
        DisplayLog(Fromat(content, logSource), logSource, LogType.Error);
    }

    private static void DisplayLog(string log, LogSource logSource, LogType logType)
    {
        // The filter holds every defined flag, but LogSource.None is 0, so calls that use the
        // default source never pass and are not printed.
        if ((_logFilter & logSource) > 0)
        {
            switch (logType)
            {
                case LogType.Log:
                    Debug.Log(log);
                    break;
                case LogType.Warnning:
                    Debug.LogWarning(log);
                    break;
                case LogType.Error:
                    Debug.LogError(log);
                    break;
                default:
                    Debug.Log(log);
                    break;
            }
        }
    }

	public static void BattleLog(string str) {
		if (UseBattleLog)
		{
			Debug.Log(str);
		}
	}

	public static void BattleLogWarning(string str) {
		if (UseBattleLog)
		{
			Debug.LogWarning(str);
		}
	}

	public static void BattleLogError(string str) {
		if (UseBattleLog)
		{
			Debug.LogError(str);
		}
	}
}
