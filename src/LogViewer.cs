using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Error log screen (admin, shown while Logging is on): today's NLog events as Matrix.ReadLogs
    /// returns them, read-only.
    /// </summary>
    public class LogViewer : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private DataGridView dgvLogs;

        public LogViewer()
        {
            InitializeComponent();
            // Its own binding context makes the rows exist before the screen is shown, so
            // SetSelectedRow also works on a viewer that is not on a form yet.
            dgvLogs.BindingContext = new BindingContext();
            dgvLogs.DataSource = classes.Matrix.ReadLogs();
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.label3 = new Label();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.dgvLogs = new DataGridView();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            ((ISupportInitialize)(this.dgvLogs)).BeginInit();
            this.SuspendLayout();
            //
            // dgvLogs
            //
            this.dgvLogs.AllowUserToAddRows = false;
            this.dgvLogs.AllowUserToDeleteRows = false;
            this.dgvLogs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvLogs.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvLogs.BackgroundColor = Color.WhiteSmoke;
            this.dgvLogs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLogs.Location = new Point(6, 36);
            this.dgvLogs.MultiSelect = false;
            this.dgvLogs.Name = "dgvLogs";
            this.dgvLogs.ReadOnly = true;
            this.dgvLogs.RowHeadersVisible = false;
            this.dgvLogs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvLogs.Size = new Size(623, 347);
            this.dgvLogs.TabIndex = 1;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(64, 64, 64);
            this.label4.Location = new Point(8, 12);
            this.label4.Name = "label4";
            this.label4.Text = "Error Logs";
            //
            // panel1
            //
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.dgvLogs);
            this.panel1.Controls.Add(this.ribbonItem1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new Point(14, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(637, 391);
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
            this.label3.Text = "Today's log";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            //
            // LogViewer
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel1);
            this.Name = "LogViewer";
            this.Size = new Size(659, 457);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            ((ISupportInitialize)(this.dgvLogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Selects row <paramref name="row"/> and scrolls it into view; a row that does not exist
        /// is ignored.
        /// </summary>
        public void SetSelectedRow(int row)
        {
            if (row < 0 || row >= dgvLogs.Rows.Count)
            {
                return;
            }
            dgvLogs.ClearSelection();
            dgvLogs.Rows[row].Selected = true;
            if (dgvLogs.Columns.Count > 0)
            {
                dgvLogs.CurrentCell = dgvLogs.Rows[row].Cells[0];
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
