/*
 * Sends messages to the server through a Page WebSocket and checks the server log. The
 * 70000-character case goes past 65535, so its frame needs the 64-bit extended payload length that
 * WebSocket uses for large messages, while 200 uses the 16-bit form.
 */
using System.Net.WebSockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static ActiveXClient.Tests.App;

namespace ActiveXClient.Tests
{
    public class WebSocketTests
    {
        [Theory]
        [InlineData(200)]
        [InlineData(70000)]
        public void LongMessagesArriveWholeAndATypeNoBranchKnowsOpensNothing(int length)
        {
            // Counts open windows first, so the test can show that Type 9999 opens none.
            int windows = Ui(() => Application.OpenForms.Count);
            string message = "<Msg><Type>9999</Type><Note>" + new string('x', length) + "</Note></Msg>";
            using (Page page = new Page())
                page.Send("0001" + message);
            Wait(() => Log().Contains("消息内容：" + message) ? "" : null);
            Assert.Equal(windows, Ui(() => Application.OpenForms.Count));
        }

        [Fact]
        public void CloseFrameEndsTheConnection()
        {
            using (Page page = new Page())
            {
                // After the close handshake, the log must end with the connection-closed entry.
                page.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();
                Assert.Equal(WebSocketState.Closed, page.Socket.State);
            }
            Wait(() => Log().EndsWith("连接关闭") ? "" : null);
        }
    }
}
