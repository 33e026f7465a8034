/*
 * Drives the EtCell window by sending its open message from a Page, then reads its grid control,
 * axEtCell1, as the sheet. Open, Sheet and Cell chain together: open the window, fetch its grid,
 * then read one cell using 1-based row and column numbers. The tests check filled text and images,
 * a slip whose data lookup is refused, the placement of signature and QR code images, the fallback
 * image for oversized text, and export through the save dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ActiveXClient.Tests.App;

namespace ActiveXClient.Tests
{
    public class EtCellTests
    {
        [Fact]
        public void TemplateDataFillsTheCellsAndPutsTheQRCodesWhereTheirTagsSay()
        {
            // The template's data fills plain text cells, and image cells hold QR codes placed at
            // the cells their tags map to.
            DataGridView sheet = Sheet(Open("http://127.0.0.1:9999/etcell.xml"));
            Assert.Equal("物业服务费收费通知单", Cell(sheet, 1, 2));
            // Cell takes 1-based positions, so (24, 3) reads grid row index 23, column index 2.
            Assert.Equal("280.00", Cell(sheet, 24, 3));
            Assert.IsAssignableFrom<Image>(Cell(sheet, 3, 8));
            Assert.IsAssignableFrom<Image>(Cell(sheet, 23, 8));
        }

        [Fact]
        public void IncidentSlipIsBuiltFromTheServiceAnswer()
        {
            DataGridView sheet = Sheet(Open("http://127.0.0.1:9999/incident.xml"));
            Assert.Equal("BS20261213002", Cell(sheet, 5, 9));
            Assert.Equal("公区报事", Cell(sheet, 6, 4));
            Assert.Equal("3号楼大堂", Cell(sheet, 6, 7));
            // When the service answers, the slip's own text at row 1, column 4 is gone, unlike the
            // refused case below.
            Assert.Null(Cell(sheet, 1, 4));
        }

        [Fact]
        public void AnIncidentTheServiceRefusesLeavesTheSlipsOwnCells()
        {
            string file = Path.GetTempFileName();
            // Copies the served incident.xml from the output's www folder with IncidentID 1002
            // changed to 9999, so the lookup is refused; the temp file is then opened through its
            // file URI.
            File.WriteAllText(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www", "incident.xml")).Replace("<IncidentID>1002", "<IncidentID>9999"));
            DataGridView sheet = Sheet(Open(new Uri(file).AbsoluteUri));
            Assert.Equal("报事派工单", Cell(sheet, 1, 4));
            // A single row shows the sheet was not rebuilt from service data.
            Assert.Equal(1, Ui(() => sheet.RowCount));
        }

        [Fact]
        public void EverySignatureImageAndTheProjectQRCodeLandWhereTheirTagsSay()
        {
            string file = Path.GetTempFileName();
            // The same signature tag is written twice; the two copies are expected 25 rows apart,
            // at rows 25 and 50 in column 9.
            string image = "<SignatoryImg1906>http://127.0.0.1:9999/images/slogan.jpg</SignatoryImg1906>";
            File.WriteAllText(file, "<EtCell><CommID>190604</CommID>" + image + image + "<fenlerex>1-101</fenlerex><CELLDATA><CELL><ROW>1</ROW><COL>2</COL><VALUE>业主签字确认单</VALUE></CELL></CELLDATA><COMMANDS /></EtCell>");
            DataGridView sheet = Sheet(Open(new Uri(file).AbsoluteUri));
            Assert.IsAssignableFrom<Image>(Cell(sheet, 25, 9));
            Assert.IsAssignableFrom<Image>(Cell(sheet, 50, 9));
            // The cell at (2, 7) must match, pixel for pixel, the QR code that GetImg makes from
            // the fenlerex text 1-101 at size 100.
            Assert.Equal(Pixels(Ui(() => new EtCell().GetImg("1-101", 100))), Ui(() => Pixels((Image)Cell(sheet, 2, 7))));
        }

        [Fact]
        public void TextNoQRVersionHoldsGivesTheBlankImage()
        {
            // 3000 bytes exceed what any QR version holds, so GetImg gives a 50 by 50 image
            // instead.
            Assert.Equal(new Size(50, 50), Ui(() => new EtCell().GetImg(new string('x', 3000), 100).Size));
        }

        [Fact]
        public void ExportWritesTheCells()
        {
            EtCell window = Open("http://127.0.0.1:9999/etcell.xml");
            // A fresh GUID name keeps runs from reading an older export.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            Click(window, "btnExcel");
            Form save = Dialog("DialogForm");
            Ui(() =>
            {
                // The combo box preset to 111.xls is the dialog's file name box; typing the path
                // there chooses where the export goes.
                save.Controls.OfType<ComboBox>().Single(box => box.Text == "111.xls").Text = path;
                save.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
            });
            Assert.Equal("导出成功", Answer("OK"));
            // Line index 2 is the third line; cells are tab-separated and empty ones are kept, so
            // columns stay aligned.
            Assert.Equal("\t房号\t1-101\t\t\t\t\t", File.ReadAllLines(path)[2]);
            DismissDialog();
        }

        /// <summary>
        /// The message is the 0001 prefix plus a Type 1001 Msg naming the cell file and the data
        /// URL; isSel is left empty.
        /// </summary>
        private static EtCell Open(string dataUrl) =>
            NewForm<EtCell>(page => page.Send("0001<Msg><Type>1001</Type><EtCellFileName>WY_1824.cll</EtCellFileName><EtCellDataURL>" + dataUrl + "</EtCellDataURL><isSel></isSel></Msg>"), out _);

        private static DataGridView Sheet(EtCell window) => Find<DataGridView>(window, "axEtCell1");

        /// <summary>
        /// Copies the image into a Bitmap and flattens it row by row into ARGB values; index i maps
        /// to x = i % width, y = i / width, so with width 50, i = 120 is (20, 2).
        /// </summary>
        private static int[] Pixels(Image image)
        {
            using (Bitmap bitmap = new Bitmap(image))
                return Enumerable.Range(0, bitmap.Width * bitmap.Height).Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb()).ToArray();
        }

        private static object Cell(DataGridView sheet, int row, int col) => Ui(() => sheet.Rows[row - 1].Cells[col - 1].Value);
    }
}
