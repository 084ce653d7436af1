/// <summary>
/// Lazily created singleton that stores the hero id on soul stone rows and returns stored entries
/// by key.
/// </summary>
public class SoulStoneForm : GoodsDataForm
{
    private static SoulStoneForm _instance = null;

    private SoulStoneForm() { }

    public static SoulStoneForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SoulStoneForm();
        }
        return _instance;
    }

    public override void ReadProperty(ItemData goods)
    {
        // Only the SoulStoneData created for goodsType 3 survives this cast.
        SoulStoneData data = goods as SoulStoneData;
        data.heroId = this.ReadInt("heroId");
    }

    public SoulStoneData GetData(int id)
    {
        return _dataMap[id] as SoulStoneData;
    }
}
