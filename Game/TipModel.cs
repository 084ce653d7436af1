/*
 * Static, lazily created holders for tip data, one for each tip kind. Each getter creates its
 * instance on first access and returns that same instance afterwards, so all callers read and
 * change one shared object per kind. Each data class presets Type to its matching TipType and
 * AnchorPos to (0, 0, -1).
 */
using UnityEngine;
using System;

public class TipModel 
{
    /// <summary>
    /// Never returns null; the first call creates the instance.
    /// </summary>
    public static TextTipData CurTextTipData
	{
		get
		{
			if (_textTipData == null)
			{
                _textTipData = new TextTipData();
			}

			return _textTipData;
		}
	}

    public static ItemTipData CurItemTipData
	{
		get
		{
            if (_itemTipData == null)
			{
                _itemTipData = new ItemTipData();
			}

            return _itemTipData;
		}
	}

    public static HeroTipData CurHeroTipData
    {
        get
        {
            if (_heroTipData == null)
            {
                _heroTipData = new HeroTipData();
            }

            return _heroTipData;
        }
    }

    public static ItemRwardTipData CurItemRewardTipData
    {
        get
        {
            if (_itemRwardTipData == null)
            {
                _itemRwardTipData = new ItemRwardTipData();
            }

            return _itemRwardTipData;
        }
    }

    private static TextTipData _textTipData;
    private static ItemTipData _itemTipData;
	private static HeroTipData _heroTipData;
	private static ItemRwardTipData _itemRwardTipData;

	public class TextTipData
	{
		public string Text
		{
			get;
			set;
		}

		public TipType Type=TipType.Text;

		/// <summary>
		/// The z value of -1 is the default until a caller sets a position.
		/// </summary>
		public Vector3 AnchorPos = new Vector3(0, 0, -1);

		public UIWidget.Pivot pivot;

		public bool IsArrowBg=false;
	}

    public class ItemTipData
	{
        public TipType Type = TipType.Item;
        public Vector3 AnchorPos = new Vector3(0, 0, -1);
        public UIWidget.Pivot pivot;
        public object Data;
	}

    public class HeroTipData
	{
        public TipType Type = TipType.Hero;
        public Vector3 AnchorPos = new Vector3(0, 0, -1);
        public UIWidget.Pivot pivot;
		public object Data;
	}

    public class ItemRwardTipData
	{
		public TipType Type = TipType.ItemReward;
		public Vector3 AnchorPos = new Vector3(0, 0, -1);
        public UIWidget.Pivot pivot;
		public string Name = string.Empty;
		public string Des = string.Empty;
		public ItemData[] ItemDatas;
        public bool NeedMask=false;
        public int[] ItemIds;
	}

	/// <summary>
	/// Values start at 1, so default(TipType), which is 0, matches no member.
	/// </summary>
	public enum TipType
	{
		Text = 1,
        Item = 2,
		Hero = 3,
        ItemReward = 4,
	}
}
