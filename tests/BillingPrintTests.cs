/*
 * Drives BillingPrint through the socket. Each test sends a 2001 message from a new Page, naming
 * an XML file on the Service listener, and waits for the print form to open. It then checks the
 * fields filled and the JSON replies for button_run, button_red and btnGiveUp, and for closing the
 * form. A printType of 1 fills the whole form, while 2 fills only the code, the number and the
 * type.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ActiveXClient.Tests.App;

namespace ActiveXClient.Tests
{
    public class BillingPrintTests
    {
        /// <summary>
        /// The reply expected when issuing fails or the form closes: the code and number are both
        /// "0".
        /// </summary>
        private const string Failure = "{\"Result\":\"false\",\"Fpdm\":\"0\",\"Fphm\":\"0\"}";

        [Fact]
        public void InvoiceMessageFillsTheForm()
        {
            BillingPrint form = Open("invoice.xml", 1, out _);
            Assert.Equal("阳光花园业主委员会", Text(form, "txt_xg_gmfmc"));
            DataGridView grid = Find<DataGridView>(form, "Grid");
            // Rows where IsNewRow is true are left out; column 1 holds each line's name.
            Assert.Equal(new object[] { "物业服务费", "停车服务费" }, Ui(() => grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[1].Value).ToArray()));
            // Row 1, columns 4 to 6, must read 2, 150.00 and 300.00, where 2 × 150.00 = 300.00.
            Assert.Equal(new object[] { "2", "150.00", "300.00" }, Ui(() => new[] { grid.Rows[1].Cells[4].Value, grid.Rows[1].Cells[5].Value, grid.Rows[1].Cells[6].Value }));
            Assert.Equal("增值税普通发票", Text(form, "combo_type"));
            Assert.Equal("500", Text(form, "combo_time"));
        }

        [Fact]
        public void IssuingRepliesTheNumbersAndClosingRepliesFailure()
        {
            BillingPrint form = Open("invoice.xml", 1, out Page page);
            // button_run asks once for confirmation, and Yes issues. The reply carries a fixed
            // code and an eight-digit number, which must also appear in label_fphm.
            Assert.Equal(new[] { "你开的是增值税普通发票" }, Click(form, "button_run", "Yes"));
            string reply = page.Receive();
            Assert.Matches("^{\"Result\":\"true\",\"Fpdm\":\"3200191320\",\"Fphm\":\"[0-9]{8}\"}$", reply);
            Assert.Contains("\"" + Text(form, "label_fphm") + "\"", reply);
            // Closing after a successful issue still sends Failure, so the test reads that reply
            // as well.
            Ui(() => form.Close());
            Assert.Equal(Failure, page.Receive());
        }

        [Fact]
        public void IssuingWithoutGoodsLinesRepliesFailureAndShowsTheError()
        {
            // invoice-reprint.xml has no goods lines, so issuing fails and label_error gives the
            // reason.
            BillingPrint form = Open("invoice-reprint.xml", 1, out Page page);
            Click(form, "button_run", "Yes");
            Assert.Equal(Failure, page.Receive());
            Assert.Equal("没有明细行", Text(form, "label_error"));
        }

        [Fact]
        public void ReprintFillsOnlyTheNumbersAndRedAndVoidReply()
        {
            BillingPrint form = Open("invoice-reprint.xml", 2, out Page page);
            Assert.Equal("", Text(form, "txt_xg_gmfmc"));
            Assert.Equal("032001900111", Text(form, "text_fpdm"));
            Assert.Equal("00000001", Text(form, "text_fphm"));
            Assert.Equal("增值税电子发票", Text(form, "combo_type"));
            Click(form, "button_red");
            // The two replies differ: button_red's Message keeps single quotes and btnGiveUp's
            // does not, and both are compared exactly.
            Assert.Equal("{\"Result\":\"true\",\"Message\":\"'成功'\"}", page.Receive());
            Click(form, "btnGiveUp");
            Assert.Equal("{\"Result\":\"true\",\"Message\":\"成功\"}", page.Receive());
        }

        [Fact]
        public void AnEmptyTypeOrTimeIsRefused()
        {
            BillingPrint form = Open("invoice.xml", 1, out _);
            // SelectedIndex 0 on combo_type and -1 on combo_time each count as no choice and block
            // the action.
            Ui(() => Find<ComboBox>(form, "combo_type").SelectedIndex = 0);
            Click(form, "button_run");
            Assert.Equal("请选择票据种类", Text(form, "label_error"));
            Ui(() => Find<ComboBox>(form, "combo_time").SelectedIndex = -1);
            Click(form, "button_print");
            Assert.Equal("请选择时间间隔", Text(form, "label_error"));
        }

        /// <summary>
        /// The message is the four-character type 0001 followed by XML whose URL points at port
        /// 9999, where App starts the Service listener.
        /// </summary>
        private static BillingPrint Open(string file, int printType, out Page page) =>
            NewForm<BillingPrint>(p => p.Send("0001<Msg><Type>2001</Type><PrintCellDataURL>http://127.0.0.1:9999/" + file + "</PrintCellDataURL><printType>" + printType + "</printType></Msg>"), out page);
    }
}
