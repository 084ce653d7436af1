/// <summary>
/// Shows pop-up data as an icon and quality frame. ItemData is used directly and ItemCell through
/// its Data; any other payload leaves both untouched after the base SetData runs.
/// </summary>
public class UIPopUpItem_Icon : UIPopUpItem
{
    public UIIcon _icon;
    public UISprite _qualityFrame;

    protected override void SetData(PopUpItemData pItemData)
    {
        base.SetData(pItemData);
        var data = pItemData.data;

        if (data is ItemData)
        {
            var item = data as ItemData;
            SetView(item);
        }
        else if (data is ItemCell)
        {
            var cell = data as ItemCell;
            SetView(cell.Data);
        }
    }

    private void SetView(ItemData itemData)
    {
        _icon.IconID = itemData.icon;
        _qualityFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(itemData.type, itemData.quality);
    }
}
