public enum CreatureType
{
    Humanoid = 0,
}

public enum BodypartMeshType
{
    Skinned = 0,
    Normal = 1,
}

public delegate void AlbenorAnimEvent(SteinAnimEventType eventType);

/// <summary>
/// Starts at 7, so default(SteinAnimEventType) is 0 and matches no named value.
/// </summary>
public enum SteinAnimEventType
{
    TriggerEffect = 7,
    TriggerAttack = 8,
    TriggerAttackEffect = 9,
    TriggerNextAction = 10,
    AnimStart = 11,
    AnimComplete = 12,
    ShiftVector3Change = 13,
}
