/// <summary>
/// Lazily created singleton that fills fragment rows with their fragment type, cast from the
/// subType byte, and their assemble-to info, and returns stored entries by key.
/// </summary>
public class FragementForm : GoodsDataForm
{
    private static FragementForm _instance = null;

    private FragementForm() { }

    public static FragementForm GetInstance()
    {
        if(_instance == null)
        {
            _instance = new FragementForm();
        }

        return _instance;
    }

    public override void ReadProperty(ItemData goods)
    {
        // Only the FragmentData created for goodsType 4 survives this cast.
        FragmentData data = goods as FragmentData;

        data.fragmentType = (FragmentData.FragmentType)this.ReadByte("subType");
        data.assembleToInfo = this.ReadUTF8("assembleToInfo");
    }

    public FragmentData GetData(int id)
    {
        return _dataMap[id] as FragmentData;
    }
}
