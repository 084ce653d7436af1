/// <summary>
/// Handlers receive the new value, not the change.
/// </summary>
public delegate void IntChangeDele(int curValue);

public delegate void AlbenorBoolChangeDele(bool curValue);

public delegate void AlbenorFloatDele(float curValue);

public delegate void AlbenorSimpleDele();
