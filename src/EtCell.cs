/*
 * Shows a report in an ActiveX cell control and lets the user print, preview or export it. On
 * load, the caller-supplied DR row gives a template name and a data URL. The XML fetched from that
 * URL may be rebuilt from a web service for one record type, then imported into the grid.
 * Afterwards the code scans a copy of that XML for marker tags and places images in computed
 * cells: QR codes made by GetImg, pictures downloaded over HTTP, or fixed logo files already on
 * disk. Each tag group restarts the shared Row counter at zero and trims the copy as it goes.
 * Images are written under folders beside the executable.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ThoughtWorks.QRCode.Codec;
using System.IO;
using System.Text;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Data;
using Newtonsoft.Json.Linq;
using System.Net;
namespace ActiveXClient
{
    public partial class EtCell : Form
    {
        /// <summary>
        /// Builds the designer layout, which also wires the Load handler and the three button
        /// handlers, so DR must be set after construction but before the form is shown.
        /// </summary>
        public EtCell()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the report row that EtCell_Load reads. It stays null until the caller assigns DR,
        /// and in that case loading does nothing.
        /// </summary>
        private DataRow _DataRow;
        /// <summary>
        /// The row must carry the columns EtCellFileName, EtCellDataURL and isSel. A missing column
        /// throws inside EtCell_Load, where the catch shows the generic load-failure message.
        /// </summary>
        public DataRow DR
        {
            set { _DataRow = value; }
            get { return _DataRow; }
       }
        /// <summary>
        /// Encodes code as UTF-8 bytes into a QR bitmap at scale 8 and error level M, starting from
        /// version 0. The size argument plays no part in the result. If encoding fails with
        /// IndexOutOfRangeException, it retries one version higher; at version 40 it gives up and
        /// returns a blank 50x50 bitmap instead of throwing. The caller owns the returned bitmap
        /// and must dispose it.
        /// </summary>
        public Bitmap GetImg(string code, int size)
        {
            
            //生成二维码图片
            QRCodeEncoder qrcodeEncoder = new QRCodeEncoder();
            qrcodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;//编码方式  BYTE:8位字节(可字符);ALPHA_NUMERIC:28位字符(大写字母+数字)
            qrcodeEncoder.QRCodeScale = 8;//设置大小
            qrcodeEncoder.QRCodeVersion = 0;//设置二维码版本来控制图片大小  0~40 值越大最大能存放数据越大
            qrcodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;//错误校正程度   L:大约%7;M大约15%;Q大约25%;H大约30%
            //生成的二进制数据
            Bitmap img;
            // The loop ends only through one of the two breaks, so every exit yields a non-null
            // image.
            while (true)
            {
                try
                {
                    // Throws IndexOutOfRangeException when the text does not fit the current
                    // version, which drives the retry below. For example, if versions 0 to 2 throw
                    // and 3 succeeds, a version-3 image is returned after three retries.
                    img = qrcodeEncoder.Encode(code, Encoding.UTF8);
                    break;
                }
                catch (System.IndexOutOfRangeException)
                {
                    // Caps the search at 40, the top QR version, so oversized input cannot loop
                    // forever.
                    if (qrcodeEncoder.QRCodeVersion >= 40)
                    {
                        // The fallback is an empty 50x50 bitmap, so the printed report gets a
                        // blank space instead of an error.
                        img = new Bitmap(50, 50);
                        break;
                    }
                    // Only IndexOutOfRangeException triggers a retry; any other exception escapes
                    // to the caller.
                    qrcodeEncoder.QRCodeVersion++;
                }
            } 
            return img;
        }
        /// <summary>
        /// Runs when the form loads and does all report assembly in one pass. It sets the template,
        /// fetches the XML and may rebuild the cell data from the service, then imports the XML.
        /// Next it walks the tag groups in a fixed order, inserting images, and finally hides the
        /// button bar when isSel is non-empty. Any exception anywhere aborts the remaining steps
        /// and shows one generic message, while whatever was already imported or inserted stays in
        /// the grid.
        /// </summary>
        private void EtCell_Load(object sender, EventArgs e)//加载协议
        {
            try
            {
                // With no row assigned, the form opens with an empty grid and no message.
                if (DR != null)//报表正确与否判断
                {
                    // Setting FileName before the import matters, because the later "_" split and
                    // the "DZFP" tests read the template name from the control.
                    axEtCell1.FileName = DR["EtCellFileName"].ToString();//加载模板名
                    // The control fetches the URL's body as text, and that text is treated as the
                    // report XML from here on.
                    string xml = axEtCell1.HttpGetText(DR["EtCellDataURL"].ToString());//加载头调用
                    // Read now but used only at the end: any non-empty value hides the button
                    // panel.
                    string isSel = DR["isSel"].ToString();//判断是否打开预览
                    //1点击报事单即时打印 开始
                    if (xml.IndexOf("<CommID>") > 0)
                    {
                        // Keeps the raw service response; it is only filled in the 2041 branch.
                        string logData = "";
                        // The offset 8 is the length of "<CommID>". For example,
                        // "<CommID>204101</CommID>" gives "204101".
                        string CommID = xml.Substring(xml.IndexOf("<CommID>") + 8, xml.IndexOf("</CommID>") - (xml.IndexOf("<CommID>") + 8));
                        // A CommID shorter than four characters makes Substring throw, which ends
                        // loading through the outer catch.
                        string head = CommID.Substring(0, 4);
                        // Only CommIDs starting with 2041 rebuild the cell data from the service;
                        // the XML stays unchanged for all others.
                        if (head == "2041")
                        {
                            // The offset 12 is the length of "<IncidentID>". The IncidentID
                            // element must exist in the fetched XML, or the substring arithmetic
                            // throws.
                            string IncidentID = xml.Substring(xml.IndexOf("<IncidentID>") + 12, xml.IndexOf("</IncidentID>") - (xml.IndexOf("<IncidentID>") + 12));
                            // The base service address comes from appSettings; a missing key
                            // throws from AppSettingsReader.
                            string apiUrl = GetSettings("ServiceURL");
                            // The attribute block goes into the query string as raw XML text,
                            // without URL encoding.
                            string attr = string.Format("<attributes><IncidentID>{0}</IncidentID></attributes>", IncidentID);
                            // The Mac value is the lowercase hex MD5 of the attribute text, then
                            // today's local date as yyyyMMdd, then a fixed suffix. It therefore
                            // changes at local midnight, and a request built just before midnight
                            // carries the previous day's value.
                            apiUrl = string.Format("{0}?Class=Print_HD&Command=PrintHD&Attribute={1}&Mac={2}", apiUrl, attr, getMd5Hash(attr + DateTime.Now.ToString("yyyyMMdd") + "PRINT_HD_MAC_KEY"));

                            // The request blocks on .Result, so the UI thread waits until the
                            // service answers or the call fails.
                            HttpClient http = new HttpClient();
                            var UrlResult = http.GetAsync(apiUrl).Result;
                            logData = UrlResult.Content.ReadAsStringAsync().Result;
                            // The response must be JSON with both a "data" and a "Result" member;
                            // a missing member makes the indexer return null and the following
                            // ToString throw.
                            JObject jsObj = JObject.Parse(logData);
                            string data = jsObj["data"].ToString();
                            string isSuccessful = jsObj["Result"].ToString();
                            // The comparison is on the token's text, so only a Result whose text
                            // is exactly "true" rebuilds the cells. Any other value keeps the
                            // original XML.
                            if (isSuccessful == "true")
                            {
                                // Finds where the cell data starts so that everything after it can
                                // be replaced.
                                int x = xml.IndexOf("<CELLDATA>");
                                // Adding 10, the length of "<CELLDATA>", keeps the opening tag.
                                // For example, if the tag starts at index 100, XmlStart holds the
                                // first 110 characters.
                                string XmlStart = xml.Substring(0, x + 10);
                                // Only the first row of the table built from data is used; an
                                // empty table makes Rows[0] throw into the outer catch.
                                DataTable dataTable = JSONHelper.JsonToDataTable(data);
                                DataRow dr = dataTable.Rows[0];
                                string CommName = dr["CommName"].ToString();//项目名称
                                string IncidentNum = dr["IncidentNum"].ToString();//报事单编号
                                string CustName = dr["CustName"].ToString();//报事人
                                string RoomSign = dr["RoomSign"].ToString();//房号
                                string RegionalPlace = dr["RegionalPlace"].ToString();//公区
                                string Phone = dr["Phone"].ToString();//电话
                                string AdmiDate = dr["AdmiDate"].ToString();//受理日期
                                string AdmiMan = dr["AdmiMan"].ToString();//受理人
                                string ReserveDate = dr["ReserveDate"].ToString();//预约时间及反馈服务内容
                                string IncidentContent = dr["IncidentContent"].ToString();//报事内容
                                string DealMan = dr["DealMan"].ToString();//处理人
                                string ArriveData = dr["ArriveData"].ToString();//预计完成日期
                                string MainEndDate = dr["MainEndDate"].ToString();//实际完成日期
                                string ReplyDate = dr["ReplyDate"].ToString();//回复日期
                                string ReplyMan = dr["ReplyMan"].ToString();//回复人
                                //设置固定值
                                string _CommName = "<CELL><ROW>5</ROW><COL>4</COL><VALUE>"+ CommName + "</VALUE></CELL>";
                                string _IncidentNum = "<CELL><ROW>5</ROW><COL>9</COL><VALUE>" + IncidentNum + "</VALUE></CELL>";
                                string _CustName = "";
                                // An empty reporter name is replaced by a fixed label in row 6,
                                // column 4, so the cell is never blank.
                                if (CustName == "")
                                {
                                    _CustName = "<CELL><ROW>6</ROW><COL>4</COL><VALUE>公区报事</VALUE></CELL>";
                                }
                                else
                                {
                                    _CustName = "<CELL><ROW>6</ROW><COL>4</COL><VALUE>" + CustName + "</VALUE></CELL>";
                                }
                                    string _RoomSign = "";
                                // Room and public-area place share cell (6,7): the room wins when
                                // present, otherwise the area is shown.
                                if (RoomSign != "")
                                {
                                    _RoomSign = "<CELL><ROW>6</ROW><COL>7</COL><VALUE>" + RoomSign + "</VALUE></CELL>";
                                }
                                else
                                {
                                    _RoomSign = "<CELL><ROW>6</ROW><COL>7</COL><VALUE>" + RegionalPlace + "</VALUE></CELL>";
                                }
                                string _Phone = "<CELL><ROW>6</ROW><COL>10</COL><VALUE>" + Phone + "</VALUE></CELL>";
                                string _AdmiDate = "<CELL><ROW>7</ROW><COL>4</COL><VALUE>" + AdmiDate + "</VALUE></CELL>";
                                string _AdmiMan = "<CELL><ROW>7</ROW><COL>7</COL><VALUE>" + AdmiMan + "</VALUE></CELL>";
                                string _ReserveDate = "<CELL><ROW>7</ROW><COL>10</COL><VALUE>" + ReserveDate + "</VALUE></CELL>";
                                string _IncidentContent = "<CELL><ROW>8</ROW><COL>4</COL><VALUE>" + IncidentContent + "</VALUE></CELL>";
                                string _DealMan = "<CELL><ROW>9</ROW><COL>4</COL><VALUE>" + DealMan + "</VALUE></CELL>";
                                string _ArriveData = "<CELL><ROW>10</ROW><COL>4</COL><VALUE>" + ArriveData + "</VALUE></CELL>";
                                string _MainEndDate = "<CELL><ROW>11</ROW><COL>4</COL><VALUE>" + MainEndDate + "</VALUE></CELL>";
                               string _ReplyMan = "<CELL><ROW>19</ROW><COL>5</COL><VALUE>" + ReplyMan + "</VALUE></CELL>";
                                string _ReplyDate = "<CELL><ROW>19</ROW><COL>8</COL><VALUE>" + ReplyDate + "</VALUE></CELL>";
                            // Rebuilds the XML as the original prefix plus the generated cells
                            // plus fixed closing tags, dropping any cells or commands the original
                            // held after <CELLDATA>. Values are inserted as-is, with no XML
                            // escaping.
                            xml = XmlStart + _CommName + _IncidentNum + _CustName + _RoomSign + _Phone + _AdmiDate + _AdmiMan + _ReserveDate + _IncidentContent + _DealMan + _ArriveData + _MainEndDate + _ReplyMan + _ReplyDate + "</CELLDATA><COMMANDS /></EtCell>";
                            }
                        }
                    }
                    //1报事单即时打印 结果

                    axEtCell1.ImportXML(xml);//xml文件填充模板中
                    // The copy is trimmed by each loop below, past every tag it consumes. A tag
                    // therefore has to appear in the XML after all tags matched by earlier loops,
                    // or it will not be found. The untouched xml is still used later for the 1906
                    // CommID lookup.
                    string serverdata = xml;
                    // Starts at 1 for the first two groups; later groups reset it to 0 before use.
                    int Row = 1;
                    //如果加载报表正确，加载二维码
                    //1329电子发票 开始
                    if (serverdata.IndexOf("<EInvoice1329SK>") > 0 && DR["EtCellFileName"].ToString().IndexOf("DZFP") > 0)
                    {
                        //加载普票
                        //普票解析
                        string ecode = serverdata.Substring((serverdata.IndexOf("<EInvoice1329SK>") + 16), serverdata.IndexOf("</EInvoice1329SK>") - serverdata.IndexOf("<EInvoice1329SK>") - 16);
                        // The element text is appended after "?JsonData=" without encoding, and
                        // the whole URL becomes the QR content.
                        string url2 =GetSettings("EURL");
                        url2 = url2 + "?JsonData=" + ecode;
                        // The second argument plays no part; GetImg picks the size from its own
                        // settings.
                        Bitmap image2 = GetImg(url2, 100);
                        // Images go into a per-day subfolder, so each day's QR files are kept
                        // apart; the GUID name avoids clashes within a day.
                        string path2 = Application.StartupPath + "\\QR\\1329\\" + DateTime.Now.ToString("yyyyMMdd");//初始存放路径
                        string name2 = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path2))
                        {
                            Directory.CreateDirectory(path2);
                        }

                        string imgPath2 = path2 + "\\" + name2 + ".jpg";
                        // Saved as JPEG and disposed at once, because the control takes the file
                        // path, not the bitmap.
                        image2.Save(imgPath2, System.Drawing.Imaging.ImageFormat.Jpeg);
                        image2.Dispose();
                        // Row is still 1 at this point, so the QR lands at row 13, column 11.
                        if (Row == 1) axEtCell1.InsertCellImage(13, 11, imgPath2, 402);
                        if (Row != 1)
                        {
                            short R = Convert.ToInt16(Row * 16 - 1);
                            axEtCell1.InsertCellImage(R, 11, imgPath2, 402);
                        }

                    }
                    //1329电子发票 结束

                    //1329电子发票 
                    if (serverdata.IndexOf("<EInvoice1329YC>") > 0 && DR["EtCellFileName"].ToString().IndexOf("DZFP") > 0)
                    {
                        //加载普票
                        //普票解析
                        string ecode = serverdata.Substring((serverdata.IndexOf("<EInvoice1329YC>") + 16), serverdata.IndexOf("</EInvoice1329YC>") - serverdata.IndexOf("<EInvoice1329YC>") - 16);
                        // Same steps as the SK block, but for the YC element; with Row still 1 the
                        // image goes to cell (6,15) instead.
                        string url2 =GetSettings("EURL");
                        url2 = url2 + "?JsonData=" + ecode;
                        Bitmap image2 = GetImg(url2, 100);
                        string path2 = Application.StartupPath + "\\QR\\1329\\" + DateTime.Now.ToString("yyyyMMdd");//初始存放路径
                        string name2 = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path2))
                        {
                            Directory.CreateDirectory(path2);
                        }

                        string imgPath2 = path2 + "\\" + name2 + ".jpg";
                        image2.Save(imgPath2, System.Drawing.Imaging.ImageFormat.Jpeg);
                        image2.Dispose();
                        // Where both SK and YC elements exist and the name contains DZFP, two
                        // separate QR images are inserted.
                        if (Row == 1) axEtCell1.InsertCellImage(6, 15, imgPath2, 402);
                        if (Row != 1)
                        {
                            short R = Convert.ToInt16(Row * 16 - 1);
                            axEtCell1.InsertCellImage(R, 11, imgPath2, 402);
                        }

                    }
                    //1329电子发票 结束


                    while (serverdata.IndexOf("<yyyyy>") > 0)
                    {
                        // Seven is the length of "<yyyyy>". The content is taken up to the closing
                        // tag.
                        string ecode = serverdata.Substring((serverdata.IndexOf("<yyyyy>") + 7), serverdata.IndexOf("</yyyyy>") - serverdata.IndexOf("<yyyyy>") - 7);//上一步的数字分离
                        // Cuts the copy past this element so the next IndexOf finds the following
                        // one; when none remain, the loop ends.
                        serverdata = serverdata.Substring(serverdata.IndexOf("</yyyyy>") + 7);
                        // The content must hold at least six colon-separated fields; fewer make
                        // the code[5] lookup throw and stop loading.
                        string[] code = ecode.Split(':');
                        // The six fields fill the query parameters in order: customer, room,
                        // project, begin date, end date and cost, and the URL becomes the QR text.
                        string url2 = "http://wx.vendor.example/qrcode/qrcode.aspx?custid=" + code[0] + "&roomid=" + code[1] + "&commid=" + code[2] + "&begindate=" + code[3] + "&enddate=" + code[4] + "&costid=" + code[5];
                        Bitmap image2 = GetImg(url2, 100);
                        // This folder is not split by date, unlike the invoice QR folder.
                        string path2 = Application.StartupPath + "\\ER\\1983";//初始存放路径
                        string name2 = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path2))
                        {
                            Directory.CreateDirectory(path2);
                        }

                        string imgPath2 = path2 + "\\" + name2 + ".jpg";
                        image2.Save(imgPath2, System.Drawing.Imaging.ImageFormat.Jpeg);
                        image2.Dispose();
                        // The first image goes to (15,8). Later ones use Row*16-1, so the second
                        // goes to row 31 and the third to row 47, all in column 8.
                        if (Row == 1) axEtCell1.InsertCellImage(15, 8, imgPath2, 402);
                        if (Row != 1)
                        {
                            short R = Convert.ToInt16(Row * 16 - 1);
                            axEtCell1.InsertCellImage(R, 8, imgPath2, 402);
                        }
                        // Counts matches so that each later image moves one block of 16 rows down.
                        Row = Row + 1;

                    }
                    // Each tag group counts its own matches from zero, so offsets from earlier
                    // groups do not carry over.
                    Row = 0;
                    // The slogan step runs only for template names with exactly five "_" parts
                    // whose fifth part is nine characters long and starts with "2019".
                    string[] Name = axEtCell1.FileName.Split('_');
                    if (Name.Length == 5)
                    {
                        if (Name[4].Length == 9 && Name[4].Substring(0, 4) == "2019")
                        {
                            // Matches every remaining "<ROW>" in the trimmed copy, including the
                            // ROW elements of ordinary cell data, so one slogan image is placed
                            // per match.
                            while (serverdata.IndexOf("<ROW>") > 0)
                            {

                                // Five is the length of "<ROW>". The extracted text is not used
                                // for the download.
                                string Slogan = serverdata.Substring(serverdata.IndexOf("<ROW>") + 5, serverdata.IndexOf("</ROW>") - serverdata.IndexOf("<ROW>") - 5);
                                serverdata = serverdata.Substring(serverdata.IndexOf("</ROW>") + 5);
                                // Every iteration downloads the same configured URL into a new
                                // GUID-named file.
                                string url = GetSettings("SloganURL");
                                string path = Application.StartupPath + "\\ER\\2019";
                                string name = Guid.NewGuid().ToString();
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }

                                string imgPath = path + "\\" + name + ".jpg";
                                // DownloadFile writes straight to disk and throws on a failed
                                // download, which ends loading through the outer catch.
                                WebClient client = new WebClient();
                                client.DownloadFile(url, imgPath);
                                // Rows step by 24 from 2: the first image lands at row 2, then
                                // rows 26 and 50, all in column 3.
                                short R = Convert.ToInt16(Row * 24 + 2);
                                axEtCell1.InsertCellImage(R, 3, imgPath, 402);
                                Row = Row + 1;

                            }
                        }
                    }
                    Row = 0;
                    // Each n1824 element's text is encoded as a QR code and placed down column 8.
                    while (serverdata.IndexOf("<n1824>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1824>") + 7), serverdata.IndexOf("</n1824>") - serverdata.IndexOf("<n1824>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1824>") + 7);
                        // The element text itself is the QR content, unlike the yyyyy group, which
                        // builds a URL first.
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1824";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        // Saved as BMP under a GUID name, so repeated runs add files rather than
                        // overwrite.
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 3, 23, 43 for the first three matches.
                        short R = Convert.ToInt16(3 + Row * 20);
                        axEtCell1.InsertCellImage(R, 8, imgPath, 402);
                        Row = Row + 1;
                    }

                    Row = 0;

                    // Same steps as n1824, but saved under the 1301 folder and placed down column
                    // 11.
                    while (serverdata.IndexOf("<n1301>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1301>") + 7), serverdata.IndexOf("</n1301>") - serverdata.IndexOf("<n1301>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1301>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1301";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();

                        // Steps of 18 from row 3: rows 3, 21, 39.
                        short R = Convert.ToInt16(3 + Row * 18);
                        axEtCell1.InsertCellImage(R, 11, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // Shares the 1824 folder with the n1824 and h1824 groups; GUID names keep
                    // their files apart.
                    while (serverdata.IndexOf("<t1824>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<t1824>") + 7), serverdata.IndexOf("</t1824>") - serverdata.IndexOf("<t1824>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</t1824>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1824";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();

                        // Rows 2, 24, 46 in column 9.
                        short R = Convert.ToInt16(2 + Row * 22);
                        axEtCell1.InsertCellImage(R, 9, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // Another 1824 layout, placed in column 11 at a step of 17.
                    while (serverdata.IndexOf("<h1824>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<h1824>") + 7), serverdata.IndexOf("</h1824>") - serverdata.IndexOf("<h1824>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</h1824>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1824";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();

                        // Rows 3, 20, 37 for the first three matches.
                        short R = Convert.ToInt16(3 + Row * 17);
                        axEtCell1.InsertCellImage(R, 11, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // No image is generated here. The element only marks how many times the fixed
                    // logo.bmp is placed, and that file must already exist in ER\1329 because only
                    // the folder is created.
                    while (serverdata.IndexOf("<n1329>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1329>") + 7), serverdata.IndexOf("</n1329>") - serverdata.IndexOf("<n1329>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1329>") + 7);
                        string path = Application.StartupPath + "\\ER\\1329\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        // Row*15 + Row equals Row*16, so rows 15, 31, 47 in column 8.
                        short R = Convert.ToInt16(15 + Row * 15 + Row);
                        axEtCell1.InsertCellImage(R, 8, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // Same fixed 1329 logo as n1329, placed in column 7 at rows 15, 31, 47.
                    while (serverdata.IndexOf("<t1329>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<t1329>") + 7), serverdata.IndexOf("</t1329>") - serverdata.IndexOf("<t1329>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</t1329>") + 7);
                        string path = Application.StartupPath + "\\ER\\1329\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        short R = Convert.ToInt16(15 + Row * 15 + Row);
                        axEtCell1.InsertCellImage(R, 7, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // Places the fixed 6009 logo once per element; the element text is not used.
                    while (serverdata.IndexOf("<n6009>") > 0)
                    {
                        string ecode = serverdata.Substring((serverdata.IndexOf("<n6009>") + 7), serverdata.IndexOf("</n6009>") - serverdata.IndexOf("<n6009>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n6009>") + 7);
                        string path = Application.StartupPath + "\\ER\\6009\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        // 16 + Row*17 gives rows 16, 33, 50 in column 4.
                        short R = Convert.ToInt16(16 + Row * 16 + Row);
                        axEtCell1.InsertCellImage(R, 4, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // Reuses the 6009 logo with its own layout: column 2, rows 3, 19, 35.
                    while (serverdata.IndexOf("<wwwww>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<wwwww>") + 7), serverdata.IndexOf("</wwwww>") - serverdata.IndexOf("<wwwww>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</wwwww>") + 7);
                        string path = Application.StartupPath + "\\ER\\6009\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        short R = Convert.ToInt16(3 + Row * 16);
                        axEtCell1.InsertCellImage(R, 2, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // Each element holds an image URL; non-empty ones are downloaded and placed in
                    // column 12.
                    while (serverdata.IndexOf("<SignatoryConfirmImgPrintUrl>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<SignatoryConfirmImgPrintUrl>") + 29), serverdata.IndexOf("</SignatoryConfirmImgPrintUrl>") - serverdata.IndexOf("<SignatoryConfirmImgPrintUrl>") - 29);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</SignatoryConfirmImgPrintUrl>") + 29);
                        // Empty elements are consumed but do not advance Row, so the next image
                        // takes the slot.
                        if (ecode != "")
                        {
                            // Rewrites one fixed host inside the URL to another before the
                            // request.
                            if (ecode.IndexOf("192.168.60.21") > -1)
                            {
                                ecode = ecode.Replace("192.168.60.21", "erp.customer.example");
                            }
                            string URI = ecode;
                            Stream stream = null;
                            HttpWebRequest webRequest = null;
                            HttpWebResponse webResponse = null;
                            webRequest = WebRequest.Create(URI) as HttpWebRequest;
                            // Five-second timeout; a timeout or HTTP error throws and stops the
                            // rest of loading.
                            webRequest.Timeout = 5000;
                            //取得响应对象
                            webResponse = (HttpWebResponse)webRequest.GetResponse();
                            //保存图片
                            string path = Application.StartupPath + "\\ER\\6009\\";
                            // Names the file from the current time down to the second, so two
                            // downloads in the same second write to the same path.
                            string myImgPath = path + DateTime.Now.ToString("yyyyMMddHHss") + ".bmp";
                            stream = webResponse.GetResponseStream();
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            // Image.Save without a format keeps the downloaded image's own
                            // encoding, whatever the .bmp extension says.
                            Image img = Image.FromStream(stream);
                            img.Save(myImgPath);
                            stream.Close();
                            // Rows 16, 32, 48 for the first three non-empty URLs.
                            short R = Convert.ToInt16((Row + 1) * 16);
                            axEtCell1.InsertCellImage(R, 12, myImgPath, 402);
                            Row++;
                        }
                    }
                    Row = 0;
                    //1906签字图片打印 开始
                    while (serverdata.IndexOf("<SignatoryImg1906>") > 0)
                    {

                        // Read from the full xml, not the trimmed copy, because the CommID element
                        // lies before the part already cut away.
                        string XMCode = xml.Substring((xml.IndexOf("<CommID>") + 8), xml.IndexOf("</CommID>") - xml.IndexOf("<CommID>") - 8);
                        
                        // 18 is the length of "<SignatoryImg1906>".
                        string ecode = serverdata.Substring((serverdata.IndexOf("<SignatoryImg1906>") + 18), serverdata.IndexOf("</SignatoryImg1906>") - serverdata.IndexOf("<SignatoryImg1906>") - 18);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</SignatoryImg1906>") + 18);
                        if (ecode != "")
                        {
                            string URI = ecode;
                            Stream stream = null;
                            HttpWebRequest webRequest = null;
                            HttpWebResponse webResponse = null;
                            webRequest = WebRequest.Create(URI) as HttpWebRequest;
                            webRequest.Timeout = 5000;
                            //取得响应对象
                            webResponse = (HttpWebResponse)webRequest.GetResponse();
                            //保存图片
                            string path = Application.StartupPath + "\\ER\\1906\\";
                            string myImgPath = path + DateTime.Now.ToString("yyyyMMddHHss") + ".bmp";
                            stream = webResponse.GetResponseStream();
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            Image img = Image.FromStream(stream);
                            img.Save(myImgPath);
                            stream.Close();
                            // Default layout: rows 23, 46, 69 in column 8.
                            short R = Convert.ToInt16((Row + 1) * 23);
                            short C = 8;
                            // CommID 190604 uses a taller block in column 9. For example, its
                            // second signature goes to row 50.
                            if (XMCode == "190604")
                            {
                                R = Convert.ToInt16((Row + 1) * 25);
                                C = 9;
                            }
                            axEtCell1.InsertCellImage(R, C, myImgPath, 402);
                            Row++;
                        }
                    }
                    //1906签字图片打印 结束
                    Row = 0;
                    // Places the fixed 2015 logo once per element.
                    while (serverdata.IndexOf("<n2015>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n2015>") + 7), serverdata.IndexOf("</n2015>") - serverdata.IndexOf("<n2015>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n2015>") + 7);
                        string path = Application.StartupPath + "\\ER\\2015\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        // Starts at row 1 and steps by 32: rows 1, 33, 65 in column 2.
                        short R = Convert.ToInt16(1 + Row * 32);
                        axEtCell1.InsertCellImage(R, 2, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // Also uses the 2015 logo, but at rows 2, 24, 46.
                    while (serverdata.IndexOf("<nnnnn>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<nnnnn>") + 7), serverdata.IndexOf("</nnnnn>") - serverdata.IndexOf("<nnnnn>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</nnnnn>") + 7);
                        string path = Application.StartupPath + "\\ER\\2015\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        short R = Convert.ToInt16(2 + Row * 22);
                        axEtCell1.InsertCellImage(R, 2, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // Fixed 1975 logo at rows 2, 26, 50 in column 2.
                    while (serverdata.IndexOf("<n1975>") > 0)
                    {
                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1975>") + 7), serverdata.IndexOf("</n1975>") - serverdata.IndexOf("<n1975>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1975>") + 7);
                        string path = Application.StartupPath + "\\ER\\1975\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        short R = Convert.ToInt16(2 + Row * 24);
                        axEtCell1.InsertCellImage(R, 2, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // Each n6008 element triggers one logo placement, and the logo URL is read
                    // from the next Logo element.
                    while (serverdata.IndexOf("<n6008>") > 0)
                    {
                        // Six is the length of "<Logo>". The first Logo in the remaining copy is
                        // used, whether or not it sits inside this n6008 element.
                        string Logo = serverdata.Substring((serverdata.IndexOf("<Logo>") + 6), serverdata.IndexOf("</Logo>") - serverdata.IndexOf("<Logo>") - 6);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n6008>") + 7);
                        string path = Application.StartupPath + "\\ER\\6008\\";
                        string names = "";
                        if (Logo.EndsWith(".bmp"))
                        {
                            // For a .bmp URL the file name is taken from its last 18 characters.
                            // For other URLs the name stays empty.
                            names = Path.GetFileName(Logo.Substring(Logo.Length - 18));
                        }
                        
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        // Downloads only when the file is not already cached, so later runs reuse
                        // the saved logo.
                        if (!File.Exists(path + names))
                        {
                            // A failed or non-OK download leaves no file, and the insertion below
                            // then points at a missing path.
                            DownLoadImg(path, Logo, names);
                        }
                        // Rows 2, 40, 78 in column 2.
                        short R = Convert.ToInt16(2 + Row * 38);
                        axEtCell1.InsertCellImage(R, 2, path + names, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    //1329电子发票 开始
                    while (serverdata.IndexOf("<JHSY1329>") > 0)
                    {
                        string ecode = serverdata.Substring((serverdata.IndexOf("<JHSY1329>") + 7), serverdata.IndexOf("</JHSY1329>") - serverdata.IndexOf("<JHSY1329>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</JHSY1329>") + 7);
                        string path = Application.StartupPath + "\\ER\\1329_SY\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        // Fixed JPEG logo that must already exist in ER\1329_SY.
                        string imgPath = path + "JH_Logo.jpg";
                        // Rows 2, 41, 80 in column 2.
                        short R = Convert.ToInt16(2 + Row * 39);
                        axEtCell1.InsertCellImage(R, 2, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    //1329电子发票 结束
                    //签名5005，5006 开始
                    while (serverdata.IndexOf("<SignatoryImg>") > 0)
                    {

                        // 14 is the length of "<SignatoryImg>". Each non-empty URL is downloaded
                        // into the 1906 folder.
                        string ecode = serverdata.Substring((serverdata.IndexOf("<SignatoryImg>") + 14), serverdata.IndexOf("</SignatoryImg>") - serverdata.IndexOf("<SignatoryImg>") - 14);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</SignatoryImg>") + 14);
                        if (ecode != "")
                        {
                            string URI = ecode;
                            Stream stream = null;
                            HttpWebRequest webRequest = null;
                            HttpWebResponse webResponse = null;
                            webRequest = WebRequest.Create(URI) as HttpWebRequest;
                            webRequest.Timeout = 5000;
                            //取得响应对象
                            webResponse = (HttpWebResponse)webRequest.GetResponse();
                            //保存图片
                            string path = Application.StartupPath + "\\ER\\1906\\";
                            string myImgPath = path + DateTime.Now.ToString("yyyyMMddHHss") + ".bmp";
                            stream = webResponse.GetResponseStream();

                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            Image img = Image.FromStream(stream);
                            img.Save(myImgPath);
                            stream.Close();
                            // Every signature image goes to the same cell, (26,8), so later ones
                            // are placed over earlier ones.
                            short R = 26;
                            axEtCell1.InsertCellImage(R, 8, myImgPath, 402);
                        }
                        // Row advances even for empty elements, but the placement above does not
                        // use it.
                        Row++;
                    }

                    //签名5005，5006 结束





                    if (serverdata.IndexOf("<zxrwm>") > 0)
                    {
                        // Handles only the first zxrwm element and does not trim the copy, so
                        // later groups still see text before and after it.
                        string url = serverdata.Substring(serverdata.IndexOf("<zxrwm>") + 7, serverdata.IndexOf("</zxrwm>") - serverdata.IndexOf("<zxrwm>") - 7);
                        if (!string.IsNullOrWhiteSpace(url))
                        {
                            // Five-second timeout. A blank URL skips the download entirely.
                            HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                            webRequest.Timeout = 5000;
                            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                            string path = Application.StartupPath + "\\QRCode\\";
                            // A GUID name means each run adds a new file to the QRCode folder.
                            string myImgPath = Guid.NewGuid().ToString() + ".bmp";
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            string picpath = path + myImgPath;
                            //保存图片
                            Stream stream = webResponse.GetResponseStream();
                            // Decodes the stream and saves it before the response is closed.
                            System.Drawing.Image.FromStream(stream).Save(picpath);
                            stream.Close();
                            webResponse.Close();
                            // Always placed at cell (9,9).
                            axEtCell1.InsertCellImage(9, 9, picpath, 402);
                        }
                    }


                    Row = 0;
                    // Fixed 1528 logo, once per element, in column 7.
                    while (serverdata.IndexOf("<n1528>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1528>") + 7), serverdata.IndexOf("</n1528>") - serverdata.IndexOf("<n1528>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1528>") + 7);
                        string path = Application.StartupPath + "\\ER\\1528\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "logo.bmp";
                        // 19 + Row*20 gives rows 19, 39, 59.
                        short R = Convert.ToInt16(19 + Row * 19 + Row);
                        axEtCell1.InsertCellImage(R, 7, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // QR codes from the element text, saved in ER\code and placed in column 14.
                    while (serverdata.IndexOf("<ncode>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<ncode>") + 7), serverdata.IndexOf("</ncode>") - serverdata.IndexOf("<ncode>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</ncode>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\code";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 17, 32.
                        short R = Convert.ToInt16(2 + Row * 15);
                        axEtCell1.InsertCellImage(R, 14, imgPath, 402);
                        Row = Row + 1;
                    }

                    Row = 0;
                    // Same folder as ncode, but placed in column 9.
                    while (serverdata.IndexOf("<tcode>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<tcode>") + 7), serverdata.IndexOf("</tcode>") - serverdata.IndexOf("<tcode>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</tcode>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\code";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + "\\" + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 24, 46.
                        short R = Convert.ToInt16(2 + Row * 22);
                        axEtCell1.InsertCellImage(R, 9, imgPath, 402);
                        Row = Row + 1;
                    }

                    Row = 0;
                    // Each element places two fixed files side by side: the logo in column 2 and
                    // the slogan image in column 7.
                    while (serverdata.IndexOf("<nuode>") > 0)
                    {

                        string Logo = serverdata.Substring((serverdata.IndexOf("<nuode>") + 7), serverdata.IndexOf("</nuode>") - serverdata.IndexOf("<nuode>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</nuode>") + 7);
                        string path = Application.StartupPath + "\\ER\\nuode\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        // Both files must already exist in ER\nuode; only the folder is created.
                        string logo = path + "logo.bmp";
                        string sloganurl = path + "slogan.bmp";
                        short R = Convert.ToInt16(2 + Row * 18);
                        axEtCell1.InsertCellImage(R, 2, logo, 402);
                        // Same row as the logo, so the pair lines up: rows 2, 20, 38.
                        short R2 = Convert.ToInt16(2 + Row * 18);
                        axEtCell1.InsertCellImage(R2, 7, sloganurl, 402);
                        Row = Row + 1;
                    }

                    //20190510  urlcode 开始
                    Row = 0;
                    // Fixed 1243 logo, placed once per LyCode element.
                    while (serverdata.IndexOf("<LyCode>") > 0)
                    {
                        string Logo = serverdata.Substring((serverdata.IndexOf("<LyCode>") + 7), serverdata.IndexOf("</LyCode>") - serverdata.IndexOf("<LyCode>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</LyCode>") + 7);
                        string path = Application.StartupPath + "\\ER\\1243\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string logo = path + "logo.bmp";
                        // Rows 2, 31, 60 in column 2.
                        short R = Convert.ToInt16(2 + Row * 29);
                        axEtCell1.InsertCellImage(R, 2, logo, 402);
                        Row = Row + 1;

                    }
                    //20190510  urlcode 结束

                    Row = 0;
                    // Uses logo6008.bmp, a different file from the one the n6008 group downloads.
                    while (serverdata.IndexOf("<CxCode>") > 0)
                    {

                        string Logo = serverdata.Substring((serverdata.IndexOf("<CxCode>") + 7), serverdata.IndexOf("</CxCode>") - serverdata.IndexOf("<CxCode>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</CxCode>") + 7);
                        string path = Application.StartupPath + "\\ER\\6008\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string logo = path + "logo6008.bmp";
                        // Rows 2, 19, 36 in column 9.
                        short R = Convert.ToInt16(2 + Row * 17);
                        axEtCell1.InsertCellImage(R, 9, logo, 402);
                        Row = Row + 1;
                    }

                    Row = 0;
                    // Fixed 1916 logo with a large step.
                    while (serverdata.IndexOf("<n1916>") > 0)
                    {

                        string Logo = serverdata.Substring((serverdata.IndexOf("<n1916>") + 7), serverdata.IndexOf("</n1916>") - serverdata.IndexOf("<n1916>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1916>") + 7);
                        string path = Application.StartupPath + "\\ER\\1916\\";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string logo = path + "logo.bmp";
                        // Rows 1, 53, 105 in column 2.
                        short R = Convert.ToInt16(1 + Row * 52);
                        axEtCell1.InsertCellImage(R, 2, logo, 402);
                        Row = Row + 1;
                    }

                    //公共位置图片处理
                    if (serverdata.IndexOf("<IncidentImgs>") > 0)
                    {
                        // Handles only the first IncidentImgs element; 14 is the length of the
                        // opening tag, and the copy is not trimmed.
                        string ecode = serverdata.Substring((serverdata.IndexOf("<IncidentImgs>") + 14), serverdata.IndexOf("</IncidentImgs>") - serverdata.IndexOf("<IncidentImgs>") - 14);
                        if (ecode != "")
                        {
                            // A comma-separated URL list. A trailing comma yields an empty entry,
                            // whose request fails inside the try.
                            string[] ImgArray = ecode.Split(',');
                            for (int j = 0; j < ImgArray.Length; j++)
                            {
                                // Each URL has its own try, so one failed download shows its
                                // message and the loop goes on to the next.
                                try
                                {
                                    string URI = ImgArray[j];
                                    Stream stream = null;
                                    HttpWebRequest webRequest = null;
                                    HttpWebResponse webResponse = null;
                                    webRequest = WebRequest.Create(URI) as HttpWebRequest;
                                    // Ten-second timeout per picture, longer than the signature
                                    // downloads.
                                    webRequest.Timeout = 10000;
                                    //取得响应对象
                                    webResponse = (HttpWebResponse)webRequest.GetResponse();
                                    //保存图片
                                    string path = Application.StartupPath + "\\ER\\1000\\";
                                    // The timestamp name repeats within one second, so quick
                                    // successive images can reuse one file path.
                                    string myImgPath = path + DateTime.Now.ToString("yyyyMMddHHss") + ".bmp";
                                    stream = webResponse.GetResponseStream();
                                    
                                    if (!Directory.Exists(path))
                                    {
                                        Directory.CreateDirectory(path);
                                    }
                                    Image img = Image.FromStream(stream);
                                    img.Save(myImgPath, System.Drawing.Imaging.ImageFormat.Bmp);
                                    stream.Close();
                                    short R ;
                                    // All pictures go on row 19: the first in column 2, the second
                                    // in column 5, and every later one in column 7.
                                    if (j == 0)
                                    {
                                        R = 19;
                                        axEtCell1.InsertCellImage(R, 2, myImgPath, 402);
                                    }
                                    else if(j==1)
                                    {
                                        R = 19;
                                        axEtCell1.InsertCellImage(R, 5, myImgPath, 402);
                                    }
                                    else
                                    {
                                        R = 19;
                                        axEtCell1.InsertCellImage(R, 7, myImgPath, 402);
                                    }

                                }
                                catch(Exception ex)
                                {
                                    // The message shows the exception text, then the next URL is
                                    // tried.
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                    }
                    // Handles only the first element; 21 is the length of "<ProcessIncidentImgs>".
                    if (serverdata.IndexOf("<ProcessIncidentImgs>") > 0)
                    {
                        string ecode = serverdata.Substring((serverdata.IndexOf("<ProcessIncidentImgs>") + 21), serverdata.IndexOf("</ProcessIncidentImgs>") - serverdata.IndexOf("<ProcessIncidentImgs>") - 21);
                        if (ecode != "")
                        {
                            string[] ImgArray = ecode.Split(',');
                            for (int j = 0; j < ImgArray.Length; j++)
                            {
                                try
                                {
                                    string URI = ImgArray[j];
                                    Stream stream = null;
                                    HttpWebRequest webRequest = null;
                                    HttpWebResponse webResponse = null;
                                    webRequest = WebRequest.Create(URI) as HttpWebRequest;
                                    webRequest.Timeout = 10000;
                                    //取得响应对象
                                    webResponse = (HttpWebResponse)webRequest.GetResponse();
                                    //保存图片
                                    string path = Application.StartupPath + "\\ER\\1000\\";
                                    string myImgPath = path + DateTime.Now.ToString("yyyyMMddHHss") + ".bmp";
                                    stream = webResponse.GetResponseStream();
                                    
                                    if (!Directory.Exists(path))
                                    {
                                        Directory.CreateDirectory(path);
                                    }
                                    Image img = Image.FromStream(stream);
                                    img.Save(myImgPath, System.Drawing.Imaging.ImageFormat.Bmp);
                                    stream.Close();
                                    short R;
                                    // Row 26, columns 2, 5 and 7 for the first three URLs. A
                                    // fourth or later URL is downloaded and saved but not
                                    // inserted.
                                    if (j == 0)
                                    {
                                        R = 26;
                                        axEtCell1.InsertCellImage(R, 2, myImgPath, 402);
                                    }
                                    else if (j == 1)
                                    {
                                        R = 26;
                                        axEtCell1.InsertCellImage(R, 5, myImgPath, 402);
                                    }
                                    else if(j==2)
                                    {
                                        R = 26;
                                        axEtCell1.InsertCellImage(R, 7, myImgPath, 402);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                    }
                    //关于项目
                    Row = 0;
                    // QR codes from the element text, placed in column 7; ten is the length of
                    // "<fenlerex>".
                    while (serverdata.IndexOf("<fenlerex>") > 0)
                    {
                        string ecode = serverdata.Substring((serverdata.IndexOf("<fenlerex>") + 10), serverdata.IndexOf("</fenlerex>") - serverdata.IndexOf("<fenlerex>") - 10);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</fenlerex>") + 6);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\code\\6009\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 18, 34.
                        short R = Convert.ToInt16(2 + Row * 16);
                        axEtCell1.InsertCellImage(R, 7, imgPath, 402);
                        Row = Row + 1;
                    }
                    //关于项目
                    Row = 0;
                    // Eight is the length of "<ztcode>". The QR files go into the 6008 folder.
                    while (serverdata.IndexOf("<ztcode>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<ztcode>") + 8), serverdata.IndexOf("</ztcode>") - serverdata.IndexOf("<ztcode>") - 8);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</ztcode>") + 8);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\6008\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 3, 18, 33 in column 7.
                        short R = Convert.ToInt16(3 + Row * 15);
                        axEtCell1.InsertCellImage(R, 7, imgPath, 402);
                        Row = Row + 1;
                    }
                    //关于项目
                    //关于项目
                    Row = 0;
                    // Nine is the length of "<ztcode2>". This group is matched separately from
                    // ztcode, which needs "<ztcode>" exactly.
                    while (serverdata.IndexOf("<ztcode2>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<ztcode2>") + 9), serverdata.IndexOf("</ztcode2>") - serverdata.IndexOf("<ztcode2>") - 9);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</ztcode2>") + 9);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\6008\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 22, 42 in column 9.
                        short R = Convert.ToInt16(2 + Row * 20);
                        axEtCell1.InsertCellImage(R, 9, imgPath, 402);
                        Row = Row + 1;
                    }
                    //关于项目
                    Row = 0;
                    Row = 0;
                    // QR codes under ER\1845, placed in column 14.
                    while (serverdata.IndexOf("<n1845>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1845>") + 7), serverdata.IndexOf("</n1845>") - serverdata.IndexOf("<n1845>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1845>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1845\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 17, 32.
                        short R = Convert.ToInt16(2 + Row * 15);
                        axEtCell1.InsertCellImage(R, 14, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;
                    // QR codes under ER\1000, the same folder as the incident pictures, placed in
                    // column 8.
                    while (serverdata.IndexOf("<n1000>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1000>") + 7), serverdata.IndexOf("</n1000>") - serverdata.IndexOf("<n1000>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1000>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1000\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 22, 42.
                        short R = Convert.ToInt16(2 + Row * 20);
                        axEtCell1.InsertCellImage(R, 8, imgPath, 402);
                        Row = Row + 1;
                    }
                    Row = 0;

                    // Before placing new 1286 codes, removes older ones so the folder does not
                    // grow across runs.
                    if (serverdata.IndexOf("<n1286>") > 0)
                    {

                        string path2 = Application.StartupPath + "\\ER\\1286\\";
                        if (Directory.Exists(path2))
                        {
                            string[] strs = Directory.GetFiles(path2);
                            foreach (var item in strs)
                            {
                                // Deletes any file whose lowercased path contains ".bmp".
                                if (item.ToLower().Contains(".bmp"))
                                {
                                    File.Delete(item);
                                }
                            }
                        }
                    }
                    // The purge above ran first, so this folder now holds only images made in this
                    // pass.
                    while (serverdata.IndexOf("<n1286>") > 0)
                    {

                        string ecode = serverdata.Substring((serverdata.IndexOf("<n1286>") + 7), serverdata.IndexOf("</n1286>") - serverdata.IndexOf("<n1286>") - 7);
                        serverdata = serverdata.Substring(serverdata.IndexOf("</n1286>") + 7);
                        Bitmap image = GetImg(ecode, 100);
                        string path = Application.StartupPath + "\\ER\\1286\\";
                        string name = Guid.NewGuid().ToString();
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string imgPath = path + name + ".bmp";
                        image.Save(imgPath,
                        System.Drawing.Imaging.ImageFormat.Bmp);
                        image.Dispose();
                        // Rows 2, 16, 30 in column 7.
                        short R = Convert.ToInt16(2 + Row * 14);
                        axEtCell1.InsertCellImage(R, 7, imgPath, 402);
                        Row = Row + 1;
                    }






                    // Hides the button bar, leaving only the grid visible.
                    if (isSel != "")
                    {
                        panel1.Visible = false;
                    }
                }

            }


            catch (Exception )
            {
                // Any failure during loading ends here with one fixed message; the exception
                // detail is not shown.
                MessageBox.Show("未能加载正确的报表文件");
            }

        }
        /// <summary>
        /// Downloads url and saves it as path + imgFileName. A WebException still yields its
        /// response when there is one, such as an HTTP error status, and that response fails the
        /// status check. Only a status of OK decodes and saves the image; otherwise nothing is
        /// written and nothing is thrown.
        /// </summary>
        private static void DownLoadImg(string path, string url, string imgFileName)
        {
            WebRequest req = WebRequest.Create(url);
            HttpWebResponse res;
            try
            {
                res = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException we)
            {
                // For errors with no HTTP reply, such as a timeout, Response is null and the check
                // below skips saving.
                res = (HttpWebResponse)we.Response;
            }
            // StatusCode's name must read exactly "OK", which means HTTP 200.
            if (res != null && res.StatusCode.ToString() == "OK")
            {
                Image photo = Image.FromStream(res.GetResponseStream());
                photo.Save(path + imgFileName);
                photo.Dispose();
                res.Close();
            }
        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Prints the current grid contents, including every image inserted during load.
            axEtCell1.Print(true);
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            // Opens the control's print preview of the loaded report.
            axEtCell1.PrintPreview();
        }

        /// <summary>
        /// Asks for a target path and has the control write the grid to it. On success it opens the
        /// saved file with its associated program; any exception shows the export-failure message.
        /// </summary>
        private void btnExcel_Click(object sender, EventArgs e)
        {
            try
            {//导出
                // Only a starting value; it is replaced by the chosen path whenever the dialog
                // returns OK.
                string FilePath = "C:\\111.xls";
                SaveFileDialog save = new SaveFileDialog();
                save.Filter = " xls files(*.xls)|*.xls|All files(*.*)|*.*";
                save.FileName = "111.xls";
                save.FilterIndex = 1;
                save.RestoreDirectory = true;
                if (save.ShowDialog() == DialogResult.OK)
                {
                    FilePath = save.FileName.ToString(); //获得文件路径 
                    // Only a true result counts as success; false does nothing visible.
                    bool t = axEtCell1.SaveAs(FilePath);
                    if (t)
                    {
                        MessageBox.Show("导出成功");
                        // Opens the file with the shell's default handler for its extension.
                        System.Diagnostics.Process.Start(FilePath);
                    }
                }
            }
            catch
            {
                // Covers failures in the dialog, SaveAs and Process.Start alike.
                MessageBox.Show("导出失败");
            }
        }

        private void axEtCell1_OnExitEdit(object sender, AxETCELLLib._DEtCellEvents_OnExitEditEvent e)
        {

        }

        /// <summary>
        /// 获取字符MD5加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string getMd5Hash(string input)
        {

            // Create a new instance of the MD5CryptoServiceProvider object.

            System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
            // Convert the input string to a byte array and compute the hash.

            byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes

            // and create a string.

            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

            // Loop through each byte of the hashed data 

            // and format each one as a hexadecimal string.

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, for example 0x0A gives "0a", so a
                // 16-byte MD5 yields 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.

            return sBuilder.ToString();

        }
        //获取配置文件信息
        private string GetSettings(string Key)
        {
            // Reads a string from the application config's appSettings; a missing key throws, so
            // callers fail there.
            System.Configuration.AppSettingsReader reader =
            new System.Configuration.AppSettingsReader();
            return System.Convert.ToString(reader.GetValue(Key, typeof(string)));
        }
    }
}
