/*
 * Displays one bag slot: icon, quality frame, stack count and, for fragments, a marker showing
 * whether enough pieces are held to assemble. SetContentImpl binds an ItemCell, drops the listener
 * on any earlier cell and redraws the slot. The redraw subscribes to the cell's OnItemNumChange,
 * so later count changes update the label and marker without a new SetContent. For fragments, the
 * number of pieces needed comes from the target item's assemble table. OnRemove drops the
 * listener, and a tap raises clickItem to the owning container.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodSItem : ASUIItemBase
{
//	@SDD_2DUI
    public UISprite itemFrame;
    public UIIcon itemIcon;
    private UISprite isSelected;
    private UILabel goodsCount;
    /// <summary>
    /// Public, so ComposeItemUI can read the bound cell's data and count through it.
    /// </summary>
    public ItemCell itemInfo;
    private UISprite isEnough;
    private int _goodsID;
    /// <summary>
    /// Pieces of this fragment needed for one assembly. Only fragment cells set it.
    /// </summary>
    private int _pieceCount;

    public enum GoodsItemClick
    {
        clickItem = 0,
    }
    /// <summary>
    /// Reads the base item content, whereas itemInfo is the field assigned in SetContentImpl.
    /// </summary>
    public ItemCell ItemCellInfo { get { return _content as ItemCell; } }
    public override void SetContentImpl(object content)
    {
        // Null or non-ItemCell content leaves the slot as it was.
        if (content == null)
            return;
        if (content is ItemCell)
        {
            if (itemInfo != null)
                itemInfo.OnItemNumChange -= HandleOnItemNumChange;
            itemInfo = content as ItemCell;
            UpdateRoleBagInfo(itemInfo);
           
        }
    }

    private void UpdateRoleBagInfo(ItemCell roleBagData)
    {
        //碎片
        if (roleBagData.Data.type == 4)
        {
            //碎片icon
            itemIcon.IconID = roleBagData.Data.icon;
            // Type 4 is the fragment branch, and only it sets the piece requirement and the enough
            // marker. A count at or above MaxNum shows MaxNum, a single item hides the label, and
            // any other count is shown. With MaxNum 99, a count of 120 shows "99", 1 shows nothing
            // and 7 shows "7".
            if (roleBagData.ItemNum >= roleBagData.MaxNum)
            {
                NGUITools.SetActive(goodsCount.gameObject, true);
                goodsCount.text = roleBagData.MaxNum.ToString();
            }
            else if (roleBagData.ItemNum == 1)
            {
                goodsCount.text = string.Empty;
                NGUITools.SetActive(goodsCount.gameObject, false);
            }
            else
            {
                goodsCount.text = roleBagData.ItemNum.ToString();
                NGUITools.SetActive(goodsCount.gameObject, true);
            }
            FragmentData fragmentData = roleBagData.Data as FragmentData;
            // _pieceCount must be set before the enough check that follows reads it.
            SetFragmentsNeedNum(fragmentData);
            UpdateFragmentsIsEnough(roleBagData.ItemNum);
            // Subscribed on every SetContent; SetContentImpl removes the earlier subscription
            // before the content is replaced.
            itemInfo.OnItemNumChange += HandleOnItemNumChange;
            RoleBagCommon.UpdateFrame(roleBagData, itemFrame);
        }
        else
        {
            itemIcon.IconID = roleBagData.Data.icon;

            if (roleBagData.ItemNum >= roleBagData.MaxNum)
            {
                NGUITools.SetActive(goodsCount.gameObject, true);
                goodsCount.text = roleBagData.MaxNum.ToString();
            }
            else if (roleBagData.ItemNum == 1)
            {
                goodsCount.text = string.Empty;
                NGUITools.SetActive(goodsCount.gameObject, false);
            }
            else
            {
                goodsCount.text = roleBagData.ItemNum.ToString();
                NGUITools.SetActive(goodsCount.gameObject, true);
            }
            RoleBagCommon.UpdateFrame(roleBagData, itemFrame);
            // Non-fragment cells leave the enough marker untouched.
            itemInfo.OnItemNumChange += HandleOnItemNumChange;
        }
    }

    /// <summary>
    /// Applies the same three-way rule as the drawing code, to the count and max given by the
    /// change event.
    /// </summary>
    private void UpdateItemNum(int num, int max)
    {
        if (num >= max)
        {
            NGUITools.SetActive(goodsCount.gameObject, true);
            goodsCount.text = max.ToString();
        }  
        else if (num == 1)
        {
            goodsCount.text = string.Empty;
            NGUITools.SetActive(goodsCount.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(goodsCount.gameObject, true);
            goodsCount.text = num.ToString();
        }
    }

    private void SetFragmentsNeedNum(FragmentData fragmentData) 
    {
        ItemData itemData = ItemDataForm.GetInstance().GetData(int.Parse(fragmentData.assembleToInfo));

        // If no entry's key equals this fragment's goodsId, _pieceCount keeps whatever it held
        // before. If several matched, the last one would win.
        Dictionary<int, int> strAss = itemData.GetAssembleInfo();
        foreach (KeyValuePair<int, int> temp in strAss) 
        {
            if (temp.Key == fragmentData.goodsId)
            {
                _pieceCount = temp.Value;
            }
        }
    }

    private void UpdateFragmentsIsEnough(int num)
    {
        // With no bound content, the marker is hidden.
        if (ItemCellInfo == null || ItemCellInfo.Data == null) 
        { 
            NGUITools.SetActive(isEnough.gameObject, false);
            return;
        } 

        if (ItemCellInfo.Data.type == 4)
        {
            // For example, with 5 needed, holding 4 hides the marker and holding 5 or more shows
            // it.
            NGUITools.SetActive(isEnough.gameObject, (num >= _pieceCount));
        }

    }
    private void HandleOnItemNumChange(int itemId, int num)
    {
        // A zero count is ignored, so the label and marker keep their last values when the stack
        // empties.
        if (num == 0)
        {
            return;
        }
        // The event carries an item id, and changes for any other goods are skipped.
        if (itemId != itemInfo.Data.goodsId)
        {
            return;
        }
        UpdateItemNum(num, ItemCellInfo.MaxNum);
        UpdateFragmentsIsEnough(num);
    }
    public override void OnRemove()
    {
        if (itemInfo != null)
            itemInfo.OnItemNumChange -= HandleOnItemNumChange;
        base.OnRemove();
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    switch (spriteWidget.sprite.name)
                    {
                        case "goods_frame":
                            {
                                itemFrame = spriteWidget.sprite;
                            }
                            break;
                        case "goods_selected":
                            {
                                isSelected = spriteWidget.sprite;
                            }
                            break;
                        case "goods_icon":
                            {
                                itemIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                            }
                            break;
                        case "goods_enough":
                            {
                                isEnough = spriteWidget.sprite;
                            }
                            break;
                        default: break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWidget = widget as SUILableWidget;
                    // Every label widget is stored in goodsCount, so a slot is expected to carry
                    // only its count label.
                    goodsCount = lableWidget.lable;
                }
                break;
            default: break;
        }
    }

    private void OnSelected()
    {
        // The container's OnItemEvent receives 0 as the op code.
        InvokeItemEvent((int)GoodsItemClick.clickItem);
    }


}
