/// <summary>
/// Chapter kind, the same numbers as plot type 0 (common) and 1 (elite).
/// </summary>
public enum ChapterType : sbyte
{
    Common = 0,
    Elite = 1,
}
