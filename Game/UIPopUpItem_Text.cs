/// <summary>
/// Puts the popup data into the label when it is a string; other data leaves the label unchanged.
/// </summary>
public class UIPopUpItem_Text : UIPopUpItem
{
  public UILabel _lab;

  protected override void SetData(PopUpItemData itemData)
  {
    base.SetData(itemData);
    object data = itemData.data;
    if (!(data is string))
      return;
    string str = data as string;
    this._lab.text = str;
  }
}
