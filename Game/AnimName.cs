/// <summary>
/// Logic ids of creature animation clips, matched against AnimClipData.animLogicType.
/// </summary>
public enum AnimName
{
    card_show,
}
