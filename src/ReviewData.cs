/*
 * Lists every row of tbl_main in a read-only grid when the screen is first shown. The header shows
 * the row count, and the close button puts the home view back in place of this screen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VMRClient_V2
{
    /// <summary>
    /// Review screen: every catalogued item of tbl_main, with the columns the exports use plus
    /// VMRNumber, ordered by batch and barcode. The data loads when the screen is shown.
    /// </summary>
    public class ReviewData : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private DataGridView dgvItems;

        public ReviewData()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            label4 = new Label();
            panel1 = new Panel();
            label3 = new Label();
            ribbonItem1 = new mRibbon.RibbonItem();
            dgvItems = new DataGridView();
            panel1.SuspendLayout();
            ((ISupportInitialize)(ribbonItem1)).BeginInit();
            ((ISupportInitialize)(dgvItems)).BeginInit();
            SuspendLayout();
            ScreenFrame.Build(this, label4, panel1, label3, ribbonItem1, "Review " + Properties.Settings.Default.CatDescription, Properties.Settings.Default.CatDescription, ribbonItem1_Click);
            panel1.Controls.Add(dgvItems);
            ScreenFrame.SetListGrid(dgvItems, "dgvItems", new Point(8, 36), new Size(620, 346));
            //
            // ReviewData
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ReviewData";
            Size = new Size(659, 457);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)(ribbonItem1)).EndInit();
            ((ISupportInitialize)(dgvItems)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
                {
                    // No filter is applied, so the whole table is read in one query.
                    SqlCommand command = new SqlCommand("SELECT Barcode,Batch,AppNo,Amendment,PageCount,DateEntered,DateSubmitted,DateProcessed,VMRNumber FROM tbl_main ORDER BY Batch,Barcode", cn);
                    DataTable dt = new DataTable();
                    new SqlDataAdapter(command).Fill(dt);
                    dgvItems.DataSource = dt;
                    // The count comes from the filled table, so 42 rows give a header such as
                    // "<CatDescription>: 42 items".
                    label3.Text = Properties.Settings.Default.CatDescription + ": " + dt.Rows.Count + " items";
                }
            }
            catch (Exception ex)
            {
                // If loading fails, the grid stays empty and the header keeps the text it was
                // built with.
                MessageWindow.ShowBox("The " + Properties.Settings.Default.CatDescription + " could not be loaded.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
