/// <summary>
/// Lazily created singleton that fills scroll rows with their assemble-to and assemble-by info
/// strings and returns stored entries by key.
/// </summary>
public class ScrollDataForm : GoodsDataForm
{
    private static ScrollDataForm _instance = null;

    private ScrollDataForm() { }

    public static ScrollDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ScrollDataForm();
        }
        return _instance;
    }

    public override void ReadProperty(ItemData goods)
    {
        // Only the ScrollData created for goodsType 2 survives this cast.
        ScrollData data = goods as ScrollData;
        data.assembleToInfoStr = this.ReadUTF8("assembleToInfo");
        data.assembleByInfoStr = this.ReadUTF8("assembleByInfo");
    }

    public ScrollData GetData(int id)
    {
        return _dataMap[id] as ScrollData;
    }
}
