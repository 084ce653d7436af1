/*
 * Builds three arena popups and the reward cells they reuse: a rank list, a rules panel, a bracket
 * row, and a single reward cell. Each class picks up its widgets in OnAutoWidgetAssebled, by
 * widget type and sometimes by GameObject name. InitUI or OnAdd then gives each container its item
 * prefab, and OnOpen or SetContentImpl fills it. Reward cells are drawn either as a currency
 * sprite with a number or as a goods frame, icon and count, based on RewardID. Rows are laid out
 * left to right using each cell's GetLayout, so a container's contents must be set before its
 * positions are computed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Popup on the SecondPopup layer that joins the UI stack but leaves the windows below it visible,
/// because HideStack is false.
/// </summary>
public class ArenaRankInfoUI : AStein2DUIBase
{
	public class ComponentName
	{
		public const string RankItem = "rank_info_item";
	}

	private SUIFactoryContainer _rankContainer;


	public override float Thickness
	{
		get
		{
			return 10f;
		}
	}

	public override SteinUILayer ownerLayer
	{
		get
		{
		    return SteinUILayer.SecondPopup;
		}
	}

	public override bool UseUIStack
	{
		get
		{
			return true;
		}
	}

	public override bool HideStack
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Nothing is assembled by hand here; the only field is set in OnAutoWidgetAssebled.
	/// </summary>
	protected override void ManualAssembleUI()
	{
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
	    SUIContainerWidget rankContainer;
		// Any container widget is taken as the rank container, so if several are assembled the
		// last one wins.
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Container:
			rankContainer = (widget as SUIContainerWidget);
			_rankContainer = rankContainer.container;
			break;
		}
	}

	protected override void InitUI()
	{
		// Relies on _rankContainer having been set during widget assembly; the prefab gets a
		// RankInfoItem component if it lacks one.
		_rankContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<RankInfoItem>(LoadGameObject("rank_info_item")));

	}

	public override void OnOpen(object param)
	{
		base.OnOpen(param);
		// The container is refilled from the manager's current rank list on every open.
		_rankContainer.SetContents(ArenaDataManager.GetInstance().rankList.ToArray());

		// The scroll view is found by child name each time and reset after the new rows are set,
		// so it starts at the beginning of the list.
		var scrollView = GetGameObjectInChildren("rank_info_scroll_view").GetComponent<UIScrollView>();
		scrollView.ResetPosition();
	}

	public override void OnClose(object param)
	{
		base.OnClose(param);
	}

	private void OnMaskClick()
	{
	}
}

/// <summary>
/// One row per reward bracket: a label showing the bracket id and an inner container of
/// ArenaRewardItem cells.
/// </summary>
public class ArenaRewardInfo : ASUIItemBase
{
	private const float itemOffset = 15f;
	private UILabel _rankLabel;
	private SUIFactoryContainer _rewardContainer;

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType,widget);
		// Only one label and one container are expected; for each type, the last assembled widget
		// wins.
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lableWidget = widget as SUILableWidget;
		    _rankLabel = lableWidget.lable;
			break;
		case DynamicUIControlData.WidgetType.Container:
			SUIContainerWidget rewardContainer = widget as SUIContainerWidget;
			_rewardContainer = rewardContainer.container;
			break;
		}
		
		
	}

	public override void OnAdd()
	{
		base.OnAdd();
        SetModule(SteinModuleId.Arena);
		// Setting the inner prefab here lets the container build reward cells once content
		// arrives.
		_rewardContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ArenaRewardItem>(LoadGameObject("reward_item")));
	}

    public override void SetContentImpl(object content)
    {
        // Null content leaves _content untouched, but content of another type sets _content to
        // null and shows nothing.
        if (content == null)
        {
            return;
        }

        var rewardData = content as ArenaRewardData;
        _content = rewardData;

        if (rewardData == null)
        {
            return;
        }

        ShowReward(rewardData);
    }

    private void ShowReward(ArenaRewardData rewardData)
    {
        _rankLabel.text = rewardData.id.ToString();

        // With no reward array, the label is updated but the container keeps whatever contents it
        // had before.
        if (rewardData.rewardArr == null)
        {
            return;
        }

        _rewardContainer.SetContents(rewardData.rewardArr);

        // The first cell keeps the position the container gave it, and each later cell sits at the
        // previous x plus 15 plus the previous cell's GetLayout().x. For example, previous x 0
        // with layout width 80 puts the next cell at x 95; y and z are unchanged.
        for (int index = 1; index < _rewardContainer.Count; index++)
        {
            var lastItem = _rewardContainer.GetItem(index - 1) as ArenaRewardItem;
            var item = _rewardContainer.GetItem(index) as ArenaRewardItem;
            item.transform.localPosition = lastItem.transform.localPosition + new Vector3(itemOffset + lastItem.GetLayout().x, 0f, 0f);
        }
    }

}

/// <summary>
/// A single reward cell, drawn as a currency sprite with a number or as a goods frame, icon and
/// count.
/// </summary>
public class ArenaRewardItem : ASUIItemBase
{
	public class ComponentName 
	{
		public const string NumericSprite = "numeric_icon";
		public const string GoodsFrame = "goods_quality_frame";
		public const string GoodsIcon = "goods_icon";
		public const string GoodsNumber = "goods_number";
		public const string NumericValue ="reward_number";
	}
	private UILabel _numericValue;
	private UILabel _goodsNumber;
	private UISprite _numericSprite;
	private UISprite _goodsFrame;
	private UIIcon _goodsIcon;

	private const float numberOffset = 5f;

	/// <summary>
	/// Kept so GetLayout can choose the same branch after SetContentImpl has run.
	/// </summary>
	private sbyte rewardType;

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lableWidget = widget as SUILableWidget;
			// Labels and sprites are matched by GameObject name against ComponentName; names that
			// do not match are ignored.
			switch (lableWidget.lable.name)
			{
				case ComponentName.NumericValue:
					_numericValue = lableWidget.lable;
					break;
				case ComponentName.GoodsNumber:
					_goodsNumber = lableWidget.lable;
					break;
			}
			break;
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
			switch (spriteWidget.sprite.name)
			{
				case ComponentName.GoodsFrame:
					_goodsFrame = spriteWidget.sprite;
					break;
				case ComponentName.GoodsIcon:
					// The goods icon is the UIIcon component on the sprite's GameObject, not the
					// sprite itself.
					_goodsIcon = spriteWidget.sprite.GetComponent<UIIcon>();
					break;
				case ComponentName.NumericSprite:
					_numericSprite = spriteWidget.sprite;
					break;
			}
			break;
		}
	}

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }

        var rewardItem = content as ArenaRewardItemData;
        _content = rewardItem;

        if (rewardItem == null)
        {
            return;
        }

        // Stored before drawing, because GetLayout reads it later when a parent lays out its
        // cells.
        rewardType = (sbyte) rewardItem.rewardType;
        Refresh(rewardItem);
        UpdatePosition(rewardItem.rewardType);
    }

    private void Refresh(ArenaRewardItemData rewardData)
	{
		// Currency types show the numeric sprite, with its name and size taken from the
		// ArenaProtocol maps keyed by type. Goods types show the frame instead. Any other type
		// changes nothing.
		switch (rewardData.rewardType)
		{
			case RewardID.Gold:
			case RewardID.Qd_Gold:
			case RewardID.Charge_Gold:
			case RewardID.Main_Gold:
			case RewardID.Coin:
			case RewardID.DouJiao_Bi:
			{
				NGUITools.SetActive(_numericSprite.gameObject , true);
				NGUITools.SetActive(_goodsFrame.gameObject , false);

				_numericValue.text = rewardData.number.ToString();
				_numericSprite.spriteName = ArenaProtocol.rewardSpriteNameMap[rewardData.rewardType];

				_numericSprite.width = (int)ArenaProtocol.rewardSpriteSizeMap[rewardData.rewardType].x;
				_numericSprite.height = (int)ArenaProtocol.rewardSpriteSizeMap[rewardData.rewardType].y;
				break;
			}
			case RewardID.Consumable:
			case RewardID.Outfit:
			case RewardID.Scroll:
			case RewardID.SoulStone:
			case RewardID.Fragment:
			{
				NGUITools.SetActive(_numericSprite.gameObject , false);
				NGUITools.SetActive(_goodsFrame.gameObject , true);
				// If the item id is not found, the frame, icon and count keep their previous
				// values.
				var previewItem = ItemDataForm.GetInstance().GetData(rewardData.id);
				if (previewItem != null)
				{
					_goodsFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(previewItem.type, previewItem.quality);
					_goodsIcon.IconID = previewItem.icon;
					// The count is prefixed with X, so 3 becomes X3.
					_goodsNumber.text = "X" + rewardData.number.ToString();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Puts the active number label to the right of the sprite at x = 5 plus the mapped sprite
	/// width, keeping its y. A width of 30 gives x 35.
	/// </summary>
	private void UpdatePosition(RewardID type)
	{
		switch (type)
		{
		case RewardID.Gold:
		case RewardID.Qd_Gold:
		case RewardID.Charge_Gold:
		case RewardID.Main_Gold:
		case RewardID.Coin:
		case RewardID.DouJiao_Bi:

			_numericValue.transform.localPosition = new Vector3(numberOffset + ArenaProtocol.rewardSpriteSizeMap[type].x , _numericValue.transform.localPosition.y , 0f);
			break;
		case RewardID.Consumable:
		case RewardID.Outfit:
		case RewardID.Scroll:
		case RewardID.SoulStone:
		case RewardID.Fragment:
			
			_goodsNumber.transform.localPosition = new Vector3(numberOffset + ArenaProtocol.rewardSpriteSizeMap[type].x , _goodsNumber.transform.localPosition.y , 0f);
			break;
		}
	}

	/// <summary>
	/// Returns the right edge of the active number label (its local x plus its width) as x, and the
	/// mapped sprite height as y. Parents use x as the cell width when spacing cells. A label at 35
	/// with width 40 gives 75. Types in neither group return the zero vector.
	/// </summary>
	public Vector3 GetLayout()
	{
		Vector3 layOut = new Vector3(0f, 0f, 0f);
		switch ((RewardID) rewardType)
		{
			case RewardID.Gold:
			case RewardID.Qd_Gold:
			case RewardID.Charge_Gold:
			case RewardID.Main_Gold:
			case RewardID.Coin:
			case RewardID.DouJiao_Bi:
			{
			    layOut.y = ArenaProtocol.rewardSpriteSizeMap[(RewardID) rewardType].y;
				layOut.x = _numericValue.transform.localPosition.x + _numericValue.width;
			}
			break;
			case RewardID.Consumable:
			case RewardID.Outfit:
			case RewardID.Scroll:
			case RewardID.SoulStone:
			case RewardID.Fragment:
			{
				layOut.y = ArenaProtocol.rewardSpriteSizeMap[(RewardID)rewardType].y;
				layOut.x = _goodsNumber.transform.localPosition.x + _goodsNumber.width;
			}
			break;
		}
		return layOut;
	}
}

/// <summary>
/// Rules popup: the player's own bracket title and rewards, a separator line, the rules text, and a
/// list of bracket rows, stacked vertically.
/// </summary>
public class ArenaRulesUI : AStein2DUIBase
{
	public class ComponentName
	{
		public const string MyRewardContainer = "reward_detail";
		public const string RewardTitle = "reward_title";
		public const string RulesDesc = "rules_desc_label";
		public const string RewardContainer = "reward_container";
		public const string ArenaRewardItem = "arena_rules_reward_item";
		public const string SeperateLine = "seperate_line";
		public const string RewardItem = "reward_item";
	}

	/// <summary>
	/// Caps the bracket row list at six entries.
	/// </summary>
	private const int MAX_DISPLAY_COUNT = 6;
	private const float itemOffset = 15f;

	private UILabel _rewardTitle;
	private UILabel _rulesDescLabel;
	private UISprite _seperateLine;

	private SUIFactoryContainer _dailyRewardContainer;
	private SUIFactoryContainer _myRewardContainer;

	public override float Thickness
	{
		get
		{
			return 10f;
		}
	}

	public override SteinUILayer ownerLayer
	{
		get
		{
			return SteinUILayer.SecondPopup;
		}
	}

	public override bool UseUIStack
	{
		get
		{
			return true;
		}
	}

	public override bool HideStack
	{
		get
		{
			return false;
		}
	}

	protected override void ManualAssembleUI()
	{
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType,widget);
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget lableWidget = widget as SUILableWidget;
			switch (lableWidget.lable.name)
			{
			case ComponentName.RulesDesc:
			{
				_rulesDescLabel = lableWidget.lable;
			}
				break;
			case ComponentName.RewardTitle:
			{
				_rewardTitle = lableWidget.lable;			
			}
				break;
			}
			break;
		case DynamicUIControlData.WidgetType.Container:
			SUIContainerWidget container = widget as SUIContainerWidget;
			switch (container.container.name)
			{
				case ComponentName.MyRewardContainer:
					_myRewardContainer = container.container;
					break;
				case ComponentName.RewardContainer:
					_dailyRewardContainer = container.container;
					break;
			}
			break;
		// Any sprite widget is taken as the separator line; the last one assembled wins.
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
			_seperateLine = spriteWidget.sprite;
			break;
		}

		
	}

	protected override void InitUI()
	{
        if (_dailyRewardContainer == null)
        {
            UnityEngine.Debug.Log("container is null");
        }
		// The bracket list builds ArenaRewardInfo rows, while the player's own rewards use
		// ArenaRewardItem cells directly.
		_dailyRewardContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ArenaRewardInfo>(LoadGameObject(ComponentName.ArenaRewardItem)));
		_myRewardContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ArenaRewardItem>(LoadGameObject(ComponentName.RewardItem)));
	}

	public override void OnOpen(object param)
	{
		base.OnOpen(param);

		// All content is rebuilt on every open.
		InitData();
	}

	public override void OnClose(object param)
	{
		base.OnClose(param);
	}

	/// <summary>
	/// Uses the first bracket, in the table's enumeration order, whose inclusive minRank to maxRank
	/// range contains myRank. If there is none, the own bracket's title and rewards are left out.
	/// </summary>
	private void InitData()
	{
		int rank = ArenaDataManager.GetInstance().myRank;
		ArenaRewardData rewardData = null;

		foreach (var item in GameArenaRewardDataForm.GetInstance().GetAll().Values)
		{
			if (rank <= item.maxRank && rank >= item.minRank)
			{
				rewardData = item;
				break;
			}
		}

	    if (rewardData != null)
	    {
			string rankRangeFormat = ManualLangCommon.GetString(33001);
			// The bracket bounds are passed as format arguments 0 and 1, so a bracket from 11 to
			// 20 passes 11 and 20.
			_rewardTitle.text = string.Format(rankRangeFormat, rewardData.minRank , rewardData.maxRank);
			_myRewardContainer.SetContents(rewardData.rewardArr);
	    }
		_dailyRewardContainer.SetContents(GetRewardList().ToArray());
		string rulesDescStr = ManualLangCommon.GetString(33000);
		_rulesDescLabel.text = rulesDescStr;
		// Layout runs last because it needs each cell's stored reward type and label positions.
		UpdateLayout();
	}

	private List<ArenaRewardData> GetRewardList()
	{
		// Walks every table value but adds only while the counter is at most six, in enumeration
		// order. A table of 10 gives 6 rows, and a table of 4 gives 4.
		List<ArenaRewardData> finalList = new List<ArenaRewardData>();
		int count = 0;
		foreach (var value in GameArenaRewardDataForm.GetInstance().GetAll().Values)
		{
			count ++;
			if (count <= MAX_DISPLAY_COUNT)
			{
				finalList.Add(value);
			}
		}
		return finalList;
	}

	private void UpdateLayout()
	{
		// Stacks the sections downward. Example: a title at y 0 with height 30 puts the container
		// at y -30. A container widget height of 100 then puts the line at -130 and the rules
		// label at -145, and the bracket list goes below that by the rules label's height.
		_myRewardContainer.transform.localPosition = _rewardTitle.transform.localPosition - new Vector3(0f,_rewardTitle.height,0f);
		// Same left-to-right spacing as ArenaRewardInfo: each cell sits at the previous x plus 15
		// plus the previous cell's layout width.
		for (int index = 1; index < _myRewardContainer.Count; index++)
		{
			var lastItem = _myRewardContainer.GetItem(index - 1) as ArenaRewardItem;
			var item = _myRewardContainer.GetItem(index) as ArenaRewardItem;
			item.transform.localPosition = lastItem.transform.localPosition + new Vector3(itemOffset + lastItem.GetLayout().x, 0f, 0f);
		}

		var widget = _myRewardContainer.GetComponent<UIWidget>();
		// The separator is offset by the container's own UIWidget height, not by the sizes of its
		// cells.
		_seperateLine.transform.localPosition = _myRewardContainer.transform.localPosition - new Vector3(0f, widget.height, 0f);
		_rulesDescLabel.transform.localPosition = _seperateLine.transform.localPosition - new Vector3(0f , itemOffset , 0f);
		_dailyRewardContainer.transform.localPosition = _rulesDescLabel.transform.localPosition - new Vector3(0f, _rulesDescLabel.height, 0f);
	}

	private void OnMaskClick()
	{
	}
}
