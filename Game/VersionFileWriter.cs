/*
 * Writes the text format that TextVersionFileReader reads: the version string and ';', then each
 * entry as "type,id,md5,raw;". The two overloads differ only in their source, a list or a reader's
 * map. Both format entries through AppendResVersion, which RawTextVersionWriter overrides.
 */
using System.Text;
using System.Collections.Generic;

public abstract class AVersionFileWriter
{
    public abstract void WriteVersionFile(string path, string version, List<ResVersion> resVersions);
    public abstract void WriteVersionFile(string path, string version, AVersionReader versionReader);
}

/// <summary>
/// Writes 1 as the raw flag for every entry, whatever rv.useRaw holds;
/// VersionUtils.UpdateVersionFile uses this writer.
/// </summary>
public class RawTextVersionWriter : TextVersionFileWriter
{
    protected override void AppendResVersion(StringBuilder sb, ResVersion rv)
    {
        sb.Append((int)rv.type);
        sb.Append(",");
        sb.Append(rv.id);
        sb.Append(",");
        sb.Append(rv.md5);
        sb.Append(",");
        sb.Append("1");
        sb.Append(";");
    }
}

public class TextVersionFileWriter : AVersionFileWriter
{
    public override void WriteVersionFile(string path, string version, List<ResVersion> resVersions)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(version);
        sb.Append(";");
        foreach (ResVersion rv in resVersions)
        {
            AppendResVersion(sb, rv);
        }

        SteinFileUtils.WriteStringToFile(path, sb.ToString());
    }

    public override void WriteVersionFile(string path, string version, AVersionReader versionReader)
    {
        UnityEngine.Debug.Log("WriteVersionFile[" + path + "][" + version + "]");
        StringBuilder sb = new StringBuilder();
        sb.Append(version);
        sb.Append(";");
        // Entries come out in the reader's dictionary enumeration order, type group by type group.
        foreach (var type in versionReader.VersionMap.Values)
        {
            foreach (var resV in type.Values)
            {
                AppendResVersion(sb, resV);
            }
        }

        SteinFileUtils.WriteStringToFile(path, sb.ToString());
    }

    /// <summary>
    /// For example, type 3, id 42, md5 "AB" and useRaw false give "3,42,AB,0;".
    /// </summary>
    protected virtual void AppendResVersion(StringBuilder sb, ResVersion rv)
    {
        sb.Append((int)rv.type);
        sb.Append(",");
        sb.Append(rv.id);
        sb.Append(",");
        sb.Append(rv.md5);
        sb.Append(",");
        sb.Append(rv.useRaw ? 1 : 0);
        sb.Append(";");
    }
}
