/*
 * Turns reward descriptions from network messages or config strings into IReward objects for
 * display. Reward is a singleton factory that reads (type, item id, count) triples, resolves
 * negative counts through the current VIP data and picks the IReward class from the reward type.
 * RewardItem wraps an item looked up by id and HeroReward wraps a hero. The RewardValue subclasses
 * hold plain amounts, shown either as a sprite with a size or as a text title.
 */
using System;
using UnityEngine;

public class Reward
{
    private static Reward _instance;

    public static Reward GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Reward();
        }
        return _instance;
    }

    /// <summary>
    /// Item kinds get RewardItem; currencies and points get SpriteTitleValueReward with itemId
    /// ignored; Hero gets HeroReward and Exp gets StringTitleValueReward. Any other type returns
    /// null, which the list readers store as is.
    /// </summary>
    public IReward CreateReward(RewardID type, int itemId, int num)
    {
        IReward reward = null;

        switch (type)
        {
            case RewardID.Consumable:
            case RewardID.Outfit:
            case RewardID.Scroll:
            case RewardID.SoulStone:
            case RewardID.Fragment:
                reward = new RewardItem(type, itemId, num);
                break;
            case RewardID.Gold:
            case RewardID.Qd_Gold:
            case RewardID.Charge_Gold:
            case RewardID.Main_Gold:
            case RewardID.Coin:
            case RewardID.LongLin_Bi:
            case RewardID.DouJiao_Bi:
            case RewardID.Body_Power:
            case RewardID.Skill_Point:
                reward = new SpriteTitleValueReward(type, num);
                break;
            case RewardID.Hero:
                reward = new HeroReward(type, itemId, num);
                break;
			case RewardID.Exp:
				reward = new StringTitleValueReward(type, num);
				break;
        }
        return reward;
    }

	public IReward[] RreadRewardList( MessageBase message )
	{
		// Layout: sbyte entry count, then per entry sbyte type, int item id and int count, so one
		// list holds at most 127 entries.
		var num = message.readSbyte();
		IReward[] rewards = new IReward[ num ];
		for( int i = 0 ; i < num ; ++i )
		{
			var type = (RewardID)(message.readSbyte());
			var itemId = message.readInt();
			var count = ParseRewardNum( message.readInt() );
			rewards[ i ] = CreateReward( type, itemId, count );
		}
		return rewards;
	}

	/// <summary>
	/// Same triples as text: entries split by splitOut, fields by splitIn, as type, itemId, count.
	/// Null or empty input returns null, and a non-number or missing field makes Parse or the index
	/// throw.
	/// </summary>
	public IReward[] ParseRewardList( string str, char splitOut, char splitIn )
	{
		if( str == null || str.Equals( string.Empty ) ) return null;

		var strArr = str.Split( splitOut );
		var rewarArr = new IReward[ strArr.Length ];
		for( int i = 0 ; i < strArr.Length ; ++i )
		{
			var arr = strArr[ i ].Split( splitIn );

			var type = (RewardID)(sbyte.Parse( arr[ 0 ] ));
			var itemId = int.Parse( arr[ 1 ] );

			var count = ParseRewardNum( int.Parse( arr[ 2 ] ) );
			rewarArr[ i ] = CreateReward( type, itemId, count );
		}
		return rewarArr;
	}

	/// <summary>
	/// A negative count names a VIP function: -505 returns the current VIP data's max count for
	/// function 505, or 0 when there is no VIP data. Zero and positive counts pass through
	/// unchanged.
	/// </summary>
	private int ParseRewardNum( int num )
	{
		if( num >= 0 ) return num;

		var vipFunId = -num;
		GameUserVipData userVipData = VIP.GetInstance().CurVipData;
		if( userVipData != null )
		{
			return userVipData.GetMaxCount( vipFunId );
		}

		return 0;
	}

	/// <summary>
	/// Reads nothing: returns three Gold rewards of 100 each, the item id being unused for Gold.
	/// </summary>
	public IReward[] RreadRewardList_Test()
	{
		sbyte num = 3;
		IReward[] rewards = new IReward[ num ];
		for( int i = 0 ; i < num ; ++i )
		{
			var type = RewardID.Gold;
			var itemId = 1000;
			var count = 100;
			rewards[ i ] = CreateReward( type, itemId, count );
		}
		return rewards;
	}
}

/// <summary>
/// Base for amount-only rewards, whose subclasses override IconName and iconSize or TitleName; Type
/// defaults to Value.
/// </summary>
public abstract class RewardValue : IReward
{
    protected int _num;
    protected RewardType _type = RewardType.Value;
    protected RewardID _rewardId = RewardID.None;

    public RewardValue(RewardID rId, int num)
    {
        this._rewardId = rId;
        this._num = num;
    }

    public RewardType Type
    {
        get { return this._type; }
    }

    public RewardID RewardId
    {
        get { return this._rewardId; }
    }

    public virtual int IconId
    {
        get { return 0; }
    }

    public virtual string IconName
    {
        get
        {
            return string.Empty;
        }
    }

    public virtual Vector2 iconSize
    {
        get { return Vector2.zero; }
    }

    public virtual string TitleName
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// A reward is drawn as an icon exactly when it has no title, so overriding TitleName switches
    /// it to text.
    /// </summary>
    public bool IsIcon
    {
        get { return string.IsNullOrEmpty(this.TitleName); }
    }

    /// <summary>
    /// The base IconId is 0, so this is false unless a subclass overrides IconId.
    /// </summary>
    public bool IsUseIconId
    {
        get { return this.IconId > 0; }
    }

    public int Num
    {
        get { return this._num; }
    }
}

public class RewardItem : IReward
{
    protected RewardType _type;
    protected ItemData _item;
    protected int _num;
    protected RewardID _rewardId = RewardID.None;

    /// <summary>
    /// Item id -1 skips the lookup, leaving the item null so IconId gives 0 and ItemName an empty
    /// string.
    /// </summary>
    public RewardItem(RewardID rId, int itemId, int num)
    {
        this._rewardId = rId;
        this._num = num;
        if (itemId != -1)
        {
            this._item = ItemDataForm.GetInstance().GetData(itemId);
        }
    }

    public RewardType Type
    {
        get { return this._type; }
    }

    public RewardID RewardId
    {
        get { return this._rewardId; }
    }

    public int IconId
    {
        get { return this._item == null ? 0 : this._item.icon; }
    }

    public string IconName
    {
        get
        {
            return string.Empty;
        }
    }

    public Vector2 iconSize
    {
        get { return Vector2.zero; }
    }

    public string TitleName
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// TitleName is always empty here, so an item reward is always an icon.
    /// </summary>
    public bool IsIcon
    {
        get { return string.IsNullOrEmpty(this.TitleName); }
    }

    public bool IsUseIconId
    {
        get { return this.IconId > 0; }
    }

    public ItemData Item
    {
        get { return this._item; }
    }


    public int Num
    {
        get { return this._num; }
    }

    public string ItemName
    {
        get { return this._item == null ? string.Empty : this._item.goodsName; }
    }
}

public class SpriteTitleValueReward : RewardValue
{
    public SpriteTitleValueReward(RewardID rId, int value)
        : base(rId, value)
    {
    }

    public override string IconName
    {
        get { return this.GetSpriteName(); }
    }

    public override Vector2 iconSize
    {
        get { return this.GetIconSize(); }
    }

    /// <summary>
    /// Skill_Point and any id not listed keep an empty sprite name, and GetIconSize likewise leaves
    /// them at Vector2.zero.
    /// </summary>
    private string GetSpriteName()
    {
		string result = string.Empty;
        switch (this._rewardId)
        {
            case RewardID.Gold://钻石(绑)
            case RewardID.Qd_Gold:
            case RewardID.Charge_Gold://钻石(充)
            case RewardID.Main_Gold:
				result = "icon_diamond";
				break;
            case RewardID.Coin:
				result = "icon_coin";
				break;
            case RewardID.LongLin_Bi:
            case RewardID.DouJiao_Bi:
				result = "icon_coin_expd";
                break;
            case RewardID.Body_Power:
				result = "icon_energy";
                break;
            case RewardID.Skill_Point:
				break;
        }
		return result;
    }

    /// <summary>
    /// Sizes follow the same grouping as the sprite names; the two coin kinds and Body_Power share
    /// 40 by 40.
    /// </summary>
    private Vector2 GetIconSize()
    {
        Vector2 size = Vector2.zero;
        switch (this._rewardId)
        {
            case RewardID.Gold://钻石(绑)
            case RewardID.Qd_Gold:
            case RewardID.Charge_Gold://钻石(充)
            case RewardID.Main_Gold:
                size = new Vector2(43, 35);
                break;
            case RewardID.Coin:
                size = new Vector2(44, 35);
                break;
            case RewardID.LongLin_Bi:
            case RewardID.DouJiao_Bi:
                size = new Vector2(40, 40);
                break;
            case RewardID.Body_Power:
                size = new Vector2(40, 40);
                break;
            case RewardID.Skill_Point:
                break;
        }
        return size;
    }
}

public class StringTitleValueReward : RewardValue
{
    public StringTitleValueReward(RewardID rId, int value)
        : base(rId, value)
    {
    }

    public override string TitleName
    {
        get { return this.GetTitleName(); }
    }

    /// <summary>
    /// Only Exp gets a title; for any other id the title is empty and IsIcon turns true again.
    /// </summary>
    private string GetTitleName()
    {
		string res = string.Empty;
        switch (this._rewardId)
        {

            case RewardID.Exp:
                res = "Exp";
                break;
        }
        return res;
    }
}

public class HeroReward : IReward
{
    public HeroData heroData;
    private int _num;

    /// <summary>
    /// The type argument is not stored; RewardId always reports Hero.
    /// </summary>
    public HeroReward(RewardID type, int heroId, int num)
    {
        this.heroData = GameHeroDataForm.GetInstance().GetData(heroId);
        this._num = num;
    }

    public RewardType Type
    {
        get { return RewardType.None; }
    }

    public RewardID RewardId
    {
        get { return RewardID.Hero; }
    }

    public int IconId
    {
        get { return heroData.heroHeadId; }
    }

    public string IconName
    {
        get
        {
            return string.Empty;
        }
    }

    public Vector2 iconSize
    {
        get { return Vector2.zero; }
    }

    /// <summary>
    /// Both flags are fixed true, so a hero reward is always an icon drawn from heroHeadId.
    /// </summary>
    public bool IsIcon
    {
        get { return true; }
    }

    public bool IsUseIconId
    {
        get { return true; }
    }

    public string TitleName
    {
        get
        {
            return string.Empty;
        }
    }

    public int Num
    {
        get { return this._num; }
        set { this._num = value; }
    }
}
