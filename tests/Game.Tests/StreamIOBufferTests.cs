using Xunit;

public class StreamIOBufferTests
{
    [Fact]
    public void WritesLittleEndianNumbersAndLengthPrefixedUtf8()
    {
        StreamIOBuffer buffer = new StreamIOBuffer();
        buffer.InitAsSendMessage();
        buffer.writeInt(0x01020304);
        buffer.writeUTF("héros");
        buffer.writeShort(-2);

        byte[] bytes = buffer.ToArray();
        Assert.Equal(new byte[] { 4, 3, 2, 1, 6, 0 }, bytes[0..6]);
        Assert.Equal(4 + 2 + 6 + 2, buffer.bufferIndex);

        StreamIOBuffer reader = new StreamIOBuffer();
        reader.SetData(bytes);
        Assert.Equal(0x01020304, reader.readInt());
        Assert.Equal("héros", reader.readUTF());
        Assert.Equal(-2, reader.readShort());
    }
}
