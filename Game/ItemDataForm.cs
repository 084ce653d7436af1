/*
 * Builds one combined lookup of goods items by id. Its InitAllData reads no table of its own: it
 * loads the consumable, fragment, outfit, scroll and soul stone forms in turn, copies each form's
 * rows into a single map and then releases that form. The Init overloads run this only when
 * CacheType is LoadOnStartUp, without calling the base Init. Its own row reader takes the name and
 * description as text rather than as language ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDataForm : ASteinDataForm
{
    private static ItemDataForm _instance = null;

    private ItemDataForm() { }

    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    public static ItemDataForm GetInstance()
    {
        
        if (_instance == null)
        {
            _instance = new ItemDataForm();
        }

        return _instance;
    }

    public override string ItemKeyName
    {
        get
        {
            return "goodsId";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.DORIS; }
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        byte type = this.ReadByte("goodsType");
        // Type values outside the SteinItemType cases leave data null, and the next assignment
        // throws.
        ItemData data = CreateData((SteinItemType)type);
        data.key = this.ReadInt(this.ItemKeyName);
        data.goodsId = this.ReadInt("goodsId");
        data.type = type;
        data.goodsName = this.ReadUTF8("goodsName");
        data.icon = this.ReadInt("icon");
        data.quality = this.ReadSByte("quality");
        data.enchantPoint = this.ReadInt("enchantPoint");
        data.sellPrice = this.ReadInt("sellPrice");
        data.dropFrom = this.ReadUTF8("dropFrom");
        data.levelLimit = this.ReadInt("levelLimit");
        data.desc = this.ReadUTF8("des");
        return data;

    }

    /// <summary>
    /// Reads the current row, as InternalGetClientData does.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        return InternalGetClientData(null, null);
    }

    private ItemData CreateData(SteinItemType type)
    {
        ItemData data = null;
        switch(type)
        {
            case SteinItemType.Consumable:
                data = new ConsumableData();
                break;
            case SteinItemType.Outfit:
                data = new OutfitData();
                break;
            case SteinItemType.Scroll:
                data = new ScrollData();
                break;
            case SteinItemType.SoulStone:
                data = new SoulStoneData();
                break;
            case SteinItemType.Fragment:
                data = new FragmentData();
                break;
        }

        return data;
    }

    /// <summary>
    /// The data source and file name are ignored, and only the cache type decides whether anything
    /// loads.
    /// </summary>
    public override void Init(SteinClientDataSource dataSource, string dataFileName)
    {
        if (this.CacheType == DataFormCacheType.LoadOnStartUp)
        {
            this.InitAllData();
        }
    }

    /// <summary>
    /// Behaves the same as the file-name overload, ignoring both arguments.
    /// </summary>
    public override void Init(SteinClientDataSource dataSource, ClientDataType type)
    {
        if (this.CacheType == DataFormCacheType.LoadOnStartUp)
        {
            this.InitAllData();
        }
    }

    protected override void InitAllData()
    {
        LoadItemForm(ConsumableForm.GetInstance());
        LoadItemForm(FragementForm.GetInstance());
        // OutfitForm looks up EquipmentHeroDataForm for every outfit row, so that table must
        // already be loaded when this line runs.
        LoadItemForm(OutfitForm.GetInstance());
        LoadItemForm(ScrollDataForm.GetInstance());
        LoadItemForm(SoulStoneForm.GetInstance());
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    protected void LoadItemForm(GoodsDataForm form)
    {
        List<IClientData> datas = form.LoadAll();
        foreach(IClientData data in datas)
        {
            // Ids must be unique across all five forms. Add throws if two kinds share a goods id,
            // and rows copied from earlier forms stay in the map.
            _dataMap.Add(data.key, data);
        }

        // After Release the form's own map is null, so items must be looked up here rather than
        // through that form's GetData.
        form.Release();
    }

    public ItemData GetData(int id)
    {
        try
        {
            // A missing id is caught, logged and returned as null.
            return _dataMap[id] as ItemData;
        }
        catch (Exception)
        {
            Debug.LogError("ItemDataForm has No Data[" + id + "]");
            return null;
        }
    }
}
