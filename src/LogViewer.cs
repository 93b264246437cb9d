/*
 * Lays out a read-only log screen in the shared screen frame and binds its grid to whatever
 * Matrix.ReadLogs returns when the control is built, so the rows do not refresh while it is open.
 * Callers can pick a row by index through SetSelectedRow. The close button swaps the screen for
 * the home view.
 */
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
            ScreenFrame.Build(this, this.label4, this.panel1, this.label3, this.ribbonItem1, "Error Logs", "Today's log", this.ribbonItem1_Click);
            this.panel1.Controls.Add(this.dgvLogs);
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
            // LogViewer
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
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
            // Rows.Count is zero when the log is empty, so every index returns here then. With
            // three rows, only 0 to 2 pass.
            if (row < 0 || row >= dgvLogs.Rows.Count)
            {
                return;
            }
            // Clears the previous selection so that only the requested row stays highlighted.
            dgvLogs.ClearSelection();
            dgvLogs.Rows[row].Selected = true;
            // Setting CurrentCell is what scrolls the row into view. A grid with no columns has no
            // cell 0, so the step is skipped for it.
            if (dgvLogs.Columns.Count > 0)
            {
                dgvLogs.CurrentCell = dgvLogs.Rows[row].Cells[0];
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            // ShowInPlaceOf disposes this viewer, so no code here should touch it after this call.
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
