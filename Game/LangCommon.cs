/// <summary>
/// Text ids of the UI language table.
/// </summary>
public class LangCommon
{
    public const int warn31006 = 31006;
}
