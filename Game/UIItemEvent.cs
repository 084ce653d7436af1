/// <summary>
/// Item event codes shared by the list items (a click is 0, as Evt_Equip and Evt_ProcessAdd).
/// </summary>
public class UIItemEvent
{
    public const int OP_CLICK = 0;
}
