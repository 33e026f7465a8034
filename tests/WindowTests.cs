/*
 * Opens each message-driven window from a Page and checks what it shows or replies. Report and
 * document messages fill a grid or a text control. The signing window returns a base64 PNG of its
 * pad in a JSON reply, refuses an empty or cleared pad, replies false when closed unsigned, and
 * gives no reply once the page is gone. Stroke draws on the pad by invoking the protected mouse
 * handlers directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static ActiveXClient.Tests.App;

namespace ActiveXClient.Tests
{
    public class WindowTests
    {
        [Fact]
        public void ReportMessageIsLoggedAndShowsTheReportRows()
        {
            string message = "<Msg><Type>1000</Type><GridDataURL>http://127.0.0.1:9999/report.xml</GridDataURL></Msg>";
            GridReport report = NewForm<GridReport>(page => page.Send("0001" + message), out _);
            Assert.Contains("触发Socket事件：消息类型：0001，消息内容：" + message, Log());
            DataGridView grid = Find<DataGridView>(report, "Grid");
            Assert.True(grid.ReadOnly);
            // Duplicate RoomSign values are kept, so rows are not merged.
            Assert.Equal(new object[] { "1-101", "1-102", "1-102" }, Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["RoomSign"].Value).ToArray()));
        }

        [Fact]
        public void DocumentMessageShowsTheDocument()
        {
            WebOffice office = NewForm<WebOffice>(page => page.Send("0001<Msg><Type>1002</Type><FileURL>http://127.0.0.1:9999/document.txt</FileURL></Msg>"), out _);
            Assert.StartsWith("物业服务合同", Text(office, "axWebOffice1"));
        }

        [Fact]
        public void SignatureComesBackAsAPngOfThePad()
        {
            BillingSign sign = Sign(out Page page);
            Assert.Equal("请签名确认", Text(sign, "labelTitle"));
            PictureBox pad = Find<PictureBox>(sign, "pad");
            Stroke(pad);
            Click(sign, "btnOK");
            // The whole reply must be this JSON object; group 1 captures the base64 PNG.
            string png = Regex.Match(page.Receive(), "^{\"Result\":\"true\",\"SignImg\":\"([^\"]+)\"}$").Groups[1].Value;
            using (Bitmap image = new Bitmap(new MemoryStream(Convert.FromBase64String(png))))
            {
                Assert.Equal(Ui(() => pad.Size), image.Size);
                // (55, 45) is the stroke's midpoint: t = 0.5 gives x = 10 + 90 × 0.5 = 55 and y =
                // 10 + 70 × 0.5 = 45.
                Assert.Equal(Color.Black.ToArgb(), image.GetPixel(55, 45).ToArgb());
            }
            Assert.False(Ui(() => sign.Visible));
        }

        [Fact]
        public void AnEmptyOrClearedPadIsRefusedClosingUnsignedRepliesFalseAndAGonePageGetsNoReply()
        {
            BillingSign sign = Sign(out Page page);
            // With no stroke, OK only raises a prompt, answered here with OK.
            Assert.Equal(new[] { "请签名" }, Click(sign, "btnOK", "OK"));
            Stroke(Find<PictureBox>(sign, "pad"));
            Click(sign, "btnClear");
            // Clear empties the pad, so the earlier stroke no longer counts.
            Assert.Equal(new[] { "请签名" }, Click(sign, "btnOK", "OK"));
            Ui(() => sign.Close());
            // Closing without a signature sends a false result.
            Assert.Equal("{\"Result\":\"false\"}", page.Receive());
            sign = Sign(out page);
            page.Dispose();
            // Waits until the server side sees the socket drop before confirming.
            Wait(() => sign.webSocket.SendSocket.Connected ? null : "");
            Stroke(Find<PictureBox>(sign, "pad"));
            Click(sign, "btnOK");
            // The window still hides after confirming, even though no page is left to get the
            // reply.
            Wait(() => sign.Visible ? null : "");
        }

        private static BillingSign Sign(out Page page) => NewForm<BillingSign>(p => p.Send("0001<Msg><Type>3001</Type><Title>请签名确认</Title></Msg>"), out page);

        /// <summary>A stroke from (10, 10) to (100, 80) with the left button down.</summary>
        private static void Stroke(PictureBox pad)
        {
            // OnMouseDown and OnMouseMove are protected, so reflection calls them directly to
            // simulate the drag.
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            Ui(() =>
            {
                typeof(Control).GetMethod("OnMouseDown", flags).Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                typeof(Control).GetMethod("OnMouseMove", flags).Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 100, 80, 0) });
            });
        }
    }
}
