/*
 * Reports each distinct error text to the server once, as message 80 carrying one UTF string,
 * while still writing every occurrence to the Unity error log. The dedupe list is static and never
 * cleared, so a text repeated later in the session is logged but not sent again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 异常上报
/// </summary>
public class ExceptionCollector
{
    private static List<string> exceptionStringList = new List<string>();

    /// <summary>
    /// 异常信息定义
    /// </summary>
    public const short CLIENT_EXCEPTION_MESSAGE = 80;

    protected static void SendExceptionMessage(string exStr)
    {
        MessageBase msg =  NetworkManager.GetInstance().GetMessage(CLIENT_EXCEPTION_MESSAGE);
        msg.writeUTF(exStr);
        NetworkManager.GetInstance().SendMessage(msg);
    }

    protected static void InternalCollect(string msgstr)
    {
        if (exceptionStringList.Contains(msgstr))
        {
            return;
        }

        exceptionStringList.Add(msgstr);
        SendExceptionMessage(msgstr);
    }

    public static void CollectException(Exception e)
    {
        Debug.LogError("CollectException [" + e.ToString() + "]");
        InternalCollect(e.ToString());
    }


    public static void CollectErrorMessage(string msgStr)
    {
        if (string.IsNullOrEmpty(msgStr))
        {
            return;
        }
        Debug.LogError(msgStr);
        InternalCollect(msgStr);
    }
}
