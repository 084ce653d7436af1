	/// <summary>
	/// Stored as the byte in ItemData.type and matched in AItem.GetItem.
	/// </summary>
	public enum ItemType {
		CONSUMABLE = 0, //消耗品
		EQUIPMENT,		//装备
		SCROLL,			//卷轴
		SOUL_STONE,		//宝石
		FRAGMENT,		//碎片
		HUNTINGARM,
    }
