/*
 * Holds network constants and chooses the authorisation server address. HttpAddress maps the
 * configured server type to a host:port constant, or to a locally configured address, and wraps it
 * in an http URL with the servlet path. SessionId returns a new session number on every read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 网络配置
/// </summary>
public class NetworkConfig
{
    public enum MessageType
    {
        OfflineMessage,//离线（录像）消息
        OfflineAuthMessage,

        TcpMessage,//TCP消息
        WWWMessage,//WWW消息
        VirtualServerMessage,//虚拟服务器消息（无限循环 服务器需要在服务器端初始化client）
        VirtualServerAuthMessage,//使用该类型无需账号登录

        HttpMessage,//HTTP消息
        AckTcpMessage,//TCP消息（有ACK确认）
    }

    /// <summary>
    /// Messages sent without waiting for the server's echo (the same ids as set again on the way
    /// back to the main menu).
    /// </summary>
    public enum TcpMsgId
    {
        /// <summary>
        /// The values are taken from MessageCommands, so these names stay tied to those command
        /// ids.
        /// </summary>
        BSPointPray = MessageCommands.PHONE_INFO,
        ACardTakeOver = MessageCommands.GAME_PLAYER_PROCESS,
        ACardPray = MessageCommands.CLIENT_EXCEPTION_MESSAGE,
    }

    /// <summary>
    /// Authorisation uses WWW messages, and game commands use acknowledged TCP messages.
    /// </summary>
    public const MessageType AutherMessageType = MessageType.WWWMessage;
    public const MessageType CommandMessageType = MessageType.AckTcpMessage;

    #region URL
    public const string DEV_INTERNAL_HTTP = "10.1.9.179:8080";
    public const string DEV_EXTERNAL_HTTP = "203.0.113.10:8080";
    public const string DEMO_INTERNAL_HTTP = "10.1.9.179:9080";
    public const string DEMO_EXTERNAL_HTTP = "203.0.113.10:9080";

    public const string DEV_CHEN_LIANG_HTTP = "10.1.8.15:8080";
    public const string DEV_WANG_YANG_HTTP = "10.1.8.36:8080";
    public const string DEV_CHEN_GUI_HUA_HTTP = "10.1.8.11:8080";

    public const string TEST_RUN_EXTERNAL_HTTP = "203.0.113.20:12888";

    //服务器一
    public const string GERMANY_HTTP = "auth-eu.example:12888";

    //服务器零
    public const string GERMANY_0_HTTP = "203.0.113.30:12888";

    public const string NORTH_AMERICA_HTTP = "auth-na.example:12888";
    #endregion
    public static readonly List<int> IgnoreEcryptionMessages = new List<int>();

    public static AuthorizeServerType AuthorizeServer;

    public static string HttpAddress
    {
        get
        {
            string tempString = string.Empty;
            // The server choice is read from SteinGameConfiger on every access, not from the
            // AuthorizeServer field declared above.
            switch (SteinGameConfiger.GetInstance().AuthorizeServer)
            {
                case AuthorizeServerType.Local:
                    tempString = SteinGameConfiger.GetInstance().localServerAddress;
                    break;
                case AuthorizeServerType.DevInternal:
                    tempString = DEV_INTERNAL_HTTP;
                    break;
                case AuthorizeServerType.DevExternal:
                    tempString = DEV_EXTERNAL_HTTP;
                    break;
                case AuthorizeServerType.DemoInternal:
                    tempString = DEMO_INTERNAL_HTTP;
                    break;
                case AuthorizeServerType.DemoExternal:
                    tempString = DEMO_EXTERNAL_HTTP;
                    break;
                case AuthorizeServerType.DevWelsaLor:
                    tempString = DEV_CHEN_LIANG_HTTP;
                    break;
                case AuthorizeServerType.DevGarraTec:
                    tempString = DEV_WANG_YANG_HTTP;
                    break;
                case AuthorizeServerType.TestRunExternal:
                    tempString = TEST_RUN_EXTERNAL_HTTP;
                    break;
                case AuthorizeServerType.DevTordeRia:
                    tempString = DEV_CHEN_GUI_HUA_HTTP;
                    break;
                case AuthorizeServerType.Germany:
                    tempString = GERMANY_HTTP;
                    break;
                case AuthorizeServerType.Germany0:
                    tempString = GERMANY_0_HTTP;
                    break;
                case AuthorizeServerType.NorthAmerica:
                    tempString = NORTH_AMERICA_HTTP;
                    break;
            }
            // The host goes between the http scheme and the /clientServlet path; when no case
            // matches, the host part is empty.
            return string.Format("http://{0}/clientServlet", tempString);
        }
    }

    /// <summary>
    /// Bytes per new send buffer (16 × 1024 = 16384). Because this is a mutable static, a change
    /// applies only to buffers allocated afterwards.
    /// </summary>
    public static int MessageBodySize = 16 * 1024;

    private static short _sessionId = 0;

    /// <summary>
    /// Every read advances the counter, so read it once per message. The first read starts from a
    /// random value in [0, 32767), since Random.Range with ints excludes the maximum. Later reads
    /// return the previous value plus one, modulo 32767. Example: after 32766 the result is 32767 %
    /// 32767 = 0, and the next read draws a new random start.
    /// </summary>
    public static short SessionId
    {
        get
        {
            if (_sessionId == 0)
            {
                _sessionId = (short)UnityEngine.Random.Range(0, short.MaxValue);
            }

            if (_sessionId + 1 > short.MaxValue)
            {
                _sessionId = 1;
            }

            _sessionId = (short)((_sessionId + 1) % short.MaxValue);

            return _sessionId;
        }
    }
}
