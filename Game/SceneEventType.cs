/// <summary>
/// Steps of loading a scene, in the order they happen.
/// </summary>
public enum SceneEventType
{
    LoadBegin = 0,
    MainLoadComplete = 1,
    LoadingUpdate = 2,
    LoadComplete = 3,
}
