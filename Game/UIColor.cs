/// <summary>
/// Colour ids (ColorUtils) by colour name.
/// </summary>
public class UIColor
{
    public const short GreenYellow = ColorUtils.ColorID_FIGHT_HPBAR_FRIENDS;
}
