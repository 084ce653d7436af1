/*
 * Keeps per-user footprint states in one hex-string file under the player document path. TryInit
 * reads the file once into a dictionary keyed by user UID. SetCurUser selects or creates the
 * current user's footprint and subscribes to its update event. Each update then rewrites the whole
 * file through InternalSave, every user included.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserFootprintHelper : MonoBehaviour
{
	#region fields

	private const string UserFootprintFileName = "UserFootprint";

	/// <summary>
	/// Keyed by UID. It holds every user read from the file or added in this session.
	/// </summary>
	protected static Dictionary<string, UserFootprint> dataDic = new Dictionary<string, UserFootprint>();
	protected static bool _inited = false;

	protected static UserFootprint curUserFootprint;

	#endregion

	#region api
	/// <summary>
	/// A missing or empty file leaves the dictionary as it is, and _inited is still set, so the
	/// file is not read again. A UID that appears twice makes Add throw before _inited is set.
	/// </summary>
	public static void TryInit()
	{
		if (_inited)
		{
			return;
		}

		string dataStr = SteinFileUtils.ReadStringFromFile(SteinResUrlUtils.PlayerDocPathRoot + "/" + UserFootprintFileName);

		if (!string.IsNullOrEmpty(dataStr))
		{
			HexStrMessage data = new HexStrMessage();
			data.SetData(dataStr);

			dataDic.Clear();

			int num = data.readInt();
			for (int i = 0; i < num; i++)
			{
				// The UID is read here, and the constructor continues reading from the same
				// message. The read order has to mirror what InternalSave writes.
				UserFootprint footprint = new UserFootprint(data.readUTF(), data);
				dataDic.Add(footprint.userUID, footprint);
			}
		}
		_inited = true;
	}

	/// <summary>
	/// A new user is saved at once, so the file lists them before any footprint is set.
	/// </summary>
	public static void SetCurUser(string uid)
	{
		TryInit();

		if (dataDic.ContainsKey(uid))
		{
			SetCurFootprint(dataDic[uid]);
		}
		else
		{
			SetCurFootprint(new UserFootprint(uid));
			dataDic.Add(uid, curUserFootprint);

			InternalSave();
		}
	}

	/// <summary>
	/// Requires SetCurUser first. Saving happens through the footprint's update event, not here.
	/// </summary>
	public static void SetFootprint(UserFootprintType footprint)
	{
		if (curUserFootprint == null)
		{
			Debug.LogError("curUserFootprint is null");
			return;
		}

		curUserFootprint.SetFootprint(footprint);
	}

	/// <summary>
	/// Returns false when no user is selected.
	/// </summary>
	public static bool IsComplete(UserFootprintType footprint)
	{
		if (curUserFootprint == null)
		{
			return false;
		}

		return curUserFootprint.IsComplete((short)footprint);
	}
	#endregion

	#region Helper
	/// <summary>
	/// Unsubscribing the previous footprint means only the current user's updates trigger saves.
	/// </summary>
	protected static void SetCurFootprint(UserFootprint footprint)
	{
		if (curUserFootprint != null)
		{
			curUserFootprint.OnFootprintUpdate -= HandleOnFootprintUpdate;
		}

		curUserFootprint = footprint;
		curUserFootprint.OnFootprintUpdate += HandleOnFootprintUpdate;

	}

	private static void HandleOnFootprintUpdate()
	{
		InternalSave();
	}

	/// <summary>
	/// Layout: user count, then for each user the UID string, the number of states and each state
	/// as a short. The whole file is rewritten each time.
	/// </summary>
	protected static void InternalSave()
	{
		HexStrMessage message = new HexStrMessage();
		message.InitAsSendMessage();

		message.writeInt(dataDic.Count);
		foreach (KeyValuePair<string, UserFootprint> pair in dataDic)
		{
			message.writeUTF(pair.Key);

			message.writeInt(pair.Value.stateArray.Count);
			for (int i = 0; i < pair.Value.stateArray.Count; i++)
			{
				message.writeShort(pair.Value.stateArray[i]);
			}
		}

		SteinFileUtils.WriteStringToFile(SteinResUrlUtils.PlayerDocPathRoot + "/" + UserFootprintFileName, message.ToHexString());
	}
	#endregion
}
