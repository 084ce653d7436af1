/// <summary>
/// Soul-stone chest state: it is never free and its countdown is always 0. InitByMessage reads the
/// weekly hero as an int and a byte count, then that many ints for today's heroes, then the cost as
/// an int. A count of 0 gives an empty array. ManualInit sets fixed values, for example three
/// heroes and a cost of 400.
/// </summary>
public class SoulChestData : ChestDataBase
{
    public int weekSoulStoneHero;
    public int[] todaySoulStoneHero;

    public override bool IsFree
    {
        get { return false; }
    }

    public float countDownTime
    {
        get { return 0; }
    }

    public override void FrameUpdate(float delta)
    {
        
    }

    public override void OnGetReward(MessageBase message)
    {
    }

    public override void InitByMessage(MessageBase message)
    {
        weekSoulStoneHero = ((MessageIoBuffer) message).readInt();

        todaySoulStoneHero = new int[((MessageIoBuffer)message).readByte()];

        for (int i = 0; i < todaySoulStoneHero.Length; i++)
        {
            todaySoulStoneHero[i] = ((MessageIoBuffer) message).readInt();
        }

        cost = ((MessageIoBuffer)message).readInt();
    }

    public override void ManualInit()
    {
        weekSoulStoneHero = 175;
        todaySoulStoneHero = new int[]{100,101,102};
        cost = 400;
    }
}
