/// <summary>
/// Layers of the 2D screens, lowest first: UI2DDisplayer keeps them in a SortedDictionary, so each
/// layer starts a block of depth above the one before, and IsHaveUI_HeightMain compares layers
/// with &gt; and &lt;=. Close holds the cached closed screens; Invalid makes ForceUILayer fall back to the
/// screen's own layer.
/// </summary>
public enum SteinUILayer
{
    Invalid = 0,
    Main = 1,
    FrontMain = 2,
    FunctionMenu = 3,
    FirstPopup = 4,
    SecondPopup = 5,
    ThirdPopup = 6,
    Tip = 7,
    FrontAlert = 8,
    Guide = 9,
    Close = 10,
}
