using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VMRClient_V2.Controls
{
    /// <summary>
    /// Search screen: lists the tbl_main items whose Barcode, AppNo or Batch contains the typed
    /// term.
    /// </summary>
    public class Search : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private Label label1;
        private mRibbon.RibbonItem ribbonItem1;
        private TextBox txtSearch;
        private mRibbon.RibbonButton btnSearch;
        private DataGridView dgvResults;

        public Search()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            label4 = new Label();
            panel1 = new Panel();
            label3 = new Label();
            label1 = new Label();
            ribbonItem1 = new mRibbon.RibbonItem();
            txtSearch = new TextBox();
            btnSearch = new mRibbon.RibbonButton();
            dgvResults = new DataGridView();
            panel1.SuspendLayout();
            ((ISupportInitialize)(ribbonItem1)).BeginInit();
            ((ISupportInitialize)(dgvResults)).BeginInit();
            SuspendLayout();
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label4.ForeColor = Color.FromArgb(64, 64, 64);
            label4.Location = new Point(8, 12);
            label4.Name = "label4";
            label4.Text = "Search " + Properties.Settings.Default.CatDescription;
            //
            // panel1
            //
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.BackColor = Color.WhiteSmoke;
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(dgvResults);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtSearch);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(ribbonItem1);
            panel1.Controls.Add(label3);
            panel1.Location = new Point(14, 54);
            panel1.Name = "panel1";
            panel1.Size = new Size(637, 391);
            //
            // label3
            //
            label3.BackColor = Color.Silver;
            label3.Dock = DockStyle.Top;
            label3.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label3.Name = "label3";
            label3.Size = new Size(635, 29);
            label3.Text = "Search by barcode, application number or " + Properties.Settings.Default.BatchDesc;
            label3.TextAlign = ContentAlignment.MiddleLeft;
            //
            // ribbonItem1
            //
            ribbonItem1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ribbonItem1.BackColor = Color.Silver;
            ribbonItem1.Cursor = Cursors.Hand;
            ribbonItem1.Image = Properties.Resources.Close_Window;
            ribbonItem1.Location = new Point(606, 0);
            ribbonItem1.Name = "ribbonItem1";
            ribbonItem1.Size = new Size(29, 29);
            ribbonItem1.TabStop = false;
            ribbonItem1.Click += new EventHandler(ribbonItem1_Click);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(6, 43);
            label1.Name = "label1";
            label1.Text = "Search for:";
            //
            // txtSearch
            //
            txtSearch.Location = new Point(80, 40);
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new Size(306, 20);
            //
            // dgvResults
            //
            dgvResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvResults.AllowUserToAddRows = false;
            dgvResults.AllowUserToDeleteRows = false;
            dgvResults.ReadOnly = true;
            dgvResults.RowHeadersVisible = false;
            dgvResults.BackgroundColor = Color.White;
            dgvResults.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvResults.Location = new Point(8, 90);
            dgvResults.Name = "dgvResults";
            dgvResults.Size = new Size(620, 210);
            //
            // btnSearch
            //
            btnSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSearch.Image = Properties.Resources.Search;
            btnSearch.ImageAlign = ContentAlignment.TopCenter;
            btnSearch.Location = new Point(10, 304);
            btnSearch.Name = "btnSearch";
            btnSearch.Padding = new Padding(2);
            btnSearch.Size = new Size(78, 72);
            btnSearch.Text = "Search";
            btnSearch.TextAlign = ContentAlignment.BottomCenter;
            btnSearch.Click += new EventHandler(btnSearch_Click);
            //
            // Search
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label4);
            Controls.Add(panel1);
            Name = "Search";
            Size = new Size(659, 457);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)(ribbonItem1)).EndInit();
            ((ISupportInitialize)(dgvResults)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            string term = txtSearch.Text.Trim();
            if (term.Length == 0)
            {
                MessageWindow.ShowBox("Please enter something to search for.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
                {
                    // The term is matched literally: LIKE's wildcards in it are escaped.
                    SqlCommand command = new SqlCommand("SELECT Barcode,Batch,AppNo,Amendment,PageCount,DateEntered,DateSubmitted,DateProcessed,VMRNumber FROM tbl_main " +
                        "WHERE Barcode LIKE @term ESCAPE '\\' OR AppNo LIKE @term ESCAPE '\\' OR Batch LIKE @term ESCAPE '\\' ORDER BY Batch,Barcode", cn);
                    command.Parameters.AddWithValue("@term", "%" + term.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[") + "%");
                    DataTable dt = new DataTable();
                    new SqlDataAdapter(command).Fill(dt);
                    dgvResults.DataSource = dt;
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowBox("The search could not be run.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
