/// <summary>
/// Handlers receive the UI item whose item animation has completed.
/// </summary>
public delegate void ItemAnimCompleteDele(ASUIItemBase item);
