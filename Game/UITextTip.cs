/*
 * Shows a plain text tooltip using the base class's text label and background. SetTipData takes
 * the string, anchor, pivot and background style from a TextTipData. It sizes the background to
 * the text plus fixed padding on both axes, then positions the tip; empty text hides it.
 */
using UnityEngine;
using System;
public class UITextTip : UITipBase
{
	public const string BgName_Arrow = "tips_bg";
	public const string BgName_NoArrow = "slice_small_bg_2";

	public const int SeparatedX = 15; // 实际宽度 = 文本宽度 + 2 * SeparatedX
	public const int SeparatedY = 10; // 实际高度 = 文本高度 + 2 * SeparatedY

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
		string text = null;

		if (tipData is TipModel.TextTipData)
		{
			TipModel.TextTipData textData = tipData as TipModel.TextTipData;
			if (textData != null)
			{
				text = textData.Text;

				mPos = textData.AnchorPos;
				uiPivot = textData.pivot;

				// The background sprite is picked per tip, with or without an arrow.
				background.spriteName = textData.IsArrowBg ? BgName_Arrow : BgName_NoArrow;
			}
		}

		// this.text is the inherited label and text is the local string; the tip shows only if
		// both exist and the string is non-empty.
		if (this.text != null && !string.IsNullOrEmpty(text))
		{
			mTarget = 1f;
			if (this.text != null)
			{
				this.text.text = text;
			}

			if (background != null)
			{
				Transform tf = this.text.transform;
				Vector3 tfPos = tf.localPosition;
				Vector3 tfScale = tf.localScale;
				mSize = this.text.printedSize;
				mSize.x *= tfScale.x;
				mSize.y *= tfScale.y;
				Vector4 border = background.border;
				// Padding goes on both sides, so printed 100x20 at scale 1 gives a 130x40
				// background.
				mSize.x += 2 * SeparatedX;
				mSize.y += 2 * SeparatedY;
				background.width = Mathf.RoundToInt(mSize.x);
				background.height = Mathf.RoundToInt(mSize.y);
			}

			AutoAdjustPos(uiPivot);
		}
		else
		{
			mTarget = 0.0f;
		}

	}

	#endregion

	#endregion
}
