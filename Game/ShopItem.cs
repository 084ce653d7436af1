/*
 * Fills one page of a paged shop list. SetData receives a list of ShopGoodsData and fills the
 * container with ShopgoodsItem rows built from a cached prefab. When a row raises an event, the
 * shop module is asked to open the bought-item detail screen for that row. Prefabs are loaded
 * through the shop module's LoadGameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using static DynamicUIData;


public class ShopItem : PageItem
{
    public SUIFactoryContainer container1;
    /// <summary>
    /// Loaded on the first GetPrefab call and kept, so repeated SetData calls reuse one prefab
    /// object.
    /// </summary>
    private ASUIItemBase _prefab;

    List<ShopGoodsData> list1 = new List<ShopGoodsData>();
    protected GameObject LoadGameObject(string name)
    {
        ShopModule shopModule = SteinModuleManager.GetInstance().GetModule(SteinModuleId.Shop) as ShopModule;
        return shopModule.LoadGameObject(name);

    }
    public override void SetData(object data)
    {
        base.SetData(data);
        container1.SetPrefab(GetPrefab());
        // Data of any other type sets the prefab but leaves the container's contents unchanged.
        if (data is List<ShopGoodsData>)
        {
            list1 = data as List<ShopGoodsData>;
            SetShopData(list1);
        }
    }

    private void SetShopData(List<ShopGoodsData> goodsData)
    {
        container1.SetContents(goodsData.ToArray(), -1);
        container1.OnItemEvent += HandleOnItemEvent;
        // NGUI layout refresh calls, made after the contents change.
        container1.Reposition();
        NGUITools.MarkParentAsChanged(container1.gameObject);
    }

    void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        PageIndexData data = new PageIndexData();
        data.goodsItem = item as ShopgoodsItem;

        ShopgoodsItem commSkillItem = item as ShopgoodsItem;
        if (commSkillItem != null)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, ShopModule.ShopMenu.BoughtItem_UI, commSkillItem, null));
        }
    }

    private ASUIItemBase GetPrefab()
    {
        if (_prefab == null)
        {
            _prefab = SteinGeneralUtils.EnsureComponent<ShopgoodsItem>(LoadGameObject("Shopgoods_Item"));
        }
        return _prefab;
    }
}
