/*
 * Builds version entries from a directory tree of resource files and writes them as a version
 * file. Every .unity3d and .xml file below the path is mapped to a type and id by
 * SteinGeneralUtils, and files whose type is None are skipped. Each remaining file is hashed with
 * MD5, and the list is written through RawTextVersionWriter.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

public class VersionUtils
{
    public static List<ResVersion> ScanVersions(string path, bool isRaw = false)
    {
        MD5 md5 = new MD5CryptoServiceProvider();

        List<ResVersion> reVersions = new List<ResVersion>();

        // Searches subdirectories too; .unity3d files are listed before .xml files.
        string[] resFiles = Directory.GetFiles(path, "*.unity3d", SearchOption.AllDirectories);
        string[] confFiles = Directory.GetFiles(path, "*.xml", SearchOption.AllDirectories);

        List<string> files = new List<string>();
        files.AddRange(resFiles);
        files.AddRange(confFiles);

        for (var i = 0; i < files.Count; i++)
        {
            ResVersion resVersion = new ResVersion();

            resVersion.type = SteinGeneralUtils.ResPathToResType(files[i]);
            if (resVersion.type == SteinResType.None)
            {
                continue;
            }

            resVersion.id = SteinGeneralUtils.ResNameToID(files[i]);
            byte[] buffer;
            using (FileStream fs = new FileStream(files[i], FileMode.Open, FileAccess.Read))
            {
                // Hashes the whole file stream; each hash byte is then appended in uppercase hex
                // with the X1 format.
                buffer = md5.ComputeHash(fs);
            }
            StringBuilder md5Str = new StringBuilder();
            foreach (byte b in buffer)
            {
                md5Str.Append(string.Format("{0:X1}", b));
            }
            resVersion.md5 = md5Str.ToString();
            resVersion.useRaw = isRaw;

            reVersions.Add(resVersion);
        }

        return reVersions;
    }

    /// <summary>
    /// Scans resPath and writes the version file to destVersionFile with versionStr as its first
    /// field.
    /// </summary>
    public static void UpdateVersionFile(string resPath, string destVersionFile, string versionStr, bool isRaw = false)
    {
        List<ResVersion> resVersions = ScanVersions(resPath, isRaw);

        AVersionFileWriter writer = new RawTextVersionWriter();
        writer.WriteVersionFile(destVersionFile, versionStr, resVersions);
    }
}
