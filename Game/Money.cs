/*
 * Currency kinds and a per-kind balance record; Init reads the amount and then the purchase count
 * from a message.
 */
using UnityEngine;

public enum MoneyType : byte {
	Gold = 1,
	Coin = 2,
	Arena = 3,
	Expedition = 4,
	BrotherCoin = 5
}

public class GameRoleMoney
{
	public MoneyType moneyType;
	public int money;
	public int iconId;
	public string spriteName;
	public int payTimes;

	public GameRoleMoney(MoneyType type, string spriteName)
	{
		moneyType = type;
		this.spriteName = spriteName;
	}


	public void Init(TcpMessage message)
	{
		money = message.readInt();
		payTimes = message.readInt();
	}

	/// <summary>
	/// Inclusive: a balance equal to the need is enough.
	/// </summary>
	public bool IsEnough(int need)
	{
		return money >= need;
	}
}
