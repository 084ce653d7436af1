/*
 * Guesses the text encoding of a file or stream from its first bytes. The FileStream overloads
 * recognise only a byte order mark for UTF-16 big-endian, UTF-16 little-endian or UTF-8, and
 * otherwise return the given default or Encoding.Default. The Stream overload checks the same
 * marks and, when none matches, scans the whole stream; it reports UTF-8 when every byte sequence
 * is well-formed UTF-8.
 */
using System.IO;
using System.Text;
using System;

public static class TxtFileEncoding
{
    public static Encoding GetEncoding(string fileName)
    {
        return GetEncoding(fileName, Encoding.Default);
    }

    public static Encoding GetEncoding(FileStream stream)
    {
        return GetEncoding(stream, Encoding.Default);
    }

    public static Encoding GetEncoding(string fileName, Encoding defaultEncoding)
    {
        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        Encoding targetEncoding = GetEncoding(fs, defaultEncoding);
        fs.Close();
        return targetEncoding;
    }

    public static Encoding GetEncoding(FileStream stream, Encoding defaultEncoding)
    {
        Encoding targetEncoding = defaultEncoding;
        // A stream shorter than two bytes cannot hold a mark and gets the default.
        if (stream != null && stream.Length >= 2)
        {
            //保存文件流的前4个字节
            byte byte1 = 0;
            byte byte2 = 0;
            byte byte3 = 0;
            byte byte4 = 0;

            //保存当前Seek位置
            long origPos = stream.Seek(0, SeekOrigin.Begin);
            stream.Seek(0, SeekOrigin.Begin);

            int nByte = stream.ReadByte();
            byte1 = Convert.ToByte(nByte);
            byte2 = Convert.ToByte(stream.ReadByte());
            if (stream.Length >= 3)
            {
                byte3 = Convert.ToByte(stream.ReadByte());
            }
            if (stream.Length >= 4)
            {
                byte4 = Convert.ToByte(stream.ReadByte());
            }

            //根据文件流的前4个字节判断Encoding
            //Unicode {0xFF, 0xFE, 0x41}
            //BE-Unicode {0xFE, 0xFF, 0x00}
            //UTF8 = {0xEF, 0xBB, 0xBF}
            if (byte1 == 0xFE && byte2 == 0xFF)//UnicodeBe
            {
                targetEncoding = Encoding.BigEndianUnicode;
            }
            // FF FE followed by FF is not taken as UTF-16 little-endian here.
            if (byte1 == 0xFF && byte2 == 0xFE && byte3 != 0xFF)//Unicode
            {
                targetEncoding = Encoding.Unicode;
            }
            if (byte1 == 0xEF && byte2 == 0xBB && byte3 == 0xBF)//UTF8
            {
                targetEncoding = Encoding.UTF8;
            }

            //恢复Seek位置       
            stream.Seek(origPos, SeekOrigin.Begin);
        }
        return targetEncoding;
    }

    public static Encoding GetEncoding(Stream fs)
    {
        byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
        byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
        byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF };//带BOM

        Encoding reVal = Encoding.Default;

        // Closing this reader at the end also closes the stream passed in.
        BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
        byte[] ss = r.ReadBytes(4);
        // Short input is padded with zeros so the index checks below stay in range.
        if (ss.Length < 4)
            Array.Resize(ref ss, 4);
        if (ss[0] == 0xFE && ss[1] == 0xFF && ss[2] == 0x00)
        {
            reVal = Encoding.BigEndianUnicode;
        }
        else if (ss[0] == 0xFF && ss[1] == 0xFE)
        {
            reVal = Encoding.Unicode;
        }
        else if (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF)
        {
            reVal = Encoding.UTF8;
        }
        else
        {
            int i;
            int.TryParse(fs.Length.ToString(), out i);
            fs.Seek(0, SeekOrigin.Begin);
            // Rereads the whole stream from the start for the UTF-8 scan.
            ss = r.ReadBytes(i);
            if (IsUTF8Bytes(ss))
                reVal = Encoding.UTF8;
        }
        r.Close();
        return reVal;
    }

    public static bool IsUTF8NoBom(string fileName)
    {
        return false;
    }

    private static bool IsUTF8Bytes(byte[] data)
    {
        // Bytes still expected for the current character, counting its lead byte; 1 means the next
        // byte starts a new character.
        int charByteCounter = 1;　 //计算当前正分析的字符应还有的字节数
        byte curByte; //当前分析的字节.
        for (int i = 0; i < data.Length; i++)
        {
            curByte = data[i];
            if (charByteCounter == 1)
            {
                if (curByte >= 0x80)
                {
                    //判断当前
                    while (((curByte <<= 1) & 0x80) != 0)
                    {
                        // Counts the leading 1 bits of a lead byte: 0xE4 (1110 0100) gives 3,
                        // meaning a lead byte plus two continuation bytes.
                        charByteCounter++;
                    }
                    //标记位首位若为非0 则至少以2个1开始 如:110XXXXx 1110XXXx 11110XXX
                    //减掉1个1 110XXXXx 1110XXXx 11110XXX
                    //减掉1个1 110XXXXx 1110XXXx 11110XXX
                    if (charByteCounter == 1 || charByteCounter > 6)
                    {
                        // A lone 10xxxxxx byte gives 1 and cannot start a character, and more than
                        // six leading ones is not a lead byte.
                        return false;
                    }
                }
            }
            else
            {
                //若是UTF-8 此时第一位必须为1
                if ((curByte & 0xC0) != 0x80)
                {
                    return false;
                }
                // Each continuation byte must match 10xxxxxx and counts down by one; 0xC3 0xA9
                // passes, while 0xC3 0x41 fails.
                charByteCounter--;
            }
        }
        // Input that ends partway through a sequence fails; empty or ASCII-only input passes.
        if (charByteCounter > 1)
        {
            return false;
        }
        return true;
    }
}
