/*
 * Shows an item tooltip with the same widget names, data path and layout as the plain item tip.
 * Widgets are bound by name during assembly. SetTipData fills them from an ItemData inside an
 * ItemTipData, sizes the background height to the description, and places the tip with
 * AutoAdjustPos. It also has an OnBtnMask handler that closes the tip.
 */
using UnityEngine;
using System;

public class UIItemTipExtent : UITipBase
{
	public UIIcon itemIcon;
	public UISprite quality;
	private UILabel info, lv, itemName, itemSellPrice;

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
				// Matched by GameObject name: "border_quality" becomes the frame, "icon_reward"
				// supplies the UIIcon, and "back" becomes the shared background.
				switch (sprite.sprite.name)
				{
					case "border_quality":
						quality = sprite.sprite;
						break;
					case "icon_reward":
						itemIcon = sprite.sprite.gameObject.GetComponent<UIIcon>();
						break;
					case "back":
						background = sprite.sprite;
						break;



					default: break;
				}

				break;


			case DynamicUIControlData.WidgetType.Lable:

				SUILableWidget label = widget as SUILableWidget;
				switch (label.lable.name)
				{
					case "lb_info":
						info = label.lable;
						break;
					case "lb_lv":
						lv = label.lable;
						break;
					case "lb_name":
						itemName = label.lable;
						break;
					case "lab_money":
						itemSellPrice = label.lable;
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
		TipModel.ItemTipData itemData = null;

		// A null or foreign payload leaves itemData null, which sets the target alpha to 0 and
		// skips filling and positioning.
		if (tipData is TipModel.ItemTipData)
		{
			itemData = tipData as TipModel.ItemTipData;
			mPos = itemData.AnchorPos;
			uiPivot = itemData.pivot;
		}

		if (itemData == null || itemData.Data == null)
		{
			mTarget = 0.0f;
			return;
		}
		else
		{
			mTarget = 1f;

			// A non-ItemData payload still shows the tip, keeping the previous label contents.
			if (itemData.Data is ItemData) SetItemData(itemData.Data as ItemData);


			if (background != null)
			{
				Transform tf = info.transform;
				Vector3 tfPos = tf.localPosition;
				Vector3 tfScale = tf.localScale;
				mSize = info.printedSize;
				mSize.y *= tfScale.y;
				Vector4 border = background.border;
				// Height = scaled printed height + border.w - label local y; with 60, 10 and -25
				// that gives 95.
				mSize.y += border.y + border.w + (-tfPos.y - border.y);
				background.height = Mathf.RoundToInt(mSize.y);
			}

			AutoAdjustPos(uiPivot);
		}
	}

	#endregion

	/// <summary>
	/// Closes the tip with a null argument.
	/// </summary>
	private void OnBtnMask()
	{
		Close(null);
	}

	public void SetItemData(ItemData itemData)
	{
		if (itemData == null)
			return;

		itemIcon.IconID = itemData.icon;
		// Only the frame is optional; the icon and labels must all have been bound.
		if (quality != null)
		{
			quality.spriteName = HeroQualityGeneral.GetQualitySpriteName(itemData.type, itemData.quality);
		}
		itemName.text = itemData.goodsName;
		lv.text = "Lv." + itemData.levelLimit;
		info.text = itemData.desc;
		itemSellPrice.text = itemData.sellPrice.ToString();
	}

	#endregion
}
