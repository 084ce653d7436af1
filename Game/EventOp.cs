/// <summary>
/// Item event codes passed to container listeners; 0 is an item's main event.
/// </summary>
public class EventOp
{
    public const int PressItem = 0;
    public const int Click = 0;
}
