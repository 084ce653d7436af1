// Replaces NGUI: Localization, the languages of the "Localization" text resource and the chosen one.
using System.IO;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages;
    static bool mLoaded;
    static string mLanguage;

    /// <summary>
    /// Languages named in the first line of the "Localization" text resource (Resources/Localization.txt or .csv,
    /// after the KEY column); null without that file.
    /// </summary>
    public static string[] knownLanguages
    {
        get
        {
            if (!mLoaded)
            {
                mLoaded = true;
                string text = ReadResourceText("Localization");
                if (!string.IsNullOrEmpty(text))
                {
                    string header = text.Split('\n')[0].Trim();
                    string[] cols = header.Split(',');
                    if (cols.Length > 1)
                    {
                        mLanguages = new string[cols.Length - 1];
                        for (int i = 1; i < cols.Length; ++i) mLanguages[i - 1] = cols[i].Trim();
                    }
                }
            }
            return mLanguages;
        }
    }

    static string ReadResourceText(string name)
    {
        string[] extensions = { ".txt", ".csv" };
        for (int i = 0; i < extensions.Length; ++i)
        {
            string file = Path.Combine(Path.Combine(Application.dataPath, "Resources"), name + extensions[i]);
            if (File.Exists(file)) return File.ReadAllText(file);
        }
        return null;
    }

    /// <summary>The chosen language; until one is chosen, the first known language.</summary>
    public static string language
    {
        get
        {
            if (mLanguage == null)
            {
                string[] known = knownLanguages;
                if (known != null && known.Length > 0) mLanguage = known[0];
            }
            return mLanguage;
        }
        set { mLanguage = value; }
    }
}
