// Stand-in for the EtCell ActiveX report control (AxETCELLLib), which needs the vendor's OCX on Windows.
// The sheet is a DataGridView with 1-based cells; Print is the printer stand-in and writes the sheet
// as a PNG into a "print" folder beside the program.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace AxETCELLLib
{
    public class _DEtCellEvents_OnExitEditEvent : EventArgs
    {
    }

    public delegate void _DEtCellEvents_OnExitEditEventHandler(object sender, _DEtCellEvents_OnExitEditEvent e);

    public class AxEtCell : DataGridView
    {
        public AxHost.State OcxState { get; set; }
        public string FileName { get; set; }
        public event _DEtCellEvents_OnExitEditEventHandler OnExitEdit;

        public AxEtCell()
        {
            AllowUserToAddRows = false;
            CellEndEdit += (sender, e) => OnExitEdit?.Invoke(this, new _DEtCellEvents_OnExitEditEvent());
        }

        public string HttpGetText(string url)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                return client.DownloadString(url);
        }

        /// <summary>Puts each &lt;CELL&gt;&lt;ROW/&gt;&lt;COL/&gt;&lt;VALUE/&gt;&lt;/CELL&gt; value into its cell.</summary>
        public void ImportXML(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            foreach (XmlNode cell in document.SelectNodes("//CELL"))
                Cell(int.Parse(cell["ROW"].InnerText), int.Parse(cell["COL"].InnerText)).Value = cell["VALUE"].InnerText;
        }

        public void InsertCellImage(int row, int col, string file, int style)
        {
            if (!File.Exists(file))
                return;
            Cell(row, col);
            Rows[row - 1].Cells.RemoveAt(col - 1);
            Rows[row - 1].Cells.Insert(col - 1, new DataGridViewImageCell { ImageLayout = DataGridViewImageCellLayout.Zoom, Value = Image.FromFile(file) });
            Rows[row - 1].Height = Math.Max(Rows[row - 1].Height, 100);
        }

        public void Print(bool showDialog)
        {
            string folder = Path.Combine(Application.StartupPath, "print");
            Directory.CreateDirectory(folder);
            using (Bitmap sheet = Picture())
                sheet.Save(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png"), ImageFormat.Png);
        }

        public void PrintPreview()
        {
            Form preview = new Form { Text = "打印预览", AutoScroll = true, Size = new Size(900, 700) };
            preview.Controls.Add(new PictureBox { Image = Picture(), SizeMode = PictureBoxSizeMode.AutoSize });
            preview.Show();
        }

        /// <summary>Writes the cells tab-separated, a line a row.</summary>
        public bool SaveAs(string path)
        {
            File.WriteAllLines(path, Rows.Cast<DataGridViewRow>().Select(row => string.Join("\t", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value as string))), Encoding.UTF8);
            return true;
        }

        private DataGridViewCell Cell(int row, int col)
        {
            if (ColumnCount < col)
                ColumnCount = col;
            if (RowCount < row)
                RowCount = row;
            return Rows[row - 1].Cells[col - 1];
        }

        private Bitmap Picture()
        {
            Bitmap sheet = new Bitmap(Width, Height);
            DrawToBitmap(sheet, new Rectangle(Point.Empty, Size));
            return sheet;
        }
    }
}
