/*
 * Static helpers over System.IO for creating and listing directories, listing files recursively or
 * at the top level only, reading and writing whole text files, and copying streams.
 */
using UnityEngine;
using System.IO;

public class SteinFileUtils
{
    /// <summary>
    /// Returns true when the directory already exists or has been created, along with any missing
    /// parent directories. An empty path returns false.
    /// </summary>
    public static bool EnsurePath(string path)
    {
        if (Directory.Exists(path)) { return true; }
        if (path == string.Empty) { return false; }
        Directory.CreateDirectory(path);
        return true;
    }
    public static string[] GetFiles(string path, string searchPatten = "*.*")
    {
        return Directory.GetFiles(path, searchPatten, SearchOption.AllDirectories);
    }

    public static string[] GetTopDirFiles(string path, string searchPatten = "*.*")
    {
        return Directory.GetFiles(path, searchPatten, SearchOption.TopDirectoryOnly);
    }


    /// <summary>
    /// Returns null rather than an empty array when the directory is missing, so callers must check
    /// for null.
    /// </summary>
    public static DirectoryInfo[] GetDirectories(string directory)
    {
        // Check if the directory exists.
        if (!Directory.Exists(directory))
        {
            Debug.LogError("Directory does not exist (" + directory + ")");
            return null;
        }
        // Get the sub directories.
        var info = new DirectoryInfo(directory);
        return info.GetDirectories();
    }

    public static bool PathExists(string path)
    {
        return Directory.Exists(path);
    }



    /// <summary>
    /// FileMode.Create truncates an existing file, and the text is written with StreamWriter's
    /// default UTF-8 encoding.
    /// </summary>
    public static void WriteStringToFile(string filePath, string content)
    {
        using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
        {
            using (StreamWriter fileWriter = new StreamWriter(fileStream))
            {
                fileWriter.Write(content);
                fileWriter.Close();
            }
            fileStream.Close();
        }
    }

    public static string ReadStringFromFile(string filePath)
    {
        string result = null;
        // OpenOrCreate makes an empty file when none exists, so a missing path returns an empty
        // string instead of throwing.
        using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate))
        {
            using (StreamReader fileReader = new StreamReader(fileStream))
            {
                result = fileReader.ReadToEnd();
                fileReader.Close();
            }
            fileStream.Close();
        }
        return result;
    }


    /// <summary>
    /// Copies from the source's current position to its end in chunks of up to 1024 bytes, leaving
    /// both streams positioned after the copied data.
    /// </summary>
    public static void CopyStream(Stream source, Stream target)
    {
        byte[] buffer = new byte[1024];
        int readSize = 0;
        int totalsize = 0;
        while ((readSize = source.Read(buffer, 0, 1024)) > 0)
        {
            target.Write(buffer, 0, readSize);
            totalsize += readSize;
        }
        buffer = null;
    }
}
