/*
 * Shared base for the per-kind goods tables. It reads the columns common to every item, builds the
 * ItemData subclass chosen by goodsType, and passes the partly filled object to the subclass's
 * ReadProperty for its own columns. Names and descriptions are stored as ids and resolved through
 * GameItemLangDataForm. Rows come from the RES source under the goodsId key. The map is filled by
 * InitAllData and dropped by Unload or Release.
 */
using System;
using System.Collections.Generic;

public abstract class GoodsDataForm : ASteinDataForm
{
    public abstract void ReadProperty(ItemData goods);

    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    protected GoodsDataForm() { }

    public override string ItemKeyName
    {
        get
        {
            return "goodsId";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.RES; }
    }

    public override DataFormCacheType CacheType
    {
        get
        {
            return DataFormCacheType.NoCache;
        }
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        byte type = this.ReadByte("goodsType");
        // goodsType selects the class: 0 consumable, 1 outfit, 2 scroll, 3 soul stone, 4 fragment.
        // Any other value leaves data null, and the next assignment throws.
        ItemData data = CreateData(type);
        // key and goodsId both come from the goodsId column, since ItemKeyName returns that name.
        data.key = this.ReadInt(this.ItemKeyName);
        data.goodsId = this.ReadInt("goodsId");
        data.type = type;
        data.goodsName = GameItemLangDataForm.GetInstance().GetString(this.ReadInt("goodsName"));
        data.icon = this.ReadInt("icon");
        data.quality = this.ReadSByte("quality");
        data.enchantPoint = this.ReadInt("enchantPoint");
        data.sellPrice = this.ReadInt("sellPrice");
        data.dropFrom = this.ReadUTF8("dropFrom");
        data.levelLimit = this.ReadInt("levelLimit");
        data.desc = GameItemLangDataForm.GetInstance().GetString(this.ReadInt("des"));
        // The subclass reads its extra columns from the current row into the same object, casting
        // it to its own type.
        this.ReadProperty(data);
        return data;
    }

    public override IClientData InternalProcessData()
    {
        byte type = this.ReadByte("goodsType");
        ItemData data = CreateData(type);
        data.key = this.ReadInt(this.ItemKeyName);
        data.goodsId = this.ReadInt("goodsId");
        data.type = type;
        data.goodsName = GameItemLangDataForm.GetInstance().GetString(this.ReadInt("goodsName"));
        data.icon = this.ReadInt("icon");
        data.quality = this.ReadSByte("quality");
        data.enchantPoint = this.ReadInt("enchantPoint");
        data.sellPrice = this.ReadInt("sellPrice");
        data.dropFrom = this.ReadUTF8("dropFrom");
        data.levelLimit = this.ReadInt("levelLimit");
        data.desc = GameItemLangDataForm.GetInstance().GetString(this.ReadInt("des"));
        this.ReadProperty(data);
        return data;

    }

    private ItemData CreateData(int type)
    {
        ItemData data = null;
        switch (type)
        {
            case 0:
                data = new ConsumableData();
                break;
            case 1:
                data = new OutfitData();
                break;
            case 2:
                data = new ScrollData();
                break;
            case 3:
                data = new SoulStoneData();
                break;
            case 4:
                data = new FragmentData();
                break;
        }

        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();
        foreach(IClientData data in datas)
        {
            // Add throws on a duplicate goods id.
            _dataMap.Add(data.key,data);
        }
    }

    public override void Unload()
    {
        if(_dataMap != null)
        {
            _dataMap.Clear();
            // After Unload the map is null, so InitAllData or a subclass GetData on the same
            // instance throws NullReferenceException until a new map is assigned.
            _dataMap = null;
        }
    }

    /// <summary>
    /// Drops the map, releases the internal form and clears that reference. ItemDataForm calls this
    /// right after copying a form's rows, so the subclass GetData methods cannot be used
    /// afterwards.
    /// </summary>
    public void Release()
    {
        _dataMap = null;
        _internalDataForm.Release();
        _internalDataForm = null;
    }

}
