/// <summary>
/// Callback type for handlers that are told a new icon id.
/// </summary>
public delegate void OnIconChangeDele(int iconId);
