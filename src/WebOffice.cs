/*
 * When the form loads, opens the document that DR's FileURL names in an embedded control that
 * fills the window.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ActiveXClient
{
    /// <summary>
    /// 金格wps：用文档控件打开FileURL
    /// </summary>
    public class WebOffice : Form
    {
        private AxWEBOFFICELib.AxWebOffice axWebOffice1;
        private DataRow _DataRow;
        /// <summary>
        /// 传递的数据
        /// </summary>
        public DataRow DR { get => _DataRow; set => _DataRow = value; }

        public WebOffice()
        {
            InitializeComponent();
        }

        private void WebOffice_Load(object sender, EventArgs e)
        {
            // A failed open shows a message, and the window stays open.
            try
            {
                axWebOffice1.Open(DR["FileURL"].ToString());
            }
            catch (Exception)
            {
                MessageBox.Show("未能打开文档");
            }
        }

        private void InitializeComponent()
        {
            this.axWebOffice1 = new AxWEBOFFICELib.AxWebOffice();
            this.SuspendLayout();
            // 
            // axWebOffice1
            // 
            this.axWebOffice1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axWebOffice1.Name = "axWebOffice1";
            this.axWebOffice1.TabIndex = 0;
            // 
            // WebOffice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1075, 675);
            this.Controls.Add(this.axWebOffice1);
            this.Name = "WebOffice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "金格wps";
            this.Load += new System.EventHandler(this.WebOffice_Load);
            this.ResumeLayout(false);
        }
    }
}
