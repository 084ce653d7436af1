/*
 * Writes and parses text version files, compares version numbers, and round-trips an update
 * package through a file. A text version file is the dotted version, a ";", then entries each
 * ended by ";", whose first three comma-separated fields are type, id and md5. Read parses such a
 * string from its UTF-8 bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

// Resource version files (text and binary), their version numbers and comparison, and the update
// package that carries a new version file with its resources.
public class VersionTests
{
    static string TempFile()
    {
        // Each call makes a new temporary subdirectory, so no two tests write the same path.
        return Path.Combine(Directory.CreateTempSubdirectory("game-tests").FullName, "version.txt");
    }

    static TextVersionFileReader Read(string text)
    {
        TextVersionFileReader reader = new TextVersionFileReader();
        reader.ParsVersionBuffer(Encoding.UTF8.GetBytes(text));
        return reader;
    }

    [Fact]
    public void WrittenTextVersionFileReadsBackWithItsEntries()
    {
        string path = TempFile();
        new TextVersionFileWriter().WriteVersionFile(path, "1.2.3.4.5", new List<ResVersion>
        {
            new ResVersion { type = SteinResType.ClientData, id = 27, md5 = "AB12", useRaw = true },
            new ResVersion { type = SteinResType.UI, id = 13, md5 = "CD34", useRaw = false },
        });

        TextVersionFileReader reader = new TextVersionFileReader();
        reader.ParsVersionBuffer(File.ReadAllBytes(path));

        // Count is the number of entries over all types: one ClientData and one UI entry give 2.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, reader.VersionNumArray);
        Assert.Equal(2, reader.Count);
        Assert.Equal("AB12", reader[SteinResType.ClientData][27].md5);
        Assert.True(reader[SteinResType.ClientData][27].useRaw);
        Assert.False(reader[SteinResType.UI][13].useRaw);
    }

    [Theory]
    [InlineData("1.0.0.0.5", "1.0.0.1.0", -1)]
    [InlineData("2.0.0.0.0", "1.9.9.9.9", 1)]
    [InlineData("1.0.2.0.0", "1.0.2.0.0", 0)]
    public void VersionNumbersCompareFromTheFirstPart(string mine, string other, int sign)
    {
        // The trailing ";" ends the version with no entries. Parts are compared from the left and
        // the first that differs decides: in 1.0.0.0.5 against 1.0.0.1.0 the fourth part, 0 < 1,
        // gives a negative result though 5 > 0; only the sign is checked.
        Assert.Equal(sign, System.Math.Sign(Read(mine + ";").CompareVersionNum(Read(other + ";"))));
    }

    [Fact]
    public void UpdatePackageKeepsItsPartsAndTheVersionFileInside()
    {
        string path = TempFile() + ".pkg";
        using (AlbenorFilePackage package = new AlbenorFilePackage())
        {
            package.CreatePart("version.txt").SetData(Encoding.UTF8.GetBytes("1.0.0.0.1;10,27,AB,0;"));
            package.CreatePart("ClientData/27.xml").SetData(new byte[] { 1, 2, 3 });
            package.WritePackage(path);
        }

        // A second package object opens the written file, so the parts checked below come only
        // from what was written to disk.
        using (AlbenorFilePackage package = new AlbenorFilePackage())
        {
            package.Open(path);
            TextVersionFileReader reader = new TextVersionFileReader();
            reader.ParsVersionBuffer(package.GetPart("version.txt").GetBuffer());

            Assert.Equal(new[] { 1, 0, 0, 0, 1 }, reader.VersionNumArray);
            Assert.Equal("AB", reader[SteinResType.ClientData][27].md5);
            Assert.Equal(new byte[] { 1, 2, 3 }, package.GetPart("ClientData/27.xml").GetBuffer());
        }
    }
}
