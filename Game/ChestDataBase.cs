/// <summary>
/// Abstract chest record: subclasses fill their state from a server message or from fixed defaults,
/// and report whether opening is free.
/// </summary>
public abstract class ChestDataBase : IUpdateListener
{
    public ChestType chestType;
    public int cost;

    public abstract bool IsFree { get; }

    public abstract void FrameUpdate(float delta);

    public abstract void OnGetReward(MessageBase message);

    public abstract void InitByMessage(MessageBase message);

    public abstract void ManualInit();
}
