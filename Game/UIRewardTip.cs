/*
 * Shows a reward tooltip: a title, a description, a reward heading, a list of reward items, and an
 * optional mask button. SetTipData reads an ItemRwardTipData and switches the mask on or off. It
 * fills the labels and gets the item list either directly from the data or by looking up each item
 * id. It then stacks the heading and list below the description and grows the background to hold
 * all three. The tip is positioned last with AutoAdjustPos.
 */
using UnityEngine;
using System;

public class UIRewardTip : UITipBase
{
	/// <summary>
	/// Vertical gap, in local units, below the description and below the reward heading.
	/// </summary>
	private const int intervalY = 6;
	private UILabel _lab_title;
	private UILabel _lab_info;
	private UILabel _lab_rwardTitle;
	private SUIFactoryContainer rewardList;
	private GameObject _mask;

	private TipModule Module
	{
		get { return _module as TipModule; }
	}

	#region implement

	public override float Thickness
	{
		get { return 10; }
	}

	#region override base method

	public override SteinUILayer ownerLayer
	{
		get { return SteinUILayer.Tip; }
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{

		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
			case DynamicUIControlData.WidgetType.Sprite:

				SUISpriteWidget sprite = widget as SUISpriteWidget;
				switch (sprite.sprite.name)
				{
					case "back":
						background = sprite.sprite;
						break;

					default: break;
				}

				break;
			case DynamicUIControlData.WidgetType.Container:
				SUIContainerWidget container = widget as SUIContainerWidget;
				if (container.container.name == "rewardlist")
				{
					rewardList = container.container;
					// The reward list is bound to ListItem_Reward and its prefab name before
					// SetItemData fills it.
					this.SetPrefab<ListItem_Reward>(rewardList, "listitem_reward", Module);
				}
				break;

			case DynamicUIControlData.WidgetType.Lable:

				SUILableWidget label = widget as SUILableWidget;
				switch (label.lable.name)
				{
					case "lb_name":
						_lab_title = label.lable;
						break;
					case "lb_info":
						_lab_info = label.lable;
						break;
					case "lb_reward_title":
						_lab_rwardTitle = label.lable;
						break;

					default: break;
				}
				break;
			case DynamicUIControlData.WidgetType.Button:
				SUIButtonWidget button = widget as SUIButtonWidget;
				switch (button.button.name)
				{
					case "mask":
						_mask = button.button.gameObject;
						break;

					default: break;
				}
				break;
		}
	}

	protected override void ManualAssembleUI()
	{

	}

	protected override void InitUI()
	{

	}

	public override void SetTipData(System.Object tipData)
	{
		mPos = Input.mousePosition;
		UIWidget.Pivot uiPivot = UIWidget.Pivot.TopLeft;
		TipModel.ItemRwardTipData itemRward = null;
		bool needMask = false;
		if (tipData is TipModel.ItemRwardTipData)
		{
			itemRward = tipData as TipModel.ItemRwardTipData;
			mPos = itemRward.AnchorPos;
			uiPivot = itemRward.pivot;
			// The mask flag is read only when a mask widget was assembled; otherwise needMask
			// stays false.
			if (_mask != null)
			{
				needMask = itemRward.NeedMask;
			}
		}

		// Unlike the hero and item tips, any ItemRwardTipData is shown, whatever its item fields
		// hold.
		if (itemRward == null)
		{
			mTarget = 0.0f;
			return;
		}
		else
		{
			mTarget = 1f;

			if (_mask != null)
			{
				NGUITools.SetActive(_mask, needMask);
			}

			SetItemData(itemRward);
			if (background != null)
			{
				Transform tf = _lab_info.transform;
				Vector3 tfPos = tf.localPosition;
				Vector3 tfScale = tf.localScale;
				// y tracks the next free line; starting at the description's top, it then drops by
				// the unscaled printed height to that label's bottom edge.
				float y = tfPos.y;
				mSize = _lab_info.printedSize;
				y -= _lab_info.printedSize.y;
				mSize.y *= tfScale.y;
				Vector4 border = background.border;
				mSize.y += border.y + border.w + (-tfPos.y - border.y);
				// The cast truncates the float cellHeight. For example, printed 50, scale 1,
				// border.w 10, label at y -30, title 20 and cell 80 give 90 + 6 + 20 + 80 = 196.
				background.height = (int)(Mathf.RoundToInt(mSize.y) + intervalY + _lab_rwardTitle.height + rewardList.mGrid.cellHeight);

				// Continuing that example: y = -80, the heading goes to -86, and the list goes to
				// -86 - 26 = -112.
				y -= intervalY;
				_lab_rwardTitle.transform.localPosition = new Vector3(_lab_rwardTitle.transform.localPosition.x, y, _lab_rwardTitle.transform.localPosition.z);
				y -= (_lab_rwardTitle.height + intervalY);
				rewardList.transform.localPosition = new Vector3(rewardList.transform.localPosition.x, y, rewardList.transform.localPosition.z);
			}

			AutoAdjustPos(uiPivot);
		}
	}

	#endregion

	public void SetItemData(TipModel.ItemRwardTipData itemRewardData)
	{
		if (itemRewardData == null)
			return;
		this._lab_title.text = itemRewardData.Name;
		this._lab_info.text = itemRewardData.Des;
		ItemData[] itemArr = GetItemDataArr(itemRewardData);

		// A null array leaves the list with whatever it held before.
		if (itemArr != null)
		{
			rewardList.SetContents(itemArr);
			rewardList.Reposition();
		}
	}

	private ItemData[] GetItemDataArr(TipModel.ItemRwardTipData itemRewardData)
	{
		// A ready ItemData array wins; ItemIds are looked up only when it is null.
		if (itemRewardData.ItemDatas != null)
		{
			return itemRewardData.ItemDatas;
		}

		int[] itemIds = itemRewardData.ItemIds;
		// A null or empty id list returns null, so the caller skips the list update.
		if (itemIds == null || itemIds.Length <= 0)
		{
			return null;
		}

		ItemData[] itemDatas = new ItemData[itemIds.Length];
		for (int i = 0; i < itemIds.Length; ++i)
		{
			// Each id is resolved through the ItemDataForm instance, one entry per id in the same
			// order.
			itemDatas[i] = ItemDataForm.GetInstance().GetData(itemIds[i]);
		}
		return itemDatas;
	}

	#endregion
}
