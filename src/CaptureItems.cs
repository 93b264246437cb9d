/*
 * Presents the rows of tbl_captureItems for editing two of their columns and writes those columns
 * back on Save. LoadItems fills captureTable and marks every other column read-only, both in the
 * table and, once binding completes, in the grid, where read-only columns are greyed. Save commits
 * pending edits, updates each row by id, then accepts the changes and sets SettingsSaved, which
 * the back ribbon item passes to navigation2.CloseSettings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Capture settings screen (admin): the rows of tbl_captureItems in a grid. Only Capture and
    /// DisplayOrder can be edited; Save writes them back row by row. The constructor loads the
    /// rows and lets a database error through, so Form1.ShowCapture shows the Error view instead.
    /// </summary>
    public class CaptureItems : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private mRibbon.RibbonButton btnSave;
        private DataGridView dgvCapture;
        /// <summary>
        /// Bound to the grid and read back by Save, so edits reach it through data binding.
        /// </summary>
        private DataTable captureTable;
        /// <summary>
        /// Stays false until a Save succeeds.
        /// </summary>
        private bool SettingsSaved;

        public CaptureItems()
        {
            InitializeComponent();
            LoadItems();
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.label3 = new Label();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.dgvCapture = new DataGridView();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            ((ISupportInitialize)(this.dgvCapture)).BeginInit();
            this.SuspendLayout();
            ScreenFrame.Build(this, this.label4, this.panel1, this.label3, this.ribbonItem1, "Capture Settings", "Capture Items", this.ribbonItem1_Click);
            this.panel1.Controls.Add(this.dgvCapture);
            //
            // dgvCapture
            //
            this.dgvCapture.AllowUserToAddRows = false;
            this.dgvCapture.AllowUserToDeleteRows = false;
            this.dgvCapture.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvCapture.BackgroundColor = Color.WhiteSmoke;
            this.dgvCapture.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCapture.Location = new Point(6, 36);
            this.dgvCapture.Name = "dgvCapture";
            this.dgvCapture.RowHeadersVisible = false;
            this.dgvCapture.Size = new Size(623, 262);
            this.dgvCapture.TabIndex = 1;
            this.dgvCapture.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvCapture_DataBindingComplete);
            this.btnSave = ScreenFrame.AddButton(this.panel1, "btnSave", "Save Settings", Properties.Resources.Save, 10, this.btnSave_Click);
            //
            // CaptureItems
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CaptureItems";
            this.Size = new Size(659, 457);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            ((ISupportInitialize)(this.dgvCapture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Fills the grid from tbl_captureItems: id, the field name (column 1), Capture,
        /// DisplayOrder, Lookup and MapTo. An unreachable database throws here.
        /// </summary>
        private void LoadItems()
        {
            captureTable = new DataTable("tbl_captureItems");
            using (var cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
            using (var adapter = new SqlDataAdapter("SELECT * FROM tbl_captureItems ORDER BY DisplayOrder, id", cn))
            {
                adapter.Fill(captureTable);
            }
            foreach (DataColumn column in captureTable.Columns)
            {
                // Matches by name without regard to case, so a column named capture would also
                // stay editable.
                column.ReadOnly = !IsEditable(column.ColumnName);
            }
            dgvCapture.DataSource = captureTable;
        }

        private static bool IsEditable(string columnName)
        {
            return string.Equals(columnName, "Capture", StringComparison.OrdinalIgnoreCase)
                || string.Equals(columnName, "DisplayOrder", StringComparison.OrdinalIgnoreCase);
        }

        private void dgvCapture_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in dgvCapture.Columns)
            {
                // Grid columns are generated during binding, so read-only and colour can only be
                // set here, once the columns exist.
                column.ReadOnly = !IsEditable(column.DataPropertyName);
                column.DefaultCellStyle.BackColor = column.ReadOnly ? Color.Gainsboro : Color.White;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited, and EndCurrentEdit pushes it into the
            // DataRow. Without these, the last change would not be saved.
            dgvCapture.EndEdit();
            BindingContext[captureTable].EndCurrentEdit();
            try
            {
                using (var cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
                {
                    cn.Open();
                    // Every row is written, whether it changed or not.
                    foreach (DataRow row in captureTable.Rows)
                    {
                        var command = new SqlCommand("UPDATE tbl_captureItems SET Capture=@Capture, DisplayOrder=@DisplayOrder WHERE id=@id", cn);
                        command.Parameters.AddWithValue("@Capture", row["Capture"]);
                        command.Parameters.AddWithValue("@DisplayOrder", row["DisplayOrder"]);
                        command.Parameters.AddWithValue("@id", row["id"]);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowBox("The capture settings could not be saved.", ex.Message, "Connection Error", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.ConnectionError);
                return;
            }
            // Runs only when every update succeeded; a failure returns before this and leaves
            // SettingsSaved unchanged.
            captureTable.AcceptChanges();
            SettingsSaved = true;
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.CloseSettings(this, SettingsSaved);
        }
    }
}
