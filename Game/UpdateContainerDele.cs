/// <summary>
/// An item of a container reported an event.
/// </summary>
public delegate void UpdateContainerDele(int evt, ASUIItemBase item);
