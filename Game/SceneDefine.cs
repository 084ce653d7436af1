/// <summary>
/// Enumerations for scene node roles, camera modes, doodad kinds, and tween parameters and tween
/// types. All but SteinTweenParamType keep 0 for a none value.
/// </summary>
public enum SceneNodeType
{
    None = 0,
    Root = 1,
    Doodad = 2,
    CombatZoneRoot = 3,
}

public enum SteinCameraType
{
    None = 0,
    FollowRole = 1,
    FixTransform = 2,
}

public enum SteinDoodadType
{
    _None = 0,
    Normal = 1,
    Control = 2,
}

public enum SteinTweenParamType
{
    Target = 0,
    Distance = 1,
    Position = 2,
    Rotation = 3,
    Offset = 4,
}

public enum SteinTweenType
{
    None = 0,
    followTarget = 1,
    fixPosition = 2,
}
