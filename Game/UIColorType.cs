/// <summary>
/// Colour ids (ColorUtils) for an amount that is enough (green) or not (red).
/// </summary>
public enum UIColorType : short
{
    Green = ColorUtils.ColorID_FIGHT_ABSORB_TOP,
    Red = ColorUtils.ColorID_Red_Desc,
}
