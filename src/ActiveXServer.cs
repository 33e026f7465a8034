/*
 * Hosts a WebSocket listener that is started when the form loads, registers the program to run at
 * login, and writes log lines to a rich text box. Incoming socket messages reach SocketEvent on
 * the UI thread through BindEvent. SocketEvent parses the message XML into a DataSet, reads the
 * Type column of the first row, and opens a matching non-modal form that is given that row.
 * Minimizing hides the window to the tray icon, a double-click on the icon restores it, and
 * closing the form ends the whole process.
 */
using AxBSPXLib;
using AxETCELLLib;
using AxNISEC_SKSCXLib;
using AxWEBOFFICELib;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using ActiveXClient.Common.Security;
using ActiveXClient.Common;

namespace ActiveXClient
{
    /// <summary>
    /// 单金控件服务端
    /// </summary>
    public partial class ActiveXServer : Form
    {
        public ActiveXServer()
        {
            this.InitializeComponent();
        }

        private void ActiveXServer_Load(object sender, EventArgs e)
        {
            // The WebSocket gets this form in its constructor, and no reference to it is kept in
            // this class.
            new WebSocket(this).StartListen();
            // Runs on every load, so the Run entry is rewritten each time the program starts.
            this.SetAutoRun(Application.ExecutablePath, true);
        }

        /// <summary>
        /// 自动注册开启启动项
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="isAutoRun"></param>
        public void SetAutoRun(string fileName, bool isAutoRun)
        {
            RegistryKey registry = null;
            try
            {
                // A missing file throws here, and the empty catch swallows it, so nothing is
                // written and no error is shown. The value written is named
                // Application.ProductName and holds Application.ExecutablePath, so fileName only
                // gates this existence check.
                if (!File.Exists(fileName))
                    throw new Exception("该文件不存在!");
                //打开 HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run 子键,没有则创建
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Run", Application.ProductName, Application.ExecutablePath);
            }
            catch
            {

            }
            finally
            {
                if (registry != null)
                    registry.Close();
            }
        }

        private void ActiveXServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            System.Environment.Exit(System.Environment.ExitCode);
            Dispose();
            Close();

        }


        #region 打印日志
        public void Log(string Str)
        {
            // Log may be called from any thread. Off the UI thread it calls itself again through
            // Invoke, which blocks the caller until the line has been appended.
            if (this.LogText.InvokeRequired)
            {
                ActiveXServer.LogDelegate method = new ActiveXServer.LogDelegate(Log);
                this.Invoke(method, new object[]
                {
					Str
                });
                return;
            }
            this.LogText.Focus();
            // Moving the caret to the end of the existing text keeps the box scrolled to the
            // latest entries.
            this.LogText.Select(this.LogText.Text.Length, 0);
            this.LogText.ScrollToCaret();
            // The first entry is assigned directly so the log does not start with a newline. Later
            // entries get a "\n" prefix, so logging "a" and then "b" gives "a\nb".
            if (this.LogText.Text == "")
            {
                this.LogText.Text = Str;
                return;
            }
            this.LogText.AppendText("\n" + Str);
        }
        #endregion

        #region Socket事件触发
        public void BindEvent(WebSocket WSK)
        {
            ActiveXServer.SocketEventHandler method = new ActiveXServer.SocketEventHandler(SocketEvent);
            // Invoke runs SocketEvent synchronously on the UI thread, so any forms it opens are
            // created there, and the caller waits until the handler returns.
            this.Invoke(method, new object[]
            {
                WSK
            });
        }
        #endregion

        #region 托盘功能
        private void ActiveXServer_Resize(object sender, EventArgs e)
        {
            // Only minimizing triggers the move to the tray. Other resizes leave the window as it
            // is.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                base.ShowInTaskbar = false;
                this.NotifyIcon.Visible = true;
            }
        }

        private void NotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The window is restored only if it is currently minimized, so a double-click on an
            // already visible window does nothing.
            if (this.WindowState == FormWindowState.Minimized)
            {
                base.Show();
                this.WindowState = FormWindowState.Normal;
                this.NotifyIcon.Visible = false;
                base.ShowInTaskbar = true;
            }
        }

        #endregion

        #region XmlHelper
        /// <summary>
        /// xml字符串转为dataset
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        protected DataSet XmlToDataSet(string xmlStr)
        {
            // An empty string returns null, and callers such as XmlToDataTable then fail when they
            // index into the result.
            if (xmlStr != "")
            {
                StringReader stringReader = null;
                XmlTextReader xmlReader = null;
                try
                {
                    DataSet ds = new DataSet();
                    //读取字符串中的信息 
                    stringReader = new StringReader(xmlStr);
                    //转化成Xml格式 
                    //DataSet只能读取xml架构的xml 
                    // 使用 XmlTextReader 读取数据     
                    xmlReader = new XmlTextReader(stringReader);
                    // With no resolver, external resources referenced in the XML are not fetched
                    // while reading.
                    xmlReader.XmlResolver = null;
                    // InferSchema builds the tables from the element structure. For example,
                    // <Root><Row><Type>1000</Type></Row></Root> yields a table Row with a column
                    // Type whose value is 1000.
                    ds.ReadXml(xmlReader, XmlReadMode.InferSchema);
                    return ds;
                }
                catch (Exception ex)
                {
                    throw ex;

                }
                finally
                {
                    // 关闭 XmlTextReader 的连接     
                    if (xmlReader != null)
                    {
                        xmlReader.Close();
                        stringReader.Close();
                    }
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// xml按照索引位置转换为datatable
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public DataTable XmlToDataTable(string xmlStr)
        {
            // Only the first inferred table is returned. If there are no tables, indexing
            // Tables[0] throws.
            return this.XmlToDataSet(xmlStr).Tables[0];
        }
        #endregion




        #region Socket事件触发处理程序
        public void SocketEvent(object sender)
        {
            WebSocket WSK = (WebSocket)sender;
            string messageType = WSK.MessageType;
            string MessageStr = WSK.Message;

            this.Log("触发Socket事件：消息类型：" + messageType + "，消息内容：" + WSK.Message);


            // Only message type "0001" with a non-empty body is dispatched. Every other message is
            // just logged above.
            if (messageType == "0001" && !string.IsNullOrEmpty(MessageStr))
            {
                try
                {
                    DataSet ds = this.XmlToDataSet(MessageStr);
                    // Only the first row of the first table is used. A missing table, row or Type
                    // column throws, and the catch below logs the error.
                    DataRow dr = ds.Tables[0].Rows[0];
                    string Type = dr["Type"].ToString();
                    //1000--报表
                    if (Type == "1000")
                    {
                        // Each message opens a new form instance without waiting for it to close.
                        // A Type value that matches none of the branches below does nothing.
                        var grid = new GridReport();
                        grid.DR = dr;
                        grid.Show();
                        return;
                    }

                    //1001--套打控件
                    if (Type == "1001")
                    {
                        var ETCell = new EtCell();
                        ETCell.DR = dr;

                        ETCell.Show();

                        return;
                    }

                    //1002--金格wps
                    if (Type == "1002")
                    {
                        var word = new WebOffice();
                        word.DR = dr;
                        word.Show();
                        return;
                    }


                    //2001--单证打印
                    if (Type == "2001")
                    {
                        // The print form is kept on top of other windows. The print and sign forms
                        // also receive the WebSocket along with the row.
                        BillingPrint BillPrint = new BillingPrint();
                        BillPrint.TopMost = true;
                        BillPrint.DR = dr;
                        BillPrint.webSocket = WSK;
                        BillPrint.Show();
                        return;
                    }

                    //3001--单证签名
                    if (Type == "3001")
                    {
                        BillingSign BillSign = new BillingSign();
                        BillSign.DR = dr;
                        BillSign.webSocket = WSK;
                        BillSign.Show();
                        return;
                    }
                }
                catch (Exception ex)
                {

                    this.Log(ex.Message);
                }
            }
        }
        #endregion


        private void ActiveXServer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Exit code 0 ends the process, including the listener started on load, rather than
            // just closing the window.
            System.Environment.Exit(0);
        }
    }
}
