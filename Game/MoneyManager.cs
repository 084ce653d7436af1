/*
 * Tracks the player's balances, one GameRoleMoney per currency kind, and notifies registered
 * listeners when an amount is set, added or spent. InitManager must run before use to create the
 * five records; UpdateMoney, CostMoney and PurchaseMoney do nothing for a kind that has no record.
 * Listeners receive the kind and its new total, not the change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// value is the balance after the change.
/// </summary>
public delegate void MoneyValueChangeDele(MoneyType type, int value);

public class MoneyManager  {

	public const string MONEY_SPRITE_NAME_GOLD = "icon_diamond";
	public const string MONEY_SPRITE_NAME_COIN = "icon_coin";
	public const string MONEY_SPRITE_NAME_ARENA = "icon_coin_arena";
	public const string MONEY_SPRITE_NAME_EXPEDITION = "icon_coin_expd";
	public const string MONEY_SPRITE_NAME_BROTHER = "icon_coin_guide";

	Dictionary<MoneyType, GameRoleMoney> moneyMap = new Dictionary<MoneyType, GameRoleMoney>();
	/// <summary>
	/// Private, so outside code can only subscribe or unsubscribe through the two methods below and
	/// cannot raise it.
	/// </summary>
	private event MoneyValueChangeDele moneyValueChangeEvent;

	public void AddMoneyValueChangeEvent(MoneyValueChangeDele method)
	{
		moneyValueChangeEvent += method;
	}

	public void RemoveMoneyValueChangeEvent(MoneyValueChangeDele method)
	{
		moneyValueChangeEvent -= method;
	}


    public MoneyManager()
    {
        
    }

	/// <summary>
	/// Dictionary.Add throws on a key that is already present, so this must run only once per
	/// manager.
	/// </summary>
	public void InitManager()
	{
		moneyMap.Add(MoneyType.Coin, new GameRoleMoney(MoneyType.Coin, MONEY_SPRITE_NAME_COIN));
		moneyMap.Add(MoneyType.Gold, new GameRoleMoney(MoneyType.Gold, MONEY_SPRITE_NAME_GOLD));
		moneyMap.Add(MoneyType.Arena, new GameRoleMoney(MoneyType.Arena, MONEY_SPRITE_NAME_ARENA));
		moneyMap.Add(MoneyType.Expedition, new GameRoleMoney(MoneyType.Expedition, MONEY_SPRITE_NAME_EXPEDITION));
		moneyMap.Add(MoneyType.BrotherCoin, new GameRoleMoney(MoneyType.BrotherCoin, MONEY_SPRITE_NAME_BROTHER));
	}

	/// <summary>
	/// An unknown kind gives an empty string.
	/// </summary>
	public string GetMoneySpriteName(MoneyType type)
	{
		switch (type)
		{
			case MoneyType.Coin:
				return MONEY_SPRITE_NAME_COIN;
			case MoneyType.Arena:
				return MONEY_SPRITE_NAME_ARENA;
			case MoneyType.BrotherCoin:
				return MONEY_SPRITE_NAME_BROTHER;
			case MoneyType.Expedition:
				return MONEY_SPRITE_NAME_EXPEDITION;
			case MoneyType.Gold:
				return MONEY_SPRITE_NAME_GOLD;
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Overwrites the amount and notifies even when it is unchanged; unknown kinds are ignored
	/// silently.
	/// </summary>
	public void UpdateMoney(MoneyType type, int value)
	{
		if (moneyMap.ContainsKey(type))
		{
			moneyMap[type].money = value;
			DisPatchEvent(type, value);
		}
	}

	public GameRoleMoney GetMoneyByType(MoneyType type)
	{
		if(moneyMap.ContainsKey(type))
		{
			return moneyMap[type];
		}
		return null;
	}

	/// <summary>
	/// -1 marks a kind with no record.
	/// </summary>
	public int GetMoneyValueByType(MoneyType type)
	{
		if (moneyMap.ContainsKey(type))
		{
			return moneyMap[type].money;
		}
		return -1;
	}
        
	/// <summary>
	/// Example: balance 100 and need 100 gives true; a kind with no record reads -1, so it passes
	/// only when need is -1 or less.
	/// </summary>
	public bool HaveEnoughMoney(MoneyType type,int need){
		int num = GetMoneyValueByType (type);
		if (num >= need){
			return true;
		}
		else{
			return false;
		}
	}

	public int GetPayTimesByType(MoneyType type)
	{
		if (moneyMap.ContainsKey(type))
		{
			return moneyMap[type].payTimes;
		}
		return -1;
	}

	/// <summary>
	/// For a known kind, adds the value and sends the new total; otherwise it creates a record with
	/// the kind's sprite name.
	/// </summary>
	public void AddMoney(MoneyType type, int value)
	{
		if(moneyMap.ContainsKey(type))
		{
			moneyMap[type].money += value;
			DisPatchEvent(type, moneyMap[type].money);
		}
		else{
			moneyMap.Add(type, new GameRoleMoney(type, GetMoneySpriteName(type)));
		}
	}

	/// <summary>
	/// Subtracts the value and sends the new total to listeners.
	/// </summary>
	public void CostMoney(MoneyType type, int value)
	{
		if (moneyMap.ContainsKey(type))
		{
			moneyMap[type].money -= value;
			DisPatchEvent(type, moneyMap[type].money);
		}
	}

	/// <summary>
	/// Counts purchases, one by default, and raises no event.
	/// </summary>
	public void PurchaseMoney(MoneyType type, int value = 1)
	{
		if (moneyMap.ContainsKey(type))
		{
			moneyMap[type].payTimes += value;
		}
	}

	private void DisPatchEvent(MoneyType moneyType, int value)
	{
		if (moneyValueChangeEvent != null)
		{
			moneyValueChangeEvent(moneyType, value);
		}
	}
       
}
