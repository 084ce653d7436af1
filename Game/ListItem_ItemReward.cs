/*
 * List item that shows an ItemData as an icon on its own GameObject plus an optional quality
 * frame. Pressing it opens an item tip anchored above the item, and releasing closes the tip.
 */
using UnityEngine;

[RequireComponent(typeof(UIIcon))]
public class ListItem_ItemReward : ASUIItemBase
{
	

	private UIIcon icon;
	private UISprite quality;

	public override void SetContentImpl(object content)
	{
		ItemData itemData = null;
		if ( content is ItemData )
		{
			itemData = content as ItemData;
		}

		if ( itemData != null )
		{
			// The icon is fetched from this GameObject on first use.
			if ( icon == null ) icon = GetComponent<UIIcon>();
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
    /// On press, fills the shared current tip data with this item's data, a screen anchor and
    /// bottom pivot, and sends Open to the Tip module; on release, sends CloseCurTip.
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

    /// <summary>
    /// The anchor is half the frame width across and half its height plus 10 up from the local
    /// origin, e.g. an 80x80 frame gives (40, 50, 0). That point is converted to world space and
    /// then to screen space with the camera that draws this layer.
    /// </summary>
    private Vector3 GetShowPos()
    {
        Vector3 itemSize = new Vector3(quality.width / 2, quality.height / 2 + 10, 0);
        Vector3 localPos = Vector3.zero + itemSize;
        Vector3 worldPos = base.transform.TransformPoint(localPos);
        Camera cam = NGUITools.FindCameraForLayer(base.gameObject.layer);
        Vector3 showPos = cam.WorldToScreenPoint(worldPos);

        return showPos;
    }
}
