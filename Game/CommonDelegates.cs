/// <summary>
/// Shared callback signatures for int, bool and float values, and for calls with no arguments.
/// </summary>
public delegate void IntChangeDele(int curValue);

public delegate void SteinBoolChangeDele(bool curValue);

public delegate void SteinFloatDele(float curValue);

public delegate void SteinSimpleDele();
