/*
 * Bridges Unity code to native iOS functions linked into the app and logs string messages coming
 * back. Static wrappers forward to the imported natives, while ProcessIosMessage parses a message,
 * branches on its command id and logs the payload.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#region IosInterface
public class IosInterface : MonoBehaviour
{
	/// <summary>
	/// "__Internal" binds these externs to symbols linked into the app binary rather than to a
	/// separate library.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void CallFromUnityTest2(int inInt);

	[DllImport("__Internal")]
	private static extern void CallFromUnityTest3();

	[DllImport("__Internal")]
	private static extern void DebugPrintPaths();

	[DllImport("__Internal")]
	private static extern void RequestAppVersion();

	public static void TestCallIosFunc2()
	{
		CallFromUnityTest2(555);
	}

	public static void TestCallIosFunc3()
	{
		CallFromUnityTest3();
	}

	public static void DebugPrintIosPahts()
	{
		DebugPrintPaths();
	}


	public static void RequestAppBundleVersion()
	{
		RequestAppVersion();
	}

	private void ProcessIosMessage(string msgStr)
	{
		Debug.Log("ProcessIosMessage["+msgStr+"]");
		IosMessage msg = new IosMessage(msgStr);
		// Id 0 reads a UTF string and 111 reads an int; any other id only logs a warning.
		switch(msg.commandId)
		{
			case 0:
				Debug.Log("ProcessIosMessage["+msg.commandId+"] tmpInd["+msg.readUTF()+"]");
				break;
				
			case 111:
				int tmpInd = msg.readInt();
				Debug.Log("ProcessIosMessage tmpInd["+tmpInd+"]");
				break;

			default:
				Debug.LogWarning("Unprocessed IOS message ["+msg.commandId+"]");
				break;
		}
	}
}
#endregion
