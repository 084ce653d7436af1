/*
 * Base for typed debug panels; Log overwrites one shared static string that debugLog returns, so
 * only the latest message is kept.
 */
using System.Text;

using UnityEngine;

public abstract class ASteinDebugerBase
{
	public abstract SteinDebugerType DebugerType { get; }

	public abstract void DrawDebuger();

	protected static System.Text.StringBuilder logBuilder = new System.Text.StringBuilder();
	protected static string logStr;

	public static string debugLog
	{
		get
		{
			return logStr;
		}
	}

	public static void Log(string log)
	{
		logStr = log;
	}


}
