/*
 * List item that shows an ItemData through an icon and a quality frame, both found by sprite name
 * during assembly. Pressing the item opens an item tip anchored above it, and releasing closes the
 * tip.
 */
using UnityEngine;

[RequireComponent(typeof(UIIcon))]
public class ListItem_Reward : ASUIItemBase
{
	

	private UIIcon icon;
	private UISprite quality;

	/// <summary>
	/// These names are virtual so that subclasses can match prefabs whose sprites are named
	/// differently.
	/// </summary>
	protected virtual string WidgetName_Icon
	{
		get
		{
			return "icon_reward";
		}
	}

	protected virtual string WidgetName_Quality
	{
		get
		{
			return "border_quality";
		}
	}

	/// <summary>
	/// Only sprite widgets whose names match exactly are kept; the icon is the UIIcon on the
	/// matching sprite's GameObject.
	/// </summary>
	public override	void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch ( widgetType )
		{
			case DynamicUIControlData.WidgetType.Sprite:
				SUISpriteWidget sw = widget as SUISpriteWidget;
				string n = sw.sprite.name;
				if ( n.Equals(WidgetName_Icon) )
				{
					icon = sw.sprite.gameObject.GetComponent<UIIcon>();

				}
				else if ( n.Equals(WidgetName_Quality) )
				{
					quality = sw.sprite;
				}
				break;
		}
	}

	

	/// <summary>
	/// Non-ItemData content is ignored; the quality frame is updated only if one was assembled.
	/// </summary>
	public override void SetContentImpl(object content)
	{
		ItemData itemData = null;
		if ( content is ItemData )
		{
			itemData = content as ItemData;
		}

		if ( itemData != null )
		{
			icon.IconID = itemData.icon;
			if ( quality != null )
			{
				quality.spriteName = HeroQualityGeneral.GetQualitySpriteName(itemData.type, itemData.quality);
			}

            AddTipEventListner(this.gameObject);
		}
	}

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }
    /// <summary>
    /// Press opens the shared item tip for this item's data; release closes the current tip.
    /// </summary>
    private void Btn_Onpressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            TipModel.ItemTipData data = TipModel.CurItemTipData;
            data.Data = GetData();
            data.AnchorPos = GetShowPos();
            data.pivot = UIWidget.Pivot.Bottom;

            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.Open, data));
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.CloseCurTip));
        }
    }

    private Vector3 GetShowPos()
    {
        // Without a quality frame, the anchor falls back to 10 units above the origin; with an
        // 80x80 frame it is (40, 50, 0).
        Vector3 itemSize = quality != null ? new Vector3(quality.width / 2, quality.height / 2 + 10, 0) : new Vector3(0, 10, 0);
        Vector3 localPos = Vector3.zero + itemSize;
        Vector3 worldPos = base.transform.TransformPoint(localPos);
        Camera cam = NGUITools.FindCameraForLayer(base.gameObject.layer);
        Vector3 showPos = cam.WorldToScreenPoint(worldPos);

        return showPos;
    }
}
