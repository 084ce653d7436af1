/// <summary>
/// One text of a language table: its id and the text.
/// </summary>
public class GameLangData : IClientData
{
    public int key { get; set; }

    public string nameStr;
}
