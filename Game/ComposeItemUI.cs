/*
 * Shows a popup that assembles one stack of fragments into the item they build, and performs the
 * assembly. During widget assembly the labels, icons and quality frames are wired by their scene
 * object names. OnOpen then takes the clicked GoodSItem, looks up the target item from the
 * fragment's assembleToInfo, parses the number of pieces needed from the target's
 * assembleByInfoStr, and fills in the price and count labels. OnCompose checks coins and pieces
 * against those same numbers, lowers the owned count shown, asks the item manager to assemble and
 * closes the popup. OnCompose relies on the values OnOpen stores, so OnOpen must run first.
 */
using System;
using System.Text;
using UnityEngine;

public class ComposeItemUI : AStein2DUIBase
{
    private UILabel itemPrice;
    private UILabel itemNameHave;
    private UILabel itemNameCount;
    private UILabel itemNameAfter;
    private UILabel itemTargetName;
    private UIIcon itemIconBefore;
    private UIIcon itemIconAfter;
    private UISprite itemFrameBefore;
    private UISprite itemFrameAfter;
    /// <summary>
    /// The item passed to OnOpen. OnCompose reads its current stack size from here.
    /// </summary>
    private GoodSItem _goodItem;
    /// <summary>
    /// Pieces needed for one assembly, parsed in OnOpen. It is also the multiplier for the coin
    /// cost.
    /// </summary>
    private int _pieceCount;
    /// <summary>
    /// Id of the item built from the fragment. It is parsed from the fragment's assembleToInfo and
    /// passed to AssembleItem.
    /// </summary>
    private int _goodsID;

    private RoleBagModule Module
    {
        get { return _module as RoleBagModule; }
    }
    #region SteinUIBase Implementation
    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    protected override void ManualAssembleUI()
    {
    }
    /// <summary>
    /// Runs once for each auto-assembled widget. Label and sprite widgets are matched by object
    /// name, and an unmatched name leaves its field null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWidget = widget as SUILableWidget;
                    switch (lableWidget.lable.name)
                    {
                        case "item_name_have":
                            {
                                itemNameHave = lableWidget.lable;
                            }
                            break;
                        case "item_name_after":
                            {
                                itemNameAfter = lableWidget.lable;
                            }
                            break;
                        case "item_price":
                            {
                                itemPrice = lableWidget.lable;
                            }
                            break;
                        case "item_name_need":
                            {
                                itemNameCount = lableWidget.lable;
                            }
                            break;
                        case "item_title":
                            {
                                itemTargetName = lableWidget.lable;
                            }
                            break;
                        default: break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    switch (spriteWidget.sprite.name)
                    {
                        case "item_Frame_before":
                            {
                                itemFrameBefore = spriteWidget.sprite;
                            }
                            break;
                        case "item_Frame_after":
                            {
                                itemFrameAfter = spriteWidget.sprite;
                            }
                            break;
                        case "item_icon_before":
                            {
                                // The icon component sits on the same object as the named sprite.
                                itemIconBefore = spriteWidget.sprite.GetComponent<UIIcon>();
                            }
                            break;
                        case "item_icon_after":
                            {
                                itemIconAfter = spriteWidget.sprite.GetComponent<UIIcon>();
                            }
                            break;
                        default: break;
                    }
                }
                break;
            default: break;
        }
    }
    protected override void InitUI()
    {

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
 
        GoodSItem goodItem = param as GoodSItem;
        FragmentData fragmentData = goodItem.itemInfo.Data as FragmentData;
        // assembleToInfo must be an integer string, because int.Parse throws otherwise.
        _goodsID = int.Parse(fragmentData.assembleToInfo);
        ItemData data = ItemDataForm.GetInstance().GetData(_goodsID);
        switch (fragmentData.fragmentType)
        {
            //装备
            case FragmentData.FragmentType.Equipment:
                {
                    OutfitData outfitData = data as OutfitData;
                    string assemble = outfitData.assembleByInfoStr;
                    // Splitting on both ',' and ';' and dropping empty entries makes the second
                    // token the piece count whichever separator comes first. For "1001,5;" the
                    // tokens are "1001" and "5", so _pieceCount becomes 5. A string with fewer
                    // than two tokens makes num[1] throw.
                    string[] num = assemble.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    _pieceCount = int.Parse(num[1]);                      

                }
                break;
            //秘籍
            case FragmentData.FragmentType.Scroll:
                {
                    ScrollData scrollData = data as ScrollData;
                    string assStr = scrollData.assembleByInfoStr;
                    string[] num = assStr.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    _pieceCount = int.Parse(num[1]);
                }
                break;
            // For any other fragment type _pieceCount keeps its previous value, which is zero on a
            // fresh instance.
            default:break;
        }

        if (goodItem != null)
        {
            _goodItem = goodItem;
            string targetName = goodItem.itemInfo.Data.goodsName;
            // The cost is 300 coins per piece. For 5 pieces that is 1500: with 1200 coins the
            // price turns dark red, and with 1500 or more it stays white.
            if (_pieceCount * 300 > GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin))
            {
                itemPrice.color = new Color(0x66/255f, 0x04/255f, 0x00);
            }
            else
            {
                itemPrice.color = new Color(0xFF/255f, 0xFF/255f, 0xFF/255f);
            }
            itemPrice.text = (_pieceCount * 300).ToString();

            // The owned count turns white when it covers the requirement and dark red when it
            // falls short, matching the check in OnCompose.
            if (goodItem.itemInfo.ItemNum >= _pieceCount)
            {
                itemNameHave.color = new Color(0xFF / 255f, 0xFF / 255f, 0xFF / 255f);
            }
            else
            {
                itemNameHave.color = new Color(0x66 / 255f, 0x04 / 255f, 0x00);
            }
            // Text 9100 is a format string whose {0} receives the target item's name.
            itemTargetName.text = string.Format(ManualLangCommon.GetString(9100), data.goodsName);
            itemNameHave.text = goodItem.itemInfo.ItemNum.ToString();
            itemNameCount.text = _pieceCount.ToString();
            itemNameAfter.text = data.goodsName;
            // Both icons show the fragment's own icon, and both frames below take the fragment's
            // quality.
            itemIconBefore.IconID = goodItem.itemInfo.Data.icon;
            itemIconAfter.IconID = goodItem.itemInfo.Data.icon;
            RoleBagCommon.UpdatePieceQuality(itemFrameAfter, goodItem.itemInfo.Data.quality);
            RoleBagCommon.UpdatePieceQuality(itemFrameBefore, goodItem.itemInfo.Data.quality);
        }
    }
    #endregion
    private void OnBtnQuit()
    {
        Module.CloseUI(4, null);
    }

    private void OnMaskClose()
    {
        Module.CloseUI(4, null);
    }

    private void OnCompose()
    {
        // Coins are checked before pieces, so a player short of both sees only the coin alert.
        // That alert uses the coin purchase screen as its callback.
        if (_pieceCount * 300 > GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin))
        {
            AlertHelper.ShowAlert(ManualLangCommon.GetString(204), null, SteinPlayerCommon.OnShowBoughtCoinUI, null, null, null);
            return;
        }
        if (_goodItem.itemInfo.ItemNum < _pieceCount)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(1006), 2f);
            return;
        }
        // The label is reduced from its own displayed value before the assembly request, so it
        // shows what remains. For example, 12 shown minus 5 needed gives 7.
        itemNameHave.text = (int.Parse(itemNameHave.text) - _pieceCount).ToString();
        GameRolePlayer.GetInstance().itemManager.AssembleItem(_goodsID);
        // The quit button, the mask and a successful compose all pass the same arguments to
        // CloseUI.
        Module.CloseUI(4, null);
    }
}
