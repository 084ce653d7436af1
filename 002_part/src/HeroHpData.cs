/// <summary>
/// One hero's remaining health share in a battle record.
/// </summary>
public class HeroHpData
{
    public int heroId;
    public float percentValue;
}
