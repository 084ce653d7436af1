/// <summary>
/// Lazily created singleton that adds the effect value and sub-type columns to consumable rows and
/// returns the stored entries by key from the shared map.
/// </summary>
public class ConsumableForm : GoodsDataForm
{
    private static ConsumableForm _instance = null;

    private ConsumableForm() { }

    public static ConsumableForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ConsumableForm();
        }
        return _instance;
    }

    /// <summary>
    /// Expects the ConsumableData created for goodsType 0, since the cast yields null for any other
    /// item kind.
    /// </summary>
    public override void ReadProperty(ItemData goods)
    {
        ConsumableData data = goods as ConsumableData;

        data.effectValue = this.ReadInt("effectValue");
        data.subType = this.ReadByte("subType");
    }

    public ConsumableData GetData(int id)
    {
        return _dataMap[id] as ConsumableData;
    }
}
