/*
 * Data for one sweep result row; messageType decides which fields DropInfoItem reads.
 */
using System.Collections.Generic;

public class SweepMessageInfo
{
	public enum SweepMessageType
	{
		BattleReward,
		Complete,
		Bonus
	}

	public SweepMessageInfo.SweepMessageType messageType;

	public byte sweepType;

	public int _index;

	public int _coins;

	public int _joinTimes;

	public int _plotID;

	public Dictionary<int, int> dropList;
}
