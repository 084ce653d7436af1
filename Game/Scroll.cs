/// <summary>
/// Item wrapper exposing its data as ScrollData and the assemble-target text stored there.
/// </summary>
public class Scroll :AItem
{
    public Scroll() : base()
    { 
    }

    public ScrollData GetData
    {
        get
        {
            return _data as ScrollData;
        }
    }

        public string assembleToInfo
    {
        get { return GetData.assembleToInfoStr; }
    }
}
