/// <summary>
/// Normal chest state: it is free only while its timer is stopped and at least one free count
/// remains. Every assignment to isFirst raises OnIsFirstChange, even when the value is unchanged.
/// InitByMessage reads a fixed order: the first flag as a byte, the free count as a byte, the
/// countdown as an int (which restarts the timer), the max free count as a byte, then the cost as
/// an int. ManualInit sets defaults without touching the timer. FrameUpdate and OnGetReward do
/// nothing.
/// </summary>
public class NormalChestData : ChestDataBase
{
    protected bool _isFirst;
    public event SteinBoolChangeDele OnIsFirstChange;

    public bool isFirst
    {
        get { return _isFirst; }
        set
        {
            _isFirst = value;

            if (OnIsFirstChange != null)
            {
                OnIsFirstChange(_isFirst);
            }
        }
    }

    public override bool IsFree
    {
        get { return !timer.IsCounting && FreeCount > 0; }
    }

    public bool IsCounting
    {
        get { return timer.IsCounting; }
    }


    public int MaxFreeCount;
    public int FreeCount;

    public SteinTimer timer = new SteinTimer();

    public float countDownTime
    {
        get { return timer.leftTime; }
    }

    public void BeginCountDown(float countDown)
    {
        timer.StartTimer(countDown, 0);
    }

    public override void FrameUpdate(float delta)
    {
    }

    public override void OnGetReward(MessageBase message)
    {
    }

    public override void InitByMessage(MessageBase message)
    {
        isFirst = ((MessageIoBuffer) message).ReadByteBool();
        FreeCount = ((MessageIoBuffer) message).readByte();
        BeginCountDown(((MessageIoBuffer) message).readInt());
        MaxFreeCount = ((MessageIoBuffer)message).readByte();
        cost = ((MessageIoBuffer)message).readInt();
    }

    public override void ManualInit()
    {
        cost = 100;
        FreeCount = 5;
        MaxFreeCount = 5;
    }
}
