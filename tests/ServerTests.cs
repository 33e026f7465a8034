using System;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static ActiveXClient.Tests.App;

namespace ActiveXClient.Tests
{
    public class ServerTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void MainWindowOpensListensOnThePortAndLogs()
        {
            Assert.True(Ui(() => Server.Visible && Server.Icon != null && Server.Text == "cysavik"));
            Assert.Contains("开始监听端口：8181", Log());
            using (new TcpClient("127.0.0.1", 8181))
                Wait(() => Log().Contains("客户端连接") ? "" : null);
        }

        /// <summary>
        /// Xvfb has no window manager to minimise a shown window, so this minimises one not yet shown. The tray's
        /// double-click is not tried: Mono reports a hidden window as Normal, so its handler finds nothing to restore.
        /// </summary>
        [Fact]
        public void MinimisingHidesTheWindowToTheTray()
        {
            Ui(() =>
            {
                ActiveXServer server = new ActiveXServer { WindowState = FormWindowState.Minimized };
                typeof(Control).GetMethod("OnResize", Private).Invoke(server, new object[] { EventArgs.Empty });
                Assert.False(server.Visible || server.ShowInTaskbar);
                Assert.True(((NotifyIcon)typeof(ActiveXServer).GetField("NotifyIcon", Private).GetValue(server)).Visible);
            });
        }
    }
}
