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
        private DataTable captureTable;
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
            this.btnSave = new mRibbon.RibbonButton();
            this.dgvCapture = new DataGridView();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            ((ISupportInitialize)(this.dgvCapture)).BeginInit();
            this.SuspendLayout();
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
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(64, 64, 64);
            this.label4.Location = new Point(8, 12);
            this.label4.Name = "label4";
            this.label4.Text = "Capture Settings";
            //
            // panel1
            //
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.dgvCapture);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.ribbonItem1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new Point(14, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(637, 391);
            //
            // btnSave
            //
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSave.Image = Properties.Resources.Save;
            this.btnSave.ImageAlign = ContentAlignment.TopCenter;
            this.btnSave.IsFlat = false;
            this.btnSave.Location = new Point(10, 304);
            this.btnSave.Margin = new Padding(1);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new Padding(2);
            this.btnSave.Size = new Size(78, 72);
            this.btnSave.Text = "Save Settings";
            this.btnSave.TextAlign = ContentAlignment.BottomCenter;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            //
            // ribbonItem1
            //
            this.ribbonItem1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ribbonItem1.BackColor = Color.Silver;
            this.ribbonItem1.Cursor = Cursors.Hand;
            this.ribbonItem1.Image = Properties.Resources.Close_Window;
            this.ribbonItem1.Location = new Point(606, 0);
            this.ribbonItem1.Margin = new Padding(0);
            this.ribbonItem1.Name = "ribbonItem1";
            this.ribbonItem1.Size = new Size(29, 29);
            this.ribbonItem1.TabStop = false;
            this.ribbonItem1.Click += new EventHandler(this.ribbonItem1_Click);
            //
            // label3
            //
            this.label3.BackColor = Color.Silver;
            this.label3.Dock = DockStyle.Top;
            this.label3.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Name = "label3";
            this.label3.Size = new Size(635, 29);
            this.label3.Text = "Capture Items";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            //
            // CaptureItems
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel1);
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
                column.ReadOnly = !IsEditable(column.DataPropertyName);
                column.DefaultCellStyle.BackColor = column.ReadOnly ? Color.Gainsboro : Color.White;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            dgvCapture.EndEdit();
            BindingContext[captureTable].EndCurrentEdit();
            try
            {
                using (var cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
                {
                    cn.Open();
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
            captureTable.AcceptChanges();
            // This flag stops the close button from asking about unsaved changes.
            SettingsSaved = true;
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            if (!SettingsSaved)
            {
                DialogResult dlgresult = MessageWindow.ShowBox("Please make sure you have saved any changes made to " + "\n" + "the settings. Are you sure you wish to continue?", "", MessageBoxButtons.YesNo, MessageWindow.MessageBoxIcon.Exclamation);
                if (dlgresult == DialogResult.Yes)
                {
                    VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
                }
            }
            else
            {
                VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
            }
        }
    }
}
