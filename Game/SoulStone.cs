/// <summary>
/// Item wrapper exposing its data as SoulStoneData and the hero id stored there.
/// </summary>
public class SoulStone : AItem
{
    public SoulStone() : base()
    {
    }

    public SoulStoneData GetData
    { 
        get 
        {
            return _data as SoulStoneData;
        }
    }

        public int heroId
    {
        get { return GetData.heroId; }
    }
}
