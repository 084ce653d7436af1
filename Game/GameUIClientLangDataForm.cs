using System.IO;
using System.Xml;

/// <summary>
/// Singleton language table for client-side UI text; only reachable through GetInstance.
/// </summary>
public class GameUIClientLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameUIClientLangDataForm _instance;

    #endregion

    #region Ctor

    GameUIClientLangDataForm()
    {
    }
    #endregion

    /// <summary>
    /// Lazily created on first call with no locking, so one instance per process as long as calls
    /// stay on one thread.
    /// </summary>
    public static GameUIClientLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameUIClientLangDataForm();
        }

        return _instance;
    }

    /// <summary>
    /// Sets the text of id here and in the XML table file at path (a row with id and name),
    /// adding the row, or the file, when it is not there yet.
    /// </summary>
    public void WriteLangEntry(int id, string text, string path)
    {
        _textMap[id] = text;
        XmlDocument xml = new XmlDocument();
        if (File.Exists(path))
        {
            xml.Load(path);
        }
        else
        {
            xml.AppendChild(xml.CreateElement("data"));
        }
        XmlElement row = xml.DocumentElement.SelectSingleNode("*[@id='" + id + "']") as XmlElement;
        if (row == null)
        {
            row = xml.CreateElement("row");
            row.SetAttribute("id", id.ToString());
            xml.DocumentElement.AppendChild(row);
        }
        row.SetAttribute("name", text);
        xml.Save(path);
    }
}
