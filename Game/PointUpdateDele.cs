/// <summary>
/// A recovering point (energy, skill points) changed: the event code and the current value.
/// </summary>
public delegate void PointUpdateDele(sbyte evt, int curValue);
