/*
 * Reads and writes key/value pairs in sections of the INI file at Path through the Windows
 * profile-string functions in kernel32, so it works only where kernel32 is available.
 */
using UnityEngine;
using System.Text;
using System.Runtime.InteropServices;

public class IniFile
{
    public string Path;
    [DllImport("kernel32")]
    private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
    [DllImport("kernel32")]
    private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);
    [DllImport("kernel32")]
    private static extern int GetPrivateProfileString(string section, string key, string defVal, byte[] retVal, int size, string filePath);
    public IniFile(string path) { Path = path; }
    public void IniWriteValue(string section, string key, string iValue)
    {
        WritePrivateProfileString(section, key, iValue, Path);
    }
    public string IniReadValue(string section, string key)
    {
        // A missing key yields the empty default, and the value is cut to at most 254 characters
        // because the size of 255 counts the terminating null.
        var temp = new StringBuilder(255);
        int i = GetPrivateProfileString(section, key, string.Empty, temp, 255, Path);
        return temp.ToString();
    }
    public byte[] IniReadValues(string section, string key)
    {
        // The whole 255-byte array is returned whatever the value's length, so the value is
        // followed by zero bytes.
        var temp = new byte[255];
        int i = GetPrivateProfileString(section, key, string.Empty, temp, 255, Path);
        return temp;
    }
}
