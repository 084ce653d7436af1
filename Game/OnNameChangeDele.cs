/// <summary>
/// Callback type for handlers that are given a new name string.
/// </summary>
public delegate void OnNameChangeDele(string name);
