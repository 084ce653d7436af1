/// <summary>
/// Kind of a screen; SteinGUIManager picks the displayer by it (Normal2D the front one, Guide the
/// guide one).
/// </summary>
public enum SteinUIType
{
    Normal2D = 0,
    Guide = 1,
}
