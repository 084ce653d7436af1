/*
 * Declares the network event kinds and the NetworkEventDele callback, which gets an event kind and
 * a text message.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine; 

public delegate void NetworkEventDele(NetworkEventType eventType, string message);

public enum NetworkEventType
{
    None,
    SecurityError,
    TcpInitError,
    ReceiveError,
    MissConnection,
    SendError,
    BeginWaiting,
    EndWaiting,
    ShowTextAlert,
    ReConnect,
    Network_ReceiveMessage,
    NETWORK_ERROR,
}
