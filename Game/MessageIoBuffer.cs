/*
 * Reads and writes primitive values in big-endian order through one byte array and a cursor,
 * _bufferIndex, which every read and write advances. A send message gets a new array of
 * NetworkConfig.MessageBodySize bytes and is filled from index zero. Received data replaces the
 * array through setData, which also rewinds the cursor. Reads and writes share the cursor, so a
 * buffer is filled or parsed but not both at once. Running past the end throws the array's
 * IndexOutOfRangeException.
 */
using System;
using System.Diagnostics;
using System.Text;

using UnityEngine;

/// <summary>
/// 消息缓冲对象
/// </summary>
public class MessageIoBuffer : AbstractPoolObject
{
    public const byte MESSAGE_TRUE = 0x01;
    public const byte MESSAGE_FALSE = 0x00;
    public const int MESSAGE_ERROR_PROCESSED = -2;

    /// <summary>
    /// The read source or write target; when sending, bufferIndex is the count of bytes written so
    /// far.
    /// </summary>
    protected byte[] buffer;
    //当前读取到的位置
    protected int _bufferIndex;
    protected IEncrypter _encrypter;

    public MessageIoBuffer()
    {
        _bufferIndex = 0;
    }

    public byte[] IOBuffer
    {
        get
        {
            return buffer;
        }
    }

    public int bufferIndex
    {
        get { return _bufferIndex; }
    }

    /// <summary>
    /// 初始化发送消息BUFFER，最大16K
    /// </summary>
    public virtual void InitAsSendMessage()
    {
        buffer = new byte[NetworkConfig.MessageBodySize];
    }

    /// <summary>
    /// Keeps the caller's array itself rather than a copy, and restarts reading at zero.
    /// </summary>
    public void setData(byte[] data)
    {
        buffer = data;
        _bufferIndex = 0;
    }

    /// <summary>
    /// Rewinds the cursor but keeps the array, so a reused object keeps its old bytes until they
    /// are overwritten or InitAsSendMessage allocates a new array.
    /// </summary>
    public override void POReset()
    {
        base.POReset();
        _bufferIndex = 0;
    }

    private static sbyte byteToSByte(byte n)
    {
        return (sbyte)n;
    }

    public static byte sbyteToByte(sbyte n)
    {
        return (byte)n;
    }

    public int readSbyte(sbyte[] buffer, int start, int length)
    {
        for (int i = 0; i < length; i++)
        {
            buffer[start + i] = readSbyte();
        }
        return length;
    }
    
    public sbyte readSbyte()
    {
        return byteToSByte(buffer[_bufferIndex++]);
    }

    public byte readByte()
    {
        return buffer[_bufferIndex++];
    }

    public bool ReadByteBool()
    {
        return readByte() == MESSAGE_TRUE ? true : false;
    }

    public byte readUnsingedByte()
    {
        // Masking a byte with 0xff changes nothing, so this returns the same value as readByte.
        return (byte)(buffer[_bufferIndex++] & 0xff);
    }

    public short readShort()
    {

        // The bytes are stored in reverse order so that BitConverter, which uses machine order,
        // reads them as big-endian. Example: the bytes 0x01 0x02 give 258 on a little-endian
        // machine.
        byte[] tempByte = new byte[2];
        tempByte[1] = buffer[_bufferIndex++];
        tempByte[0] = buffer[_bufferIndex++];
        return BitConverter.ToInt16(tempByte,0);
    }

    public ushort readUnsingedShort()
    {
        byte[] tempByte = new byte[2];
        tempByte[1] = buffer[_bufferIndex++];
        tempByte[0] = buffer[_bufferIndex++];
        return BitConverter.ToUInt16(tempByte, 0);
    }

    public bool readBoolean()
    {
        return readUnsingedByte() == 0 ? false : true;
    }

    public int readInt()
    {
        // C# evaluates operands left to right, so the first byte read lands in the top bits.
        // Example: the bytes 0x00 0x00 0x01 0x2C give 300.
        return (0xff & buffer[_bufferIndex++]) << 24 | (0xff & buffer[_bufferIndex++]) << 16 | (0xff & buffer[_bufferIndex++]) << 8 | 0xff & buffer[_bufferIndex++];
    }

    public long readLong()
    {
        // Each byte is cast to long before shifting, so shifts of 32 bits and more keep their bits
        // instead of wrapping as an int shift would.
        return ((long)(buffer[_bufferIndex++]) & 0xff) << 56 | ((long)(buffer[_bufferIndex++]) & 0xff) << 48 | ((long)(buffer[_bufferIndex++]) & 0xff) << 40 | ((long)(buffer[_bufferIndex++]) & 0xff) << 32 | ((long)(buffer[_bufferIndex++]) & 0xff) << 24 | ((long)(buffer[_bufferIndex++]) & 0xff) << 16 | ((long)(buffer[_bufferIndex++]) & 0xff) << 8 | ((long)(buffer[_bufferIndex++]) & 0xff);
    }

    public float readFloat()
    {
        byte[] tempByte = new byte[4];
        tempByte[3] = buffer[_bufferIndex++];
        tempByte[2] = buffer[_bufferIndex++];
        tempByte[1] = buffer[_bufferIndex++];
        tempByte[0] = buffer[_bufferIndex++];
        return BitConverter.ToSingle(tempByte,0);
    }

    /// <summary>
    /// The format is a two-byte unsigned length followed by that many UTF-8 bytes; a zero length
    /// consumes only the prefix. The cursor advances by length even when decoding fails, which
    /// keeps later reads aligned.
    /// </summary>
    public string readUTF()
    {
        //read length
        ushort length = readUnsingedShort();
        if (length > 0)
        {
            string retValue = string.Empty;
            try
            {
                //读取了错误
                retValue = System.Text.Encoding.UTF8.GetString(buffer, _bufferIndex, length);
            }
            catch (Exception e)
            {
                Log.PrintError(string.Format("[MsgIOException]{0}",e.ToString()), Log.LogSource.None);
            }
            _bufferIndex += length;
            return retValue;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns null, not an empty array, when size is zero or negative; readByteArray does the
    /// same.
    /// </summary>
    public sbyte[] readSbyteArray(int size)
    {
        sbyte[] retValue = null;
        if (size > 0)
        {
            retValue = new sbyte[size];
            for (int i = 0; i < size; i++)
            {
                retValue[i] = readSbyte();
            }
        }
        return retValue;
    }

    public byte[] readByteArray(int size)
    {
        byte[] retValue = null;
        if (size > 0)
        {
            retValue = new byte[size];
            for (int i = 0; i < size; i++)
            {
                retValue[i] = readByte();
            }
        }
        return retValue;
    }

    public void writeSbyte(sbyte b)
    {
        buffer[_bufferIndex++] = sbyteToByte(b);
    }
    
    public void writeByte(byte b)
    {
        buffer[_bufferIndex++] = b;
    }

    public void writeShort(short i)
    {
        // Example: 0x1234 writes 0x12 and then 0x34.
        buffer[_bufferIndex++] = (byte)((0xff00 & i) >> 8);
        buffer[_bufferIndex++] = (byte)(0xff & i);
    }

    public void writeBoolean(bool i)
    {
        if (i)
        {
            buffer[_bufferIndex++] = MESSAGE_TRUE;
        }
        else
        {
            buffer[_bufferIndex++] = MESSAGE_FALSE;
        }
    }

    public void writeInt(int i)
    {
        // 0xff000000 is a uint literal, so the expression is computed as a long and the shifted
        // result stays between 0 and 255 before the cast.
        buffer[_bufferIndex++] = (byte)((0xff000000 & i) >> 24);
        buffer[_bufferIndex++] = (byte)((0xff0000 & i) >> 16);
        buffer[_bufferIndex++] = (byte)((0xff00 & i) >> 8);
        buffer[_bufferIndex++] = (byte)(0xff & i);
    }
    public void writeLong(long i)
    {
        // Writes the high 32 bits and then the low 32, each with its most significant byte first.
        // This gives the eight-byte order that readLong expects.
        buffer[_bufferIndex++] = (byte)(((i >> 32) & 0xff000000) >> 24);
        buffer[_bufferIndex++] = (byte)(((i >> 32) & 0xff0000) >> 16);
        buffer[_bufferIndex++] = (byte)(((i >> 32) & 0xff00) >> 8);
        buffer[_bufferIndex++] = (byte)((i >> 32) & 0xff);
        buffer[_bufferIndex++] = (byte)(((i) & 0xff000000) >> 24);
        buffer[_bufferIndex++] = (byte)(((i) & 0xff0000) >> 16);
        buffer[_bufferIndex++] = (byte)(((i) & 0xff00) >> 8);
        buffer[_bufferIndex++] = (byte)((i) & 0xff);
    }

    public void writeFloat(float i)
    {
        // The bytes are reversed in the same way readFloat reads them.
        byte[] tempByte = BitConverter.GetBytes(i);
        buffer[_bufferIndex++] = tempByte[3];
        buffer[_bufferIndex++] = tempByte[2];
        buffer[_bufferIndex++] = tempByte[1];
        buffer[_bufferIndex++] = tempByte[0];
    }

    public void writeUTF(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            s = string.Empty;
        }
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);

        // The prefix is the UTF-8 byte count, not the character count. Example: three two-byte
        // characters write a prefix of 6.
        short length = (short)bytes.Length;
        writeShort(length);
        if (length > 0)
        {
            Array.Copy(bytes, 0, buffer, _bufferIndex, length);
            _bufferIndex += length;
        }
    }

    /// <summary>
    /// Logs the whole array, including the bytes past the cursor, once in decimal and once in hex.
    /// </summary>
    public void PrintBuffer()
    {
        StringBuilder bufferString = new StringBuilder();
        foreach (byte btemp in buffer)
        {
            bufferString.Append(btemp.ToString());
            bufferString.Append(" ");
        }

       UnityEngine.Debug.Log(bufferString.ToString());

        UnityEngine.Debug.Log(BitConverter.ToString(buffer));
    }

    /// <summary>
    /// After this, any read or write throws until setData or InitAsSendMessage supplies a new
    /// array.
    /// </summary>
    public void Release()
    {
        buffer = null;
    }
}
