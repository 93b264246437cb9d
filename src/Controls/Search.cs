/*
 * Runs a substring search over tbl_main when Search is clicked and binds the results to the grid.
 * An empty term is rejected before any database call. Database errors are reported in a message
 * box and leave the previous results in place, because DataSource is only set after Fill succeeds.
 * The back ribbon item returns through navigation2.
 */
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
            dgvResults = new DataGridView();
            panel1.SuspendLayout();
            ((ISupportInitialize)(ribbonItem1)).BeginInit();
            ((ISupportInitialize)(dgvResults)).BeginInit();
            SuspendLayout();
            ScreenFrame.Build(this, label4, panel1, label3, ribbonItem1, "Search " + Properties.Settings.Default.CatDescription, "Search by barcode, application number or " + Properties.Settings.Default.BatchDesc, ribbonItem1_Click);
            panel1.Controls.Add(dgvResults);
            panel1.Controls.Add(txtSearch);
            panel1.Controls.Add(label1);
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
            ScreenFrame.SetListGrid(dgvResults, "dgvResults", new Point(8, 90), new Size(620, 210));
            btnSearch = ScreenFrame.AddButton(panel1, "btnSearch", "Search", Properties.Resources.Search, 10, btnSearch_Click);
            //
            // Search
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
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
                    // Backslash is escaped first so the backslashes added for %, _ and [ are not
                    // doubled. For example, 50%_a becomes %50\%\_a%.
                    command.Parameters.AddWithValue("@term", "%" + term.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[") + "%");
                    DataTable dt = new DataTable();
                    // The adapter opens and closes the connection itself during Fill.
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
