/// <summary>
/// Enumerations for the resource system: data sources, debug categories, loader events, file
/// formats, load priority, loader and loading transports, release mode and resource categories,
/// plus the loader event callback.
/// </summary>
public enum SteinClientDataSource
{
    Any = 0,
    XML = 1,
    SQLite = 2,
    TXT = 3,
    RES = 4,
    Game = 5,
    DORIS = 6,
    CFG = 7,
    file_eastren = 8,
    file_southern = 9,
}

public enum SteinDebugerType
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

public enum SteinResFileType
{
    SpriteAssetBundle = 0,
    AssetBundle = 1,
    Binary = 2,
    FileStream = 3,
    SimpleAsset = 4,
    MemStream = 5,
}

public enum SteinResLoadPriority
{
    /// <summary>
    /// Asap is 0, so a priority field that was never set means Asap.
    /// </summary>
    Asap = 0,
    perFrame = 1,
}

/// <summary>
/// Handlers get an AlbenorLoaderEventType and a param typed only as object.
/// </summary>
public delegate void SteinResLoaderEventDelegate(AlbenorLoaderEventType eventType, object param);

public enum SteinResLoaderType
{
    WWW = 0,
    FileStream = 1,
}

public enum SteinResLoadingType
{
    Local = 0,
    Http = 1,
    StreamAssets = 2,
}

public enum SteinResReleaseType
{
    Now = 0,
}

public enum SteinResType
{
    /// <summary>
    /// None is 0, so default(SteinResType) means no resource type.
    /// </summary>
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
    /// _NUM is 14, one past the last real type, so arrays indexed by SteinResType need 14 slots.
    /// </summary>
    _NUM = 14,
}
