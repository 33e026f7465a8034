/*
 * Drives a native invoicing library from a Windows form, reporting results as JSON over a socket.
 * On load it reads an XML file whose path comes from the DR row, infers a DataSet from it and
 * fills the buyer fields, the option boxes and Grid from its "input" and "group" tables, plus
 * three values from the app config. Each button copies the form values into ShellBH.dll calls:
 * SetBaseInfo, one SetInputLine or SetInputLineA per group row, then SetShell or SetShellA to
 * issue, or SetPrint, SetRed, SetFind and SetShellCheck for the other operations. A positive
 * return code means success, after which GetFpdm and GetFphm supply the invoice code and number;
 * otherwise GetError supplies the message. Issue, red, 作废 and form closing send small JSON strings
 * through webSocket.SendMessage, so DR and webSocket are expected to be assigned before the form
 * loads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Configuration;
using System.IO;
using System.Xml;
using ThoughtWorks.QRCode.Codec;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace ActiveXClient
{	
	/// <summary>
	/// The native functions hold state between calls, so one operation is a sequence of calls, for
	/// example base info, then lines, then SetShell, all made from one button handler on the UI
	/// thread.
	/// </summary>
	public class BillingPrint : Form
	{
		#region DLL
		
		//LoadLibrary(DLL路径)或者与客户端.DLL程序在同一个目录下，不需要写路径
		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string lpFileName);

		//获取DLL中的函数指针
		[DllImport("kernel32.dll")]
		private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
		//释放DLL
		[DllImport("kernel32", SetLastError = true)]
		private static extern bool FreeLibrary(IntPtr hModule);

		//基础资料，设置后本次开票不用再设置
		[DllImport("ShellBH.dll")]
		private static extern int SetBaseInfo(string khmc, string sbh, string dzdh, string khh, string xskhh, string sk, string fh, string bz);

		//设置明细行 包含数量单价
		[DllImport("ShellBH.dll")]
		private static extern int SetInputLine(int line, string mc, string xh, string dw, string sl, string dj);

		//设置明细行 包含数量总金额
		[DllImport("ShellBH.dll")]
		private static extern int SetInputLineA(int line, string mc, string xh, string dw, string sl, string dj, string zje);

		//开票返回发票号码、发票号码 包含数量单价
		[DllImport("ShellBH.dll")]
		private static extern int SetShell(int style, int type, int popindex, int method, int time);

		//开票返回发票号码、发票号码 包含数量总金额
		[DllImport("ShellBH.dll")]
		private static extern int SetShellA(int style, int type, int popindex, int method, int time);

		//检测返回发票号码、发票号码
		[DllImport("ShellBH.dll")]
		private static extern int SetShellCheck(int style, string fpdm, string fphm, int type, int popindex, int method, int time);

		//返回错误信息
		[DllImport("ShellBH.dll")]
		private static extern string GetError();
		//开票返回发票代码
		[DllImport("ShellBH.dll")]
		private static extern string GetFpdm();
		//开票返回发票号码
		[DllImport("ShellBH.dll")]
		private static extern string GetFphm();

		//原票打印
		[DllImport("ShellBH.dll")]
		private static extern int SetPrint(int type, int time);
		//红冲
		[DllImport("ShellBH.dll")]
		private static extern int SetRed(int type, int popindex, string fpdm, string fphm, int time);

		//查找发票
		[DllImport("ShellBH.dll")]
		private static extern int SetFind(string fphm, int time);
		#endregion DLL包含引用

        #region 参数存储及窗体控件
		/// <summary>
		/// 必须的变量回的类包含非可释放资源。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        //传递参数 
        private DataRow _DataRow;
        /// <summary>
        /// 传递的数据
        /// </summary>
        public DataRow DR { get => _DataRow; set => _DataRow = value; }
        /// <summary>
        /// 请求Socket
        /// </summary>
        public WebSocket webSocket { get; set; }
        /// <summary>
        /// 打印模板数据
        /// </summary>
        public DataSet DS { get; set; }
        #region 控件
        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txt_xg_khh;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txt_xg_dz;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txt_xg_sbh;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txt_xg_gmfmc;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txt_xg_bz;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txt_xg_fh;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txt_xg_skr;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txt_xg_xsfkhh;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Column order is fixed by InitializeComponent and relied on by index in Load_Data: 0
		/// goods code, 1 name, 2 spec, 3 unit, 4 quantity, 5 unit price, 6 amount, 7 tax rate, 8
		/// tax amount.
		/// </summary>
		private System.Windows.Forms.DataGridView Grid;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label24;
		/// <summary>
		/// Item 0 is a blank entry, so an empty Text means no invoice kind was chosen; items 1 to 3
		/// map to native type codes 1 to 3 in each handler's switch.
		/// </summary>
		private System.Windows.Forms.ComboBox combo_type;
		/// <summary>
		/// SelectedIndex is passed unchanged as the native style argument, following the DLL
		/// comment: 0 auto, 1 and 2 the two software kinds.
		/// </summary>
		private System.Windows.Forms.ComboBox combo_style;
		/// <summary>
		/// Its Text is parsed with Int32.Parse and passed as the native time argument; the items
		/// run from 300 to 1000 and Load_Data sets the Text from the SleepTimeout setting.
		/// </summary>
		private System.Windows.Forms.ComboBox combo_time;
		private System.Windows.Forms.ComboBox combo_method;
		/// <summary>
		/// Items are "1" to "3", and handlers pass SelectedIndex + 1, so index 1 sends popindex 2;
		/// with no selection the value sent is 0.
		/// </summary>
		private System.Windows.Forms.ComboBox combo_popindex;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label_fphm;
		private System.Windows.Forms.Label label_fpdm;
		/// <summary>
		/// Shared status line for every operation: it shows validation prompts, native GetError
		/// text, "操作成功", or a full exception string.
		/// </summary>
		private System.Windows.Forms.Label label_error;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button button_find;
		private System.Windows.Forms.Button button_checkrun;
		private System.Windows.Forms.Button button_red;
		private System.Windows.Forms.Button button_print;
		private System.Windows.Forms.Button button_run;
		private System.Windows.Forms.GroupBox groupbox6;
		/// <summary>
		/// Holds the invoice number used by red, find, 作废 and check; Load_Data fills it from the
		/// XML "fphm" column, and the user can edit it.
		/// </summary>
		private System.Windows.Forms.TextBox text_fphm;
		private System.Windows.Forms.TextBox text_fpdm;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Button btnGiveUp;
        private Label cdfs;
        private Label cdgz;
        /// <summary>
        /// Index 0 (数量/单价) selects SetInputLine and SetShell; index 1 (数量/总金额) selects
        /// SetInputLineA and SetShellA with a computed line total.
        /// </summary>
        private ComboBox cbxcdfs;
        /// <summary>
        /// Index 0 sends the goods code as the line name argument; index 1 sends the goods name.
        /// </summary>
        private ComboBox cbxbmgz;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        #endregion
        #endregion 参数结束

        /// <summary>
		/// 构窗体
		/// </summary>
		public BillingPrint()
		{
			// Creates every control, so it has to run before Load_Data touches any of them.
			InitializeComponent();
		}
        /// <summary>
        /// 获取App.Config参数
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        private string GetSettings(string Key)
        {
            // AppSettingsReader throws InvalidOperationException when the key is absent, which
            // Load_Data's catch then shows in the error label.
            AppSettingsReader asr = new AppSettingsReader();
            return System.Convert.ToString(asr.GetValue(Key, typeof(string)));
        }
        /// <summary>
        /// 页面Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BillingPrint_Load(object sender, System.EventArgs e)
        {
            // Runs once when the form first loads, so DR has to be assigned before Show; a null DR
            // throws inside Load_Data and lands in its catch.
            Load_Data();
        }
        /// <summary>
        /// 数据处理
        /// </summary>
        public void Load_Data()
        {
            // Every step below shares this single catch, so a failure stops filling at that point,
            // including the config-driven combo settings at the end.
            try
            {
                // The row carries a file path, not XML text; XmlFileToDataSet returns null for an
                // empty path, which the DS != null checks below guard.
                string PrintCellDataURL = DR["PrintCellDataURL"].ToString();
                DS = XmlFileToDataSet(PrintCellDataURL);
                
                // "1" fills the full invoice form; "2" and "3" fill only invoice code, number and
                // kind; any other value skips straight to the config settings.
                string printType = DR["printType"].ToString();
                // Default kind index 2 selects 增值税普通发票 in combo_type and popindex item 1, unless
                // InfoKind overrides it.
                int combo_index = 2;
                if (printType == "1")
                {
                    //开票
                    if (DS != null && DS.Tables[0].Rows.Count > 0)
                    {
                        DataTable dt_info = DS.Tables["input"];
                        txt_xg_gmfmc.Text = dt_info.Rows[0]["InfoClientName"].ToString();
                        txt_xg_sbh.Text = dt_info.Rows[0]["InfoClientTaxCode"].ToString();
                        txt_xg_dz.Text = dt_info.Rows[0]["InfoClientAddressPhone"].ToString();
                        txt_xg_khh.Text = dt_info.Rows[0]["InfoClientBankAccount"].ToString();
                        txt_xg_xsfkhh.Text = dt_info.Rows[0]["InfoSellerBankAccount"].ToString();
                        txt_xg_skr.Text = dt_info.Rows[0]["InfoCashier"].ToString();
                        txt_xg_fh.Text = dt_info.Rows[0]["InfoChecker"].ToString();
                        txt_xg_bz.Text = dt_info.Rows[0]["InfoNotes"].ToString();
                        // Empty or "0" keeps the default. For example InfoKind "3" gives
                        // combo_index 3, which selects 增值税电子发票 and popindex index 2; a value above
                        // 3 makes SelectedIndex throw.
                        if (!string.IsNullOrEmpty(dt_info.Rows[0]["InfoKind"].ToString()) && dt_info.Rows[0]["InfoKind"].ToString() != "0")
                        {
                            combo_index = Convert.ToInt32(dt_info.Rows[0]["InfoKind"].ToString());
                        }
                        if (!string.IsNullOrEmpty(dt_info.Rows[0]["fpdm"].ToString()))
                        {
                            text_fpdm.Text = dt_info.Rows[0]["fpdm"].ToString();
                        }
                        if (!string.IsNullOrEmpty(dt_info.Rows[0]["fphm"].ToString()))
                        {
                            text_fphm.Text = dt_info.Rows[0]["fphm"].ToString();
                        }
                        // InferSchema creates a "group" table only when the XML has repeated group
                        // elements, hence the null check.
                        DataTable dt_group = DS.Tables["group"];
                        if (dt_group != null)
                        {
                            for (int i = 0; i < dt_group.Rows.Count; i++)
                            {
                                // Rows.Add returns the index of the new row, which addresses its
                                // cells below.
                                int rowindex = Grid.Rows.Add();
                                string ListGoodsNum = dt_group.Rows[i]["ListGoodsNum"].ToString();
                                string ListGoodsName= dt_group.Rows[i]["ListGoodsName"].ToString();
                                string ListStandard = dt_group.Rows[i]["ListStandard"].ToString();
                                string ListUnit = dt_group.Rows[i]["ListUnit"].ToString();
                                string ListNumber = dt_group.Rows[i]["ListNumber"].ToString();
                                string ListPrice = dt_group.Rows[i]["ListPrice"].ToString();
                                // Convert.ToDecimal throws on an empty or non-numeric value.
                                // Example: ListNumber "3", ListPrice "12.5" gives "37.50".
                                string ListPrice2 = (Convert.ToDecimal(ListNumber) * Convert.ToDecimal(ListPrice)).ToString("0.00");
                                Grid.Rows[rowindex].Cells[0].Value = ListGoodsNum;
                                Grid.Rows[rowindex].Cells[1].Value = ListGoodsName;
                                Grid.Rows[rowindex].Cells[2].Value = ListStandard;
                                Grid.Rows[rowindex].Cells[3].Value = ListUnit;
                                Grid.Rows[rowindex].Cells[4].Value = ListNumber;
                                // Cell 5 (单价) receives ListPrice, cell 6 (金额) quantity times ListPrice.
                                Grid.Rows[rowindex].Cells[5].Value = ListPrice;
                                Grid.Rows[rowindex].Cells[6].Value = ListPrice2;
                                // Tax rate and tax amount are read from the group row, so that
                                // table must have InfoTaxRate and ListTaxAmount columns.
                                Grid.Rows[rowindex].Cells[7].Value = dt_group.Rows[i]["InfoTaxRate"].ToString();
                                Grid.Rows[rowindex].Cells[8].Value = dt_group.Rows[i]["ListTaxAmount"].ToString();
                            }
                        }
                    }
                }
                // For print and red, only code, number and kind are needed; the native calls take
                // no line items.
                if (printType == "2" || printType == "3")
                {
                    //原票打印 红冲
                    if (DS != null && DS.Tables[0].Rows.Count > 0)
                    {
                        DataTable dt_groupdy = DS.Tables["input"];
                        text_fphm.Text = dt_groupdy.Rows[0]["fphm"].ToString();
                        text_fpdm.Text = dt_groupdy.Rows[0]["fpdm"].ToString();
                        if (!string.IsNullOrEmpty(dt_groupdy.Rows[0]["InfoKind"].ToString()) && dt_groupdy.Rows[0]["InfoKind"].ToString() != "0")
                        {
                            combo_index = Convert.ToInt32(dt_groupdy.Rows[0]["InfoKind"].ToString());
                        }
                    }
                }
               
                //超时时间
                string STR = GetSettings("SleepTimeout");
                combo_time.Text = STR;
                // TransferRule and TransferType are used as combo indexes, so each must be 0 or 1;
                // other numbers throw and are caught.
                int rule = Convert.ToInt32(this.GetSettings("TransferRule"));
                cbxbmgz.SelectedIndex = rule;
                int transferMode = Convert.ToInt32(this.GetSettings("TransferType")); //传递方式
                cbxcdfs.SelectedIndex = transferMode;
                combo_style.SelectedIndex = 0;
                // Setting SelectedIndex raises combo_type_SelectedIndexChanged, which picks a
                // popindex; the next line sets the same value again, since for kinds 1 to 3 both
                // give combo_index - 1.
                combo_type.SelectedIndex = combo_index;
                combo_popindex.SelectedIndex = combo_index - 1;
                combo_method.SelectedIndex = 0;
            }
            catch (Exception M)
            {
                // Any failure while loading ends here. The error label shows the exception, and
                // the form opens partly filled.
                label_error.Text = M.ToString();
            }
        }
        /// <summary>
        /// 清空明细行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, System.EventArgs e)
		{
			// Assumes Grid holds at least eight rows, and clears only the first five columns of
			// each; fewer rows make the indexer throw, and there is no catch here.
			for(int i=0;i<8;i++)
			{
				Grid.Rows[ i ].Cells[0].Value = "";
				Grid.Rows[ i ].Cells[1].Value = "";
				Grid.Rows[ i ].Cells[2].Value = "";
				Grid.Rows[ i ].Cells[3].Value = "";
				Grid.Rows[ i ].Cells[4].Value = "";
			}
			label_error.Text=""; 
		}
        /// <summary>
        /// 开票
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_run_Click(object sender, System.EventArgs e)
		{
			try
			{
				string khmc = txt_xg_gmfmc.Text;
				string sbh = txt_xg_sbh.Text;
				string dzdh = txt_xg_dz.Text;
				string khh = txt_xg_khh.Text;
				string xsfkhh = txt_xg_xsfkhh.Text;
				string sk = txt_xg_skr.Text;
				string fh = txt_xg_fh.Text;
				string bz = txt_xg_bz.Text;
				string type = combo_type.Text;
				// An empty Text means the blank item 0 or no selection; the prompt shows and no
				// native call is made.
				if ( type == "")
				{
					label_error.Text = "请选择票据种类";
					return;
				}
				int ckl ;
				// The header goes to the native library first; the returned code is overwritten
				// below and not checked.
				ckl = SetBaseInfo(khmc, sbh, dzdh, khh, xsfkhh, sk, fh, bz);
				//软件种类参数，0 自动；1 百望；2 航天
				int type1;
				int fptype = 2;
				int time;
				int popindex;
				int method;
                int zbxz = cbxbmgz.SelectedIndex;
                int txfs = cbxcdfs.SelectedIndex;
                type1 = combo_style.SelectedIndex;
				// An unmatched text keeps fptype 2, but the blank case has already returned above.
				switch(type)
				{
					case  "增值税专用发票":
						fptype = 1;
						break;
					case  "增值税普通发票":
						fptype = 2;
						break;
					case  "增值税电子发票":
						fptype = 3;
						break;
					default:
						break;
				}
				// Answering No ends the handler without any native issue call or socket message.
				if (MessageBox.Show("你开的是" + type, "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// The form is minimized while the native library runs, and is restored only on
					// failure or on an exception with no connected socket.
					WindowState = FormWindowState.Minimized;
					ShowInTaskbar = true;
                    // Lines come from DS, not from Grid, so edits made in the grid cells are never
                    // sent.
                    DataTable dt_group = DS.Tables["group"];
                    if (dt_group != null)
                    {
                        for (int i = 0; i < dt_group.Rows.Count; i++)
                        {
                            string ListGoodsNum = dt_group.Rows[i]["ListGoodsNum"].ToString();
                            string ListGoodsName = dt_group.Rows[i]["ListGoodsName"].ToString();
                            string ListStandard = dt_group.Rows[i]["ListStandard"].ToString();
                            string ListUnit = dt_group.Rows[i]["ListUnit"].ToString();
                            string ListNumber = dt_group.Rows[i]["ListNumber"].ToString();
                            string ListPrice = dt_group.Rows[i]["ListPrice"].ToString();
                            // ListPrice2 is the line total, quantity times unit price, which
                            // 数量/总金额 mode passes.
                            string ListPrice2 = (Convert.ToDecimal(ListNumber) * Convert.ToDecimal(ListPrice)).ToString("0.00");
                            // The two settings choose among four calls. With zbxz 0 the goods code
                            // goes in the name slot; with txfs 1 the unit price is sent empty and
                            // the computed total is passed instead.
                            if (zbxz == 0)
                            {
                                if (txfs == 0)
                                {
                                    ckl = SetInputLine(i + 1, ListGoodsNum, ListStandard, ListUnit, ListNumber, ListPrice);
                                }
                                else
                                {
                                    ckl = SetInputLineA(i + 1, ListGoodsNum, ListStandard, ListUnit, ListNumber, "", ListPrice2);
                                }
                            }
                            else
                            {
                                if (txfs == 0)
                                {
                                    ckl = SetInputLine(i + 1, ListGoodsName, ListStandard, ListUnit, ListNumber, ListPrice);
                                }
                                else
                                {
                                    ckl = SetInputLineA(i + 1, ListGoodsName, ListStandard, ListUnit, ListNumber, "", ListPrice2);
                                }
                            }
                        }
					}
					// Maps the displayed "1" to "3" items to 1 to 3; no selection gives 0.
					popindex = combo_popindex.SelectedIndex + 1;
					if (combo_method.Text == "普通征税")
					{
						method = 1;
					}
					else if (combo_method.Text == "差额征税")
					{
						method = 2;
					}
					else if (combo_method.Text == "减按征税")
					{
						method = 3;
					}
					else
					{
						method = 0;
					}
					// This check comes after the lines were pushed, so returning here leaves the
					// form minimized and sends nothing on the socket.
					if (string.IsNullOrEmpty(combo_time.Text))
					{
						label_error.Text = "请选择时间间隔";
						return;
					}
					// Int32.Parse throws on non-numeric text, which the catch below handles.
					time = Int32.Parse(combo_time.Text);

                    WriteLog("nType:" + fptype.ToString());
                    // The issue call must match the line calls: SetShell after SetInputLine,
                    // SetShellA after SetInputLineA, both chosen by txfs.
                    if (txfs == 0)
                    {
                        ckl = SetShell(type1, fptype, popindex, method, time);
                    }
                    else
                    {
                        ckl = SetShellA(type1, fptype, popindex, method, time);
                    }
					// A positive return means success; zero or negative means failure, and
					// GetError then holds the reason.
					if (ckl > 0)
					{
						label_fpdm.Text = GetFpdm();
						label_fphm.Text=GetFphm();
						// Example payload: {"Result":"true","Fpdm":"<code>","Fphm":"<number>"},
						// with both values taken straight from the native getters.
						string jsondata = "{\"Result\":\"true\",\"Fpdm\":\"" + label_fpdm.Text + "\",\"Fphm\":\"" + label_fphm.Text + "\"}";
                        webSocket.SendMessage(jsondata);
                        label_error.Text = "操作成功";
					}
					else
					{
						// Failure uses the same shape, with "0" for code and number.
						string jsondata = "{\"Result\":\"false\",\"Fpdm\":\"0\",\"Fphm\":\"0\"}";
                        webSocket.SendMessage(jsondata);
                        label_error.Text = GetError();
						WindowState = FormWindowState.Normal;
					}
				}
			}
            catch (Exception E)
			{
                // With a connected socket the failure is reported only to the peer, and the window
                // stays as it was; otherwise the exception text is shown and the window restored.
                if (webSocket.SendSocket != null && webSocket.SendSocket.Connected)
                {
                    string jsondata = "{\"Result\":\"false\",\"Fpdm\":\"0\",\"Fphm\":\"0\"}";
                    webSocket.SendMessage(jsondata);
                }
                else
                {
                    label_error.Text = E.ToString();
                    WindowState = FormWindowState.Normal;
                }
			}
        }

        /// <summary>
        /// 原票打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_print_Click(object sender, System.EventArgs e)
		{
			try
			{
				int ckl;
				// Type 2 is the fallback when combo_type matches none of the three kinds,
				// including the blank item.
				int type=2;
				int time;
				string type1=combo_type.Text;
				switch(type1)
				{
					case  "增值税专用发票":
						type = 1;
						break;
					case  "增值税普通发票":
						type = 2;
						break;
					case  "增值税电子发票":
						type = 3;
						break;
					default:
						break;
				}
				if (string.IsNullOrEmpty(combo_time.Text))
				{
					label_error.Text = "请选择时间间隔";
					return;
				}
				time = Int32.Parse(combo_time.Text);
				// Printing sends nothing on the socket; only a failure is shown, through GetError.
				ckl = SetPrint(type,time);
				if (ckl > 0)
				{
				}
				else
				{
					label_error.Text = GetError();
				}
			}
			catch (Exception E)
			{
				label_error.Text = E.ToString();
			}
			
		}
        /// <summary>
        /// 红冲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_red_Click(object sender, System.EventArgs e)
		{
			try
			{
				string fpdm;
				string fphm;
				int type;
				int popindex;
				int ckl;
				int time;
				fpdm=text_fpdm.Text;
				fphm=text_fphm.Text;
				// Same fallback to type 2 as in printing when no kind matches.
				type=2;
				string type1=combo_type.Text;
				switch(type1)
				{
					case  "增值税专用发票":
						type = 1;
						break;
					case  "增值税普通发票":
						type = 2;
						break;
					case  "增值税电子发票":
						type = 3;
						break;
					default:
						break;
				}
				popindex = combo_popindex.SelectedIndex + 1;
				if (string.IsNullOrEmpty(combo_time.Text))
				{
					label_error.Text = "请选择时间间隔";
					return;
				}
				time = Int32.Parse(combo_time.Text);
				// The red entry targets the invoice given by the code and number text boxes, with
				// popindex and time as in issuing.
				ckl = SetRed(type,popindex,fpdm,fphm,time);
				if (ckl > 0)
				{
                    // The Message value carries single quotes inside the JSON string, for example
                    // "'成功'"; the 作废 handler sends it without them.
                    string jsondata = "{\"Result\":\"true\",\"Message\":\"'成功'\"}";
                    webSocket.SendMessage(jsondata);
                }
				else
				{
					string strError = GetError();
					label_error.Text = strError;
                    string jsondata = "{\"Result\":\"false\",\"Message\":\"'失败'\"}";
                    webSocket.SendMessage(jsondata);
                }
			}
            catch (Exception E)
            {
                // Same reporting split as in issuing: a connected peer gets the failure payload,
                // otherwise the exception is shown locally.
                if (webSocket.SendSocket != null && webSocket.SendSocket.Connected)
                {
                    string jsondata = "{\"Result\":\"false\",\"Message\":\"'失败'\"}";
                    webSocket.SendMessage(jsondata);
                }
                else
                {
                    label_error.Text = E.ToString();
                    WindowState = FormWindowState.Normal;
                }
            }

		}
        /// <summary>
        /// 检测运行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_checkrun_Click(object sender, System.EventArgs e)
		{
			// This path has no try/catch, so a native or parse exception escapes the handler; its
			// button is created hidden in InitializeComponent.
			string khmc = txt_xg_gmfmc.Text;
			string sbh = txt_xg_sbh.Text;
			string dzdh = txt_xg_dz.Text;
			string khh = txt_xg_khh.Text;
			string xsfkhh = txt_xg_xsfkhh.Text;
			string sk = txt_xg_skr.Text;
			string fh = txt_xg_fh.Text;
			string bz = txt_xg_bz.Text;
			int ckl;
			ckl = SetBaseInfo(khmc, sbh, dzdh, khh, xsfkhh, sk, fh, bz);
			int type;
			int fptype=2;
			int time;
			int popindex;
			int method;
			type = combo_style.SelectedIndex;
			string type1=combo_type.Text;
			switch(type1)
			{
				case  "增值税专用发票":
					fptype = 1;
					break;
				case  "增值税普通发票":
					fptype = 2;
					break;
				case  "增值税电子发票":
					fptype = 3;
					break;
				default:
					break;
			}
			popindex = combo_popindex.SelectedIndex + 1;
			if (combo_method.Text == "普通征税")
			{
				method = 1;
			}
			else if (combo_method.Text == "差额征税")
			{
				method = 2;
			}
			else if (combo_method.Text == "减按征税")
			{
				method = 3;
			}
			else
			{
				method = 0;
			}
			if (string.IsNullOrEmpty(combo_time.Text))
			{
				label_error.Text = "请选择时间间隔";
				return;
			}
			time = Int32.Parse(combo_time.Text);
			string fpdm;
			string fphm;
			fpdm = text_fpdm.Text;
			fphm = text_fphm.Text;
			// SetShellCheck takes the same style, kind, popindex, method and time as issuing, plus
			// the code and number from the text boxes; no lines are sent and nothing goes to the
			// socket.
			ckl = SetShellCheck(type, fpdm, fphm, fptype, popindex, method,time);
			if (ckl > 0)
			{
				label_fpdm.Text = GetFpdm();
				label_fphm.Text=GetFphm();
			}
			else
				label_error.Text = GetError();
		}
        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_find_Click(object sender, System.EventArgs e)
		{
			try
			{
				string fphm;
				int ckl;
				int time;
				fphm = text_fphm.Text;
				if (string.IsNullOrEmpty(combo_time.Text))
				{
					label_error.Text = "请选择时间间隔";
					return;
				}
				time = Int32.Parse(combo_time.Text);
				// Only the invoice number and time are passed; a success shows nothing, and a
				// failure shows GetError.
				ckl = SetFind(fphm,time);
				if (ckl > 0)
				{
				}
				else
				{
					label_error.Text = GetError();
				}
			}
			catch (Exception E)
			{
				label_error.Text = E.ToString();
			}
			
		}
        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGiveUp_Click(object sender, EventArgs e)
		{
			try
			{
				string fphm;
				int ckl;
				int time;
				fphm = text_fphm.Text;
				if (string.IsNullOrEmpty(combo_time.Text))
				{
					label_error.Text = "请选择时间间隔";
					return;
				}
				time = Int32.Parse(combo_time.Text);
				// The 作废 handler makes the same SetFind call as the find button; it adds a socket
				// report and the success text.
				ckl = SetFind(fphm, time);
				if (ckl > 0)
				{
                    string jsondata = "{\"Result\":\"true\",\"Message\":\"成功\"}";
                    webSocket.SendMessage(jsondata);
                    label_error.Text = "操作成功";
				}
				else
				{
					string strError = GetError();
					label_error.Text = strError;
                    string jsondata = "{\"Result\":\"false\",\"Message\":\"失败\"}";
                    webSocket.SendMessage(jsondata);
                }
			}
            catch (Exception E)
            {
                if (webSocket.SendSocket != null && webSocket.SendSocket.Connected)
                {
                    string jsondata = "{\"Result\":\"false\",\"Message\":\"失败\"}";
                    webSocket.SendMessage(jsondata);
                    label_error.Text = E.ToString();
                }
                else
                {
                    label_error.Text = E.ToString();
                    WindowState = FormWindowState.Normal;
                }
            }
		}
        /// <summary>
        /// 发票类型自动选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void combo_type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Keeps popindex in step with the kind: 普通 selects index 1 (sent as 2), 电子 selects
			// index 2 (sent as 3), and 专用 or blank selects index 0 (sent as 1).
			if (combo_type.Text == "增值税普通发票")
			{
				combo_popindex.SelectedIndex = 1;
			}
			else if (combo_type.Text == "增值税电子发票")
			{
				combo_popindex.SelectedIndex = 2;
			}
			else
			{
				combo_popindex.SelectedIndex = 0;
			}
		}

        /// <summary>
        /// 发送关闭成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BillingPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // When the socket is still connected at close, the failure payload is sent
                // whatever happened earlier in the session, so the peer always receives a final
                // message.
                if (webSocket.SendSocket != null && webSocket.SendSocket.Connected)
                {
                    WriteLog("Connected True");
                    string jsondata = "{\"Result\":\"false\",\"Fpdm\":\"0\",\"Fphm\":\"0\"}";
                    webSocket.SendMessage(jsondata);
                }
                else
                {
                    WriteLog("Connected False");
                }

            }
            catch (Exception E)
            {
                // Exceptions are only logged, so closing the form is never blocked.
                WriteLog(E.ToString());
            }

        }
        #region 方法
        /// <summary>
        /// 解析xmlstring字符串格式的数据源,得到所存的数据第一行
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        protected DataSet XmlToDataSet(string xmlStr)
        {
            // An empty string returns null, but a null string still reaches StringReader.
            if (xmlStr != "")
            {
                StringReader stream = null;
                XmlTextReader reader = null;
                try
                {
                    DataSet xmlDS = new DataSet();
                    stream = new StringReader(xmlStr);
                    //从stream装载到XmlTextReader
                    reader = new XmlTextReader(stream);
                    // DTD processing is prohibited, so a document with a DOCTYPE makes ReadXml
                    // throw.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // InferSchema turns repeated elements into tables named after them, which is
                    // how the "input" and "group" tables used above come about.
                    xmlDS.ReadXml(reader, XmlReadMode.InferSchema);
                    return xmlDS;
                }
                catch (Exception E)
                {
                    throw E;
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        stream.Close();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// XmlToDataTable
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public DataTable XmlToDataTable(string xmlStr)
        {
            // Returns the first inferred table; an empty string makes XmlToDataSet return null, so
            // the input must be non-empty.
            return this.XmlToDataSet(xmlStr).Tables[0];
        }
        /// <summary>
        /// 把xml文件转换成DataSet
        /// </summary>
        /// <param name="xmlFilePath">xml文件路径</param>
        /// <returns></returns>
        public static DataSet XmlFileToDataSet(string xmlFilePath)
        {
            if (!string.IsNullOrEmpty(xmlFilePath))
            {
                StringReader stream = null;
                XmlTextReader reader = null;
                try
                {
                    // The file is parsed twice: first into an XmlDocument with DTDs prohibited,
                    // then its InnerXml is read again into a DataSet with schema inference.
                    XmlDocument xmld = new XmlDocument();
                    //加载Xml文件   
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    using (XmlReader fileReader = XmlReader.Create(xmlFilePath, settings))
                    {
                        xmld.Load(fileReader);
                    }
                    DataSet xmlDS = new DataSet();
                    stream = new StringReader(xmld.InnerXml);
                    //从stream装载到XmlTextReader
                    reader = new XmlTextReader(stream);
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlDS.ReadXml(reader, XmlReadMode.InferSchema);
                    return xmlDS;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        stream.Close();
                        stream.Dispose();
                    }
                }

            }
            // A null or empty path gives null, and Load_Data checks for that before using DS.
            return null;
        }
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="str"></param>
        public static void WriteLog(string str)
        {
            // The path is relative, so the ErrLog folder is created under the process's current
            // directory.
            string Path = @"ErrLog";
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }
            // true opens the file in append mode; each call adds a timestamped line and a
            // separator line.
            using (StreamWriter sw = new StreamWriter(Path + @"\ErrLog.txt", true))
            {
                sw.WriteLine(System.DateTime.Now.ToString() + " :" + str);
                sw.WriteLine("---------------------------------------------------------");
                sw.Close();
            }
        }
        #endregion
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; controls are released by base.Dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
        #region  控件设置
		/// <summary>
		/// Builds and places every control. The item order set here is depended on by index
		/// elsewhere: cbxcdfs and cbxbmgz are read by SelectedIndex, combo_type has a leading
		/// blank, combo_popindex is offset by one, and the Grid column order matches Load_Data's
		/// cell indexes, so reordering items or columns changes what is sent to the native calls.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BillingPrint));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cdfs = new System.Windows.Forms.Label();
            this.cdgz = new System.Windows.Forms.Label();
            this.cbxcdfs = new System.Windows.Forms.ComboBox();
            this.cbxbmgz = new System.Windows.Forms.ComboBox();
            this.text_fphm = new System.Windows.Forms.TextBox();
            this.text_fpdm = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.combo_time = new System.Windows.Forms.ComboBox();
            this.txt_xg_bz = new System.Windows.Forms.TextBox();
            this.combo_method = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.combo_popindex = new System.Windows.Forms.ComboBox();
            this.txt_xg_fh = new System.Windows.Forms.TextBox();
            this.combo_type = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.combo_style = new System.Windows.Forms.ComboBox();
            this.txt_xg_skr = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_xg_xsfkhh = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.txt_xg_khh = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txt_xg_dz = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_xg_sbh = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_xg_gmfmc = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.Grid = new System.Windows.Forms.DataGridView();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label_fphm = new System.Windows.Forms.Label();
            this.label_fpdm = new System.Windows.Forms.Label();
            this.label_error = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnGiveUp = new System.Windows.Forms.Button();
            this.button_find = new System.Windows.Forms.Button();
            this.button_checkrun = new System.Windows.Forms.Button();
            this.button_red = new System.Windows.Forms.Button();
            this.button_print = new System.Windows.Forms.Button();
            this.button_run = new System.Windows.Forms.Button();
            this.groupbox6 = new System.Windows.Forms.GroupBox();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupbox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cdfs);
            this.groupBox1.Controls.Add(this.cdgz);
            this.groupBox1.Controls.Add(this.cbxcdfs);
            this.groupBox1.Controls.Add(this.cbxbmgz);
            this.groupBox1.Controls.Add(this.text_fphm);
            this.groupBox1.Controls.Add(this.text_fpdm);
            this.groupBox1.Controls.Add(this.label39);
            this.groupBox1.Controls.Add(this.label40);
            this.groupBox1.Controls.Add(this.combo_time);
            this.groupBox1.Controls.Add(this.txt_xg_bz);
            this.groupBox1.Controls.Add(this.combo_method);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.combo_popindex);
            this.groupBox1.Controls.Add(this.txt_xg_fh);
            this.groupBox1.Controls.Add(this.combo_type);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.combo_style);
            this.groupBox1.Controls.Add(this.txt_xg_skr);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txt_xg_xsfkhh);
            this.groupBox1.Controls.Add(this.label30);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label29);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label28);
            this.groupBox1.Controls.Add(this.txt_xg_khh);
            this.groupBox1.Controls.Add(this.label27);
            this.groupBox1.Controls.Add(this.txt_xg_dz);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txt_xg_sbh);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txt_xg_gmfmc);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Location = new System.Drawing.Point(16, 12);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Size = new System.Drawing.Size(1330, 400);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基础资料";
            // 
            // cdfs
            // 
            this.cdfs.AutoSize = true;
            this.cdfs.Location = new System.Drawing.Point(695, 335);
            this.cdfs.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.cdfs.Name = "cdfs";
            this.cdfs.Size = new System.Drawing.Size(82, 15);
            this.cdfs.TabIndex = 68;
            this.cdfs.Text = "传递方式：";
            // 
            // cdgz
            // 
            this.cdgz.AutoSize = true;
            this.cdgz.Location = new System.Drawing.Point(171, 331);
            this.cdgz.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.cdgz.Name = "cdgz";
            this.cdgz.Size = new System.Drawing.Size(82, 15);
            this.cdgz.TabIndex = 69;
            this.cdgz.Text = "传递规则：";
            // 
            // cbxcdfs
            // 
            this.cbxcdfs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxcdfs.FormattingEnabled = true;
            this.cbxcdfs.Items.AddRange(new object[] {
            "数量/单价",
            "数量/总金额"});
            this.cbxcdfs.Location = new System.Drawing.Point(792, 330);
            this.cbxcdfs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxcdfs.Name = "cbxcdfs";
            this.cbxcdfs.Size = new System.Drawing.Size(313, 23);
            this.cbxcdfs.TabIndex = 66;
            // 
            // cbxbmgz
            // 
            this.cbxbmgz.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxbmgz.FormattingEnabled = true;
            this.cbxbmgz.Items.AddRange(new object[] {
            "商品编码",
            "商品名称"});
            this.cbxbmgz.Location = new System.Drawing.Point(268, 329);
            this.cbxbmgz.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxbmgz.Name = "cbxbmgz";
            this.cbxbmgz.Size = new System.Drawing.Size(260, 23);
            this.cbxbmgz.TabIndex = 67;
            // 
            // text_fphm
            // 
            this.text_fphm.Location = new System.Drawing.Point(792, 370);
            this.text_fphm.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.text_fphm.Multiline = true;
            this.text_fphm.Name = "text_fphm";
            this.text_fphm.Size = new System.Drawing.Size(313, 25);
            this.text_fphm.TabIndex = 60;
            // 
            // text_fpdm
            // 
            this.text_fpdm.Location = new System.Drawing.Point(269, 370);
            this.text_fpdm.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.text_fpdm.Multiline = true;
            this.text_fpdm.Name = "text_fpdm";
            this.text_fpdm.Size = new System.Drawing.Size(261, 25);
            this.text_fpdm.TabIndex = 59;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(693, 374);
            this.label39.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(82, 15);
            this.label39.TabIndex = 58;
            this.label39.Text = "发票号码：";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(171, 374);
            this.label40.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(82, 15);
            this.label40.TabIndex = 57;
            this.label40.Text = "发票代码：";
            // 
            // combo_time
            // 
            this.combo_time.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_time.FormattingEnabled = true;
            this.combo_time.Items.AddRange(new object[] {
            "300",
            "400",
            "500",
            "600",
            "700",
            "800",
            "900",
            "1000"});
            this.combo_time.Location = new System.Drawing.Point(793, 205);
            this.combo_time.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.combo_time.Name = "combo_time";
            this.combo_time.Size = new System.Drawing.Size(312, 23);
            this.combo_time.TabIndex = 46;
            // 
            // txt_xg_bz
            // 
            this.txt_xg_bz.Location = new System.Drawing.Point(792, 106);
            this.txt_xg_bz.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_bz.Multiline = true;
            this.txt_xg_bz.Name = "txt_xg_bz";
            this.txt_xg_bz.Size = new System.Drawing.Size(313, 80);
            this.txt_xg_bz.TabIndex = 17;
            // 
            // combo_method
            // 
            this.combo_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_method.FormattingEnabled = true;
            this.combo_method.Items.AddRange(new object[] {
            "普通征税",
            "差额征税",
            "减按征税"});
            this.combo_method.Location = new System.Drawing.Point(793, 250);
            this.combo_method.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.combo_method.Name = "combo_method";
            this.combo_method.Size = new System.Drawing.Size(312, 23);
            this.combo_method.TabIndex = 45;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(721, 156);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(52, 15);
            this.label9.TabIndex = 16;
            this.label9.Text = "备注：";
            // 
            // combo_popindex
            // 
            this.combo_popindex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_popindex.FormattingEnabled = true;
            this.combo_popindex.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.combo_popindex.Location = new System.Drawing.Point(793, 291);
            this.combo_popindex.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.combo_popindex.Name = "combo_popindex";
            this.combo_popindex.Size = new System.Drawing.Size(313, 23);
            this.combo_popindex.TabIndex = 44;
            // 
            // txt_xg_fh
            // 
            this.txt_xg_fh.Location = new System.Drawing.Point(792, 62);
            this.txt_xg_fh.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_fh.Name = "txt_xg_fh";
            this.txt_xg_fh.Size = new System.Drawing.Size(313, 25);
            this.txt_xg_fh.TabIndex = 15;
            // 
            // combo_type
            // 
            this.combo_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_type.FormattingEnabled = true;
            this.combo_type.Items.AddRange(new object[] {
            "",
            "增值税专用发票",
            "增值税普通发票",
            "增值税电子发票"});
            this.combo_type.Location = new System.Drawing.Point(269, 288);
            this.combo_type.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.combo_type.Name = "combo_type";
            this.combo_type.Size = new System.Drawing.Size(260, 23);
            this.combo_type.TabIndex = 43;
            this.combo_type.SelectedIndexChanged += new System.EventHandler(this.combo_type_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(705, 69);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 15);
            this.label8.TabIndex = 14;
            this.label8.Text = "复核人：";
            // 
            // combo_style
            // 
            this.combo_style.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_style.FormattingEnabled = true;
            this.combo_style.Items.AddRange(new object[] {
            "自动",
            "百望",
            "航天"});
            this.combo_style.Location = new System.Drawing.Point(269, 244);
            this.combo_style.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.combo_style.Name = "combo_style";
            this.combo_style.Size = new System.Drawing.Size(261, 23);
            this.combo_style.TabIndex = 42;
            // 
            // txt_xg_skr
            // 
            this.txt_xg_skr.Location = new System.Drawing.Point(792, 24);
            this.txt_xg_skr.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_skr.Name = "txt_xg_skr";
            this.txt_xg_skr.Size = new System.Drawing.Size(313, 25);
            this.txt_xg_skr.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(707, 28);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "收款人：";
            // 
            // txt_xg_xsfkhh
            // 
            this.txt_xg_xsfkhh.Location = new System.Drawing.Point(269, 198);
            this.txt_xg_xsfkhh.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_xsfkhh.Name = "txt_xg_xsfkhh";
            this.txt_xg_xsfkhh.Size = new System.Drawing.Size(260, 25);
            this.txt_xg_xsfkhh.TabIndex = 11;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(692, 211);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(82, 15);
            this.label30.TabIndex = 38;
            this.label30.Text = "时间间隔：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(93, 204);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(157, 15);
            this.label6.TabIndex = 10;
            this.label6.Text = "销售方开户行及账户：";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(692, 254);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(82, 15);
            this.label29.TabIndex = 36;
            this.label29.Text = "征税方式：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(93, 158);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(157, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "购买方开户行及账户：";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(693, 295);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(82, 15);
            this.label28.TabIndex = 34;
            this.label28.Text = "票据行号：";
            // 
            // txt_xg_khh
            // 
            this.txt_xg_khh.Location = new System.Drawing.Point(269, 151);
            this.txt_xg_khh.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_khh.Name = "txt_xg_khh";
            this.txt_xg_khh.Size = new System.Drawing.Size(261, 25);
            this.txt_xg_khh.TabIndex = 8;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(171, 295);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(82, 15);
            this.label27.TabIndex = 32;
            this.label27.Text = "票据种类：";
            // 
            // txt_xg_dz
            // 
            this.txt_xg_dz.Location = new System.Drawing.Point(269, 106);
            this.txt_xg_dz.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_dz.Name = "txt_xg_dz";
            this.txt_xg_dz.Size = new System.Drawing.Size(260, 25);
            this.txt_xg_dz.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(107, 111);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "购买方地址、电话：";
            // 
            // txt_xg_sbh
            // 
            this.txt_xg_sbh.Location = new System.Drawing.Point(269, 65);
            this.txt_xg_sbh.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_sbh.Name = "txt_xg_sbh";
            this.txt_xg_sbh.Size = new System.Drawing.Size(261, 25);
            this.txt_xg_sbh.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(91, 68);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(157, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "购买方纳税人识别号：";
            // 
            // txt_xg_gmfmc
            // 
            this.txt_xg_gmfmc.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_xg_gmfmc.Location = new System.Drawing.Point(269, 28);
            this.txt_xg_gmfmc.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txt_xg_gmfmc.Name = "txt_xg_gmfmc";
            this.txt_xg_gmfmc.Size = new System.Drawing.Size(261, 25);
            this.txt_xg_gmfmc.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(155, 35);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "购买方名称：";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(173, 248);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(82, 15);
            this.label24.TabIndex = 26;
            this.label24.Text = "软件种类：";
            // 
            // Grid
            // 
            this.Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column9,
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7,
            this.Column8});
            this.Grid.Location = new System.Drawing.Point(16, 417);
            this.Grid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Grid.Name = "Grid";
            this.Grid.RowTemplate.Height = 23;
            this.Grid.Size = new System.Drawing.Size(1330, 285);
            this.Grid.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label_fphm);
            this.groupBox3.Controls.Add(this.label_fpdm);
            this.groupBox3.Controls.Add(this.label_error);
            this.groupBox3.Controls.Add(this.label33);
            this.groupBox3.Controls.Add(this.label32);
            this.groupBox3.Controls.Add(this.label31);
            this.groupBox3.Location = new System.Drawing.Point(879, 13);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Size = new System.Drawing.Size(445, 120);
            this.groupBox3.TabIndex = 40;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "返回值显示区域";
            // 
            // label_fphm
            // 
            this.label_fphm.AutoSize = true;
            this.label_fphm.Location = new System.Drawing.Point(104, 98);
            this.label_fphm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_fphm.Name = "label_fphm";
            this.label_fphm.Size = new System.Drawing.Size(0, 15);
            this.label_fphm.TabIndex = 5;
            // 
            // label_fpdm
            // 
            this.label_fpdm.AutoSize = true;
            this.label_fpdm.Location = new System.Drawing.Point(104, 70);
            this.label_fpdm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_fpdm.Name = "label_fpdm";
            this.label_fpdm.Size = new System.Drawing.Size(0, 15);
            this.label_fpdm.TabIndex = 4;
            // 
            // label_error
            // 
            this.label_error.AutoSize = true;
            this.label_error.ForeColor = System.Drawing.Color.Red;
            this.label_error.Location = new System.Drawing.Point(104, 38);
            this.label_error.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_error.Name = "label_error";
            this.label_error.Size = new System.Drawing.Size(0, 15);
            this.label_error.TabIndex = 3;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(9, 98);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(82, 15);
            this.label33.TabIndex = 2;
            this.label33.Text = "发票号码：";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(9, 67);
            this.label32.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(82, 15);
            this.label32.TabIndex = 1;
            this.label32.Text = "发票代码：";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(8, 36);
            this.label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(82, 15);
            this.label31.TabIndex = 0;
            this.label31.Text = "错误信息：";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnGiveUp);
            this.groupBox4.Controls.Add(this.button_find);
            this.groupBox4.Controls.Add(this.button_checkrun);
            this.groupBox4.Controls.Add(this.button_red);
            this.groupBox4.Controls.Add(this.button_print);
            this.groupBox4.Controls.Add(this.button_run);
            this.groupBox4.Location = new System.Drawing.Point(8, 13);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox4.Size = new System.Drawing.Size(860, 120);
            this.groupBox4.TabIndex = 41;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "操作";
            // 
            // btnGiveUp
            // 
            this.btnGiveUp.Location = new System.Drawing.Point(384, 46);
            this.btnGiveUp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnGiveUp.Name = "btnGiveUp";
            this.btnGiveUp.Size = new System.Drawing.Size(100, 29);
            this.btnGiveUp.TabIndex = 6;
            this.btnGiveUp.Text = "作废";
            this.btnGiveUp.UseVisualStyleBackColor = true;
            this.btnGiveUp.Click += new System.EventHandler(this.btnGiveUp_Click);
            // 
            // button_find
            // 
            this.button_find.Location = new System.Drawing.Point(33, 46);
            this.button_find.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_find.Name = "button_find";
            this.button_find.Size = new System.Drawing.Size(100, 29);
            this.button_find.TabIndex = 5;
            this.button_find.Text = "查找";
            this.button_find.UseVisualStyleBackColor = true;
            this.button_find.Click += new System.EventHandler(this.button_find_Click);
            // 
            // button_checkrun
            // 
            this.button_checkrun.Location = new System.Drawing.Point(711, 83);
            this.button_checkrun.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_checkrun.Name = "button_checkrun";
            this.button_checkrun.Size = new System.Drawing.Size(100, 29);
            this.button_checkrun.TabIndex = 4;
            this.button_checkrun.Text = "检测运行";
            this.button_checkrun.UseVisualStyleBackColor = true;
            this.button_checkrun.Visible = false;
            this.button_checkrun.Click += new System.EventHandler(this.button_checkrun_Click);
            // 
            // button_red
            // 
            this.button_red.Location = new System.Drawing.Point(712, 47);
            this.button_red.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_red.Name = "button_red";
            this.button_red.Size = new System.Drawing.Size(100, 29);
            this.button_red.TabIndex = 3;
            this.button_red.Text = "红字";
            this.button_red.UseVisualStyleBackColor = true;
            this.button_red.Click += new System.EventHandler(this.button_red_Click);
            // 
            // button_print
            // 
            this.button_print.Location = new System.Drawing.Point(547, 47);
            this.button_print.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_print.Name = "button_print";
            this.button_print.Size = new System.Drawing.Size(100, 29);
            this.button_print.TabIndex = 2;
            this.button_print.Text = "打印";
            this.button_print.UseVisualStyleBackColor = true;
            this.button_print.Click += new System.EventHandler(this.button_print_Click);
            // 
            // button_run
            // 
            this.button_run.Location = new System.Drawing.Point(204, 46);
            this.button_run.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button_run.Name = "button_run";
            this.button_run.Size = new System.Drawing.Size(100, 29);
            this.button_run.TabIndex = 1;
            this.button_run.Text = "开票";
            this.button_run.UseVisualStyleBackColor = true;
            this.button_run.Click += new System.EventHandler(this.button_run_Click);
            // 
            // groupbox6
            // 
            this.groupbox6.Controls.Add(this.groupBox4);
            this.groupbox6.Controls.Add(this.groupBox3);
            this.groupbox6.Location = new System.Drawing.Point(14, 696);
            this.groupbox6.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupbox6.Name = "groupbox6";
            this.groupbox6.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupbox6.Size = new System.Drawing.Size(1330, 146);
            this.groupbox6.TabIndex = 2;
            this.groupbox6.TabStop = false;
            // 
            // Column9
            // 
            this.Column9.HeaderText = "商品编码";
            this.Column9.Name = "Column9";
            // 
            // Column1
            // 
            this.Column1.HeaderText = "货物或应税劳务、服务名称";
            this.Column1.Name = "Column1";
            this.Column1.Width = 190;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "规格型号";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.HeaderText = "单位";
            this.Column3.Name = "Column3";
            this.Column3.Width = 90;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "数量";
            this.Column4.Name = "Column4";
            this.Column4.Width = 79;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "单价（含税）";
            this.Column5.Name = "Column5";
            this.Column5.Width = 110;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "金额（含税）";
            this.Column6.Name = "Column6";
            this.Column6.Width = 110;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "税率";
            this.Column7.Name = "Column7";
            this.Column7.Width = 79;
            // 
            // Column8
            // 
            this.Column8.HeaderText = "税额";
            this.Column8.Name = "Column8";
            this.Column8.Width = 79;
            // 
            // BillingPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1352, 843);
            this.Controls.Add(this.groupbox6);
            this.Controls.Add(this.Grid);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "BillingPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "开票";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BillingPrint_FormClosing);
            this.Load += new System.EventHandler(this.BillingPrint_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupbox6.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion 设置结束
    }
}
