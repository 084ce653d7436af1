using System.Diagnostics;
using System.Threading;
using Xunit;

// The acknowledged TCP protocol against the stand-in server: requests it does not serve get an empty
// acknowledgement (ECHO), which the client's network must take at once to send the next request.
public class AckJobTests
{
    class Counter : IMessageListener
    {
        public int echoes;

        public bool OnMessage(MessageBase message)
        {
            echoes += message.commandId == 0 ? 1 : 0;
            return true;
        }
    }

    [Fact]
    public void TenUnservedRequestsInARowAreEachAcknowledgedAtOnce()
    {
        using (GameHost host = new GameHost())
        {
            MonoAckTcpNetwork network = MonoAckTcpNetwork.GetInstance();
            Counter counter = new Counter();
            network.Startup(null);
            network.AddMessageListener(counter);
            ManualResetEventSlim connected = new ManualResetEventSlim();
            network.OnConnectedEvent += connected.Set;
            network.Connect("127.0.0.1", host.TcpPort);
            Assert.True(connected.Wait(5000));
            for (int i = 0; i < 10; i++)
            {
                // GM_COMMAND_MESSAGE: the stand-in serves no GM commands.
                network.SendMessage(NetworkManager.GetInstance().GetMessage(MessageCommands.GM_COMMAND_MESSAGE));
            }
            Stopwatch clock = Stopwatch.StartNew();
            while (counter.echoes < 10 && clock.ElapsedMilliseconds < 3000)
            {
                Thread.Sleep(10);
                network.FrameUpdate(0.01f);
            }
            network.RemoveMessageListener(counter);
            network.Terminate();

            Assert.Equal(10, counter.echoes);
        }
    }
}
