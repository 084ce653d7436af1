/// <summary>
/// Any is 0, the default, and leaves the data source open.
/// </summary>
public enum AlbenorClientDataSource
{
    Any = 0,
    XML = 1,
    SQLite = 2,
}

public enum AlbenorDebugerType
{
    None = 0,
    Resource = 1,
}

public enum AlbenorLoaderEventType
{
    Start = 0,
    Error = 1,
    Complete = 2,
    Progress = 3,
}

public enum AlbenorResFileType
{
    SpriteAssetBundle = 0,
    AssetBundle = 1,
    Binary = 2,
    FileStream = 3,
    SimpleAsset = 4,
    MemStream = 5,
}

public enum AlbenorResLoadPriority
{
    Asap = 0,
    perFrame = 1,
}

public delegate void AlbenorResLoaderEventDelegate(AlbenorLoaderEventType eventType, object param);

public enum AlbenorResLoaderType
{
    WWW = 0,
    FileStream = 1,
}

public enum AlbenorResLoadingType
{
    Local = 0,
    Http = 1,
    StreamAssets = 2,
}

public enum AlbenorResReleaseType
{
    Now = 0,
}

public enum AlbenorResType
{
    None = 0,
    UI = 1,
    Scene = 2,
    Doodad = 3,
    Prefab = 4,
    Mesh = 5,
    Texture = 6,
    System = 7,
    Image = 8,
    UnitySprite = 9,
    ClientData = 10,
    Sound = 11,
    Effect = 12,
    EffectElement = 13,
    /// <summary>
    /// _NUM is 14, one past the last real type, so arrays indexed by AlbenorResType need 14 slots.
    /// </summary>
    _NUM = 14,
}
