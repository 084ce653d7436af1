/// <summary>
/// Engine layers the game puts objects on.
/// </summary>
public enum SteinUnityLayerValue
{
    Layer9_HitEffect = 9,
}
