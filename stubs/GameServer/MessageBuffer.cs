// Stand-in game server: writes and reads message bodies in the client's layout (MessageIoBuffer): big-endian
// numbers, bool and byte as one byte, string as u16 length + UTF-8.
using System.IO;
using System.Text;

public class MessageWriter
{
    private readonly MemoryStream _stream = new MemoryStream();

    public void WriteByte(byte value)
    {
        _stream.WriteByte(value);
    }

    public void WriteSbyte(sbyte value)
    {
        _stream.WriteByte((byte)value);
    }

    public void WriteBool(bool value)
    {
        _stream.WriteByte(value ? (byte)1 : (byte)0);
    }

    public void WriteShort(short value)
    {
        _stream.WriteByte((byte)(value >> 8));
        _stream.WriteByte((byte)value);
    }

    public void WriteInt(int value)
    {
        WriteShort((short)(value >> 16));
        WriteShort((short)value);
    }

    public void WriteLong(long value)
    {
        WriteInt((int)(value >> 32));
        WriteInt((int)value);
    }

    public void WriteUTF(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        WriteShort((short)bytes.Length);
        _stream.Write(bytes, 0, bytes.Length);
    }

    public byte[] ToArray()
    {
        return _stream.ToArray();
    }
}

public class MessageReader
{
    private readonly byte[] _data;
    private int _index;

    public MessageReader(byte[] data, int start)
    {
        _data = data;
        _index = start;
    }

    public int Length
    {
        get { return _data.Length; }
    }

    public byte ReadByte()
    {
        return _data[_index++];
    }

    public short ReadShort()
    {
        return (short)(ReadByte() << 8 | ReadByte());
    }

    public int ReadInt()
    {
        return ReadByte() << 24 | ReadByte() << 16 | ReadByte() << 8 | ReadByte();
    }

    public string ReadUTF()
    {
        int length = (ushort)ReadShort();
        string value = Encoding.UTF8.GetString(_data, _index, length);
        _index += length;
        return value;
    }
}
