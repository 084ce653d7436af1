/*
 * Describes one login server. Init splits a comma-separated message string into address, port, id,
 * flags, name and status, and any parse error is logged instead of thrown, so fields set before
 * the failure stay in place.
 */
using System;
using UnityEngine;

public class ServerData
{
	public enum ServerStatus : byte
	{
		HIDDEN = 0,
		NOLMAL,
		HOT,
		FULL,
		MAINTAIN
	}

	public short id;
	public string name;
	public string ip;
	public short port;
	public ServerStatus status;
	public int orderIndex;
	public bool isRecommand;
	public long openTime;
	public long startTime;
	public int onlinePlayerNum;
	public bool isNew;

	public bool haveRole;
	public string roleName;
	public short roleLevel;

	public ServerData()
	{
	}

	public void Init(MessageBase message)
	{
		try
		{
			// RemoveEmptyEntries drops empty fields, so one empty value shifts every later field
			// one place left.
			string[] paras = message.readUTF().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (paras.Length != 8)
			{
				Debug.LogError("Message string array length [" + paras.Length + "] is not valid!");
			}

			ip = paras[0];
			port = short.Parse(paras[1]);
			id = short.Parse(paras[2]);
			isNew = ByteStrToBoolean(paras[3]);
			name = paras[4];
			status = (ServerStatus)byte.Parse(paras[5]);
			isRecommand = ByteStrToBoolean(paras[6]);
			haveRole = ByteStrToBoolean(paras[7]);
		}
		catch (System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	protected bool ByteStrToBoolean(string str)
	{
		// Text that parses to 1 is true and any other byte is false; text that is not a byte
		// throws into Init's catch.
		return byte.Parse(str) == 1 ? true : false;
	}

	public void Print()
	{
		Debug.Log(name + ip);
	}
}
