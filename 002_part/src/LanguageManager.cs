using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts looked up by a string key. They are read on first use from LanguageKeys.xml in the client
/// data folder, one row per text with the columns key and text; a text may hold {0} for the value.
/// </summary>
public class LanguageManager
{
    public const string FileName = "LanguageKeys.xml";

    private static LanguageManager _instance;

    private Dictionary<string, string> _textMap;

    private LanguageManager()
    {
    }

    public static LanguageManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LanguageManager();
        }
        return _instance;
    }

    /// <summary>
    /// Shows the key's text with param put in; a key without a text shows param alone.
    /// </summary>
    public void UpdateLable(string key, UILabel label, string param)
    {
        string text;
        if (TextMap.TryGetValue(key, out text))
        {
            label.text = string.Format(text, param);
        }
        else
        {
            Debug.LogWarning("LanguageManager has no text for key[" + key + "]");
            label.text = param;
        }
    }

    private Dictionary<string, string> TextMap
    {
        get
        {
            if (_textMap == null)
            {
                _textMap = new Dictionary<string, string>();
                string path = SteinClientDataBase.DataListPath + FileName;
                if (File.Exists(path))
                {
                    AlbenorXMLDoc doc = AlbenorXMLDoc.LoadXML(SteinClientDataBase.DataListPath, FileName);
                    foreach (Dictionary<string, string> row in doc.Rows)
                    {
                        _textMap[row["key"]] = row["text"];
                    }
                }
            }
            return _textMap;
        }
    }
}
