/*
 * Shows, in a read-only grid, the first table of the XML that DR's GridDataURL names, loaded
 * through BillingPrint.XmlFileToDataSet when the form loads.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ActiveXClient
{
    /// <summary>
    /// 报表：显示GridDataURL所指xml的第一张表
    /// </summary>
    public class GridReport : Form
    {
        private DataGridView Grid;
        private DataRow _DataRow;
        /// <summary>
        /// 传递的数据
        /// </summary>
        public DataRow DR { get => _DataRow; set => _DataRow = value; }

        public GridReport()
        {
            InitializeComponent();
        }

        private void GridReport_Load(object sender, EventArgs e)
        {
            // Any failure to load or read the data shows a message and leaves the grid empty.
            try
            {
                Grid.DataSource = BillingPrint.XmlFileToDataSet(DR["GridDataURL"].ToString()).Tables[0];
            }
            catch (Exception)
            {
                MessageBox.Show("未能加载正确的报表数据");
            }
        }

        private void InitializeComponent()
        {
            this.Grid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // Grid
            // 
            this.Grid.AllowUserToAddRows = false;
            this.Grid.AllowUserToDeleteRows = false;
            this.Grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Grid.Name = "Grid";
            this.Grid.ReadOnly = true;
            this.Grid.TabIndex = 0;
            // 
            // GridReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1075, 675);
            this.Controls.Add(this.Grid);
            this.Name = "GridReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "报表";
            this.Load += new System.EventHandler(this.GridReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
