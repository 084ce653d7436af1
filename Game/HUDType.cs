/// <summary>
/// Kinds of head-up display item over a character.
/// </summary>
public enum HUDType
{
    HPBar,
    PopupText,
}
