/*
 * Collects a handwritten signature and replies with it to the page that asked for it. Load sizes a
 * bitmap to the pad, and left-button drags draw 3-pixel black segments onto it. OK sends the
 * bitmap as a base64 PNG inside a JSON reply over webSocket. DR, which needs a Title column, and
 * webSocket must be set before the form loads. The signed flag gates OK, and the replied flag lets
 * FormClosing send a false result only when OK has not already replied.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace ActiveXClient
{
    /// <summary>
    /// 单证签名：在签名板上签名，确定后把签名图片（PNG，base64）回复给请求的页面
    /// </summary>
    public class BillingSign : Form
    {
        private Label labelTitle;
        private PictureBox pad;
        private Button btnOK;
        private Button btnClear;
        private Bitmap signImg;
        /// <summary>
        /// Start of the next segment: set on mouse down and moved forward after each segment, so a
        /// stroke stays continuous.
        /// </summary>
        private Point lastPoint;
        private bool signed;
        private bool replied;
        private DataRow _DataRow;
        /// <summary>
        /// 传递的数据
        /// </summary>
        public DataRow DR { get => _DataRow; set => _DataRow = value; }
        /// <summary>
        /// 请求Socket
        /// </summary>
        public WebSocket webSocket { get; set; }

        public BillingSign()
        {
            InitializeComponent();
        }

        private void BillingSign_Load(object sender, EventArgs e)
        {
            labelTitle.Text = DR["Title"].ToString();
            // The bitmap is the same size as the pad, so mouse coordinates map one to one onto
            // bitmap pixels.
            signImg = new Bitmap(pad.Width, pad.Height);
            pad.Image = signImg;
            // Paints the new bitmap white, so the PNG gets a white background instead of a
            // transparent one.
            btnClear_Click(sender, e);
        }

        private void pad_MouseDown(object sender, MouseEventArgs e)
        {
            lastPoint = e.Location;
        }

        private void pad_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            using (Graphics g = Graphics.FromImage(signImg))
            using (Pen pen = new Pen(Color.Black, 3))
                g.DrawLine(pen, lastPoint, e.Location);
            lastPoint = e.Location;
            signed = true;
            pad.Invalidate();
        }

        /// <summary>
        /// 清除
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            using (Graphics g = Graphics.FromImage(signImg))
                g.Clear(Color.White);
            signed = false;
            pad.Invalidate();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!signed)
            {
                MessageBox.Show("请签名");
                return;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                signImg.Save(stream, ImageFormat.Png);
                if (webSocket.SendSocket.Connected)
                    webSocket.SendMessage("{\"Result\":\"true\",\"SignImg\":\"" + Convert.ToBase64String(stream.ToArray()) + "\"}");
            }
            // Must come before Close, which raises FormClosing; otherwise a false result would
            // follow the true one.
            replied = true;
            Close();
        }

        /// <summary>
        /// 未签名关闭时回复失败
        /// </summary>
        private void BillingSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!replied && webSocket.SendSocket.Connected)
                webSocket.SendMessage("{\"Result\":\"false\"}");
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.pad = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pad)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Location = new System.Drawing.Point(16, 12);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(600, 25);
            this.labelTitle.TabIndex = 0;
            // 
            // pad
            // 
            this.pad.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pad.Location = new System.Drawing.Point(16, 44);
            this.pad.Name = "pad";
            this.pad.Size = new System.Drawing.Size(600, 300);
            this.pad.TabIndex = 1;
            this.pad.TabStop = false;
            this.pad.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pad_MouseDown);
            this.pad.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pad_MouseMove);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(408, 356);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(516, 356);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 29);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "清除";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // BillingSign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 400);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pad);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "BillingSign";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "单证签名";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BillingSign_FormClosing);
            this.Load += new System.EventHandler(this.BillingSign_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pad)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
