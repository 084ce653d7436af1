using System.Collections.Generic;

/// <summary>
/// A language table: rows of id and name (the text), looked up by id through GetString.
/// </summary>
public class GameLangDataForm : ASteinDataForm
{
    protected Dictionary<int, string> _textMap = new Dictionary<int, string>();

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.XML; }
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        return InternalProcessData();
    }

    public override IClientData InternalProcessData()
    {
        GameLangData data = new GameLangData();
        data.key = ReadInt(ItemKeyName);
        data.nameStr = ReadUTF8("name");
        return data;
    }

    protected override void InitAllData()
    {
        foreach (GameLangData data in LoadAll())
        {
            _textMap[data.key] = data.nameStr;
        }
    }

    public override void Unload()
    {
        _textMap.Clear();
    }

    /// <summary>
    /// Empty for an id the table does not hold.
    /// </summary>
    public string GetString(int id)
    {
        string text;
        return _textMap.TryGetValue(id, out text) ? text : string.Empty;
    }
}
