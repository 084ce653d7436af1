/*
 * Opens a loopback TCP pair, encodes a message from NetworkManager on one end and decodes a
 * handmade frame on the other, checking every byte. A sent frame has an 8-byte head: tag 0x24
 * 0x25, 2-byte total length, command, session. The received head uses a 4-byte length. Bodies are
 * big-endian, with strings prefixed by a 2-byte length.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

// The acknowledged TCP frames (MonoAckTcpMessage, as NetworkManager hands them out) and their
// big-endian body (MessageIoBuffer), sent and received over a loopback socket pair.
public class MessageFramingTests
{
    static (Socket client, Socket server) Connect()
    {
        // Port 0 lets the system pick a free port; the listener is stopped once its one connection
        // is accepted.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect((IPEndPoint)listener.LocalEndpoint);
        Socket server = listener.AcceptSocket();
        listener.Stop();
        // A 5-second receive timeout makes a missing frame fail the test instead of hanging it.
        client.ReceiveTimeout = server.ReceiveTimeout = 5000;
        return (client, server);
    }

    static byte[] Receive(Socket socket, int count)
    {
        byte[] data = new byte[count];
        int got = 0;
        while (got < count)
        {
            // One Receive call can return only part of the data, so the loop keeps reading until
            // count bytes have arrived.
            got += socket.Receive(data, got, count - got, SocketFlags.None);
        }
        return data;
    }

    [Fact]
    public void SentFrameHasTagLengthCommandSessionAndBigEndianBody()
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(0x0102);
        message.writeInt(0x0A0B0C0D);
        message.writeShort(-2);
        message.writeUTF("ok");
        message.writeLong(0x0102030405060708L);
        message.writeFloat(1.5f);
        short session = ((TcpMessage)message).SessionId;

        var (client, server) = Connect();
        using (client)
        using (server)
        {
            ((TcpMessage)message).encode(client);
            // 30 = 8 head bytes + 22 body bytes: int 4, short 2, "ok" 2 + 2, long 8, float 4.
            byte[] frame = Receive(server, 30);

            Assert.Equal(new byte[] { 0x24, 0x25, 0, 30, 0x01, 0x02, (byte)(session >> 8), (byte)session }, frame[0..8]);
            // -2 as a short is 0xFFFE, and 1.5f is 0x3FC00000 in IEEE 754.
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D, 0xFF, 0xFE, 0, 2, (byte)'o', (byte)'k', 1, 2, 3, 4, 5, 6, 7, 8, 0x3F, 0xC0, 0, 0 }, frame[8..30]);
        }
    }

    [Fact]
    public void ReceivedFrameGivesCommandSessionAndBody()
    {
        // The server's head: tag, 4-byte length of the whole frame, command; then session and body.
        byte[] body = { 0x0A, 0x0B, 0x0C, 0x0D, 0xFF, 0xFE, 0, 2, (byte)'o', (byte)'k', 0, 0, 0, 0, 0, 0, 1, 0, 0x3F, 0xC0, 0, 0 };
        // The length 10 + 22 = 32 includes the 10-byte head itself; 0x1234 is the session.
        byte[] head = { 0x24, 0x25, 0, 0, 0, (byte)(10 + body.Length), 0x01, 0x02, 0x12, 0x34 };

        var (client, server) = Connect();
        using (client)
        using (server)
        {
            server.Send(head);
            server.Send(body);
            TcpMessage message = new MonoAckTcpMessage();
            Assert.True(message.decode(client));

            Assert.Equal(0x0102, message.commandId);
            Assert.Equal(0x1234, message.SessionId);
            Assert.Equal(0x0A0B0C0D, message.readInt());
            Assert.Equal(-2, message.readShort());
            Assert.Equal("ok", message.readUTF());
            // The bytes 0,0,0,0,0,0,1,0 read big-endian give 256.
            Assert.Equal(256L, message.readLong());
            Assert.Equal(1.5f, message.readFloat());
        }
    }

}
