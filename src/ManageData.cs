/*
 * Shows the items of one batch from tbl_main in a grid, with a status line saying whether
 * classes.Matrix reports the batch as submitted and as queued. Each action button calls a Matrix
 * method and reports the outcome in a MessageWindow box. All but Print then go through Changed,
 * which reloads the grid and calls the host's callback so it can refresh too. msBatch must be
 * assigned before the control is first shown, because loading happens in OnLoad. The close button
 * replaces this screen with the home view.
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
    /// Manage-a-batch screen: the items of msBatch with its submitted and queued state, and the
    /// actions on it. msBatch is set after construction, so the data loads when the screen is
    /// shown.
    /// </summary>
    public class ManageData : UserControl
    {
        /// <summary>
        /// The batch this screen works on; the host assigns it after construction. When it is null,
        /// the query sends an empty string, so only rows with an empty Batch match.
        /// </summary>
        public string msBatch;
        private Label label4;
        private Panel panel1;
        private Label label3;
        private Label lblStatus;
        private mRibbon.RibbonItem ribbonItem1;
        private DataGridView dgvItems;
        private mRibbon.RibbonButton btnRemove;
        private mRibbon.RibbonButton btnPrint;
        private mRibbon.RibbonButton btnQueue;
        private mRibbon.RibbonButton btnSubmit;
        private mRibbon.RibbonButton btnEmail;
        /// <summary>
        /// Host callback invoked after every change; it is null when the parameterless constructor
        /// is used, and Changed then skips it.
        /// </summary>
        private readonly Form1.delegatecall pointer;
        /// <summary>
        /// One Matrix per screen, used for the status checks and for the print, queue and publish
        /// actions; removal goes through a static Matrix method instead.
        /// </summary>
        private readonly classes.Matrix matrix = new classes.Matrix();

        public ManageData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() makes sure the controls exist before the callback is stored.
        /// </summary>
        public ManageData(Form1.delegatecall pointer) : this()
        {
            this.pointer = pointer;
        }

        private void InitializeComponent()
        {
            label4 = new Label();
            panel1 = new Panel();
            label3 = new Label();
            lblStatus = new Label();
            ribbonItem1 = new mRibbon.RibbonItem();
            dgvItems = new DataGridView();
            panel1.SuspendLayout();
            ((ISupportInitialize)(ribbonItem1)).BeginInit();
            ((ISupportInitialize)(dgvItems)).BeginInit();
            SuspendLayout();
            ScreenFrame.Build(this, label4, panel1, label3, ribbonItem1, "Manage " + Properties.Settings.Default.BatchDesc, "", ribbonItem1_Click);
            panel1.Controls.Add(dgvItems);
            panel1.Controls.Add(lblStatus);
            //
            // lblStatus
            //
            lblStatus.AutoSize = true;
            lblStatus.Location = new Point(8, 36);
            lblStatus.Name = "lblStatus";
            ScreenFrame.SetListGrid(dgvItems, "dgvItems", new Point(8, 56), new Size(620, 244));
            dgvItems.MultiSelect = false;
            btnRemove = ScreenFrame.AddButton(panel1, "btnRemove", "Remove Item", Properties.Resources.Small_Close, 10, btnRemove_Click);
            btnPrint = ScreenFrame.AddButton(panel1, "btnPrint", "Print Sheets", Properties.Resources.Printer, 92, btnPrint_Click);
            btnQueue = ScreenFrame.AddButton(panel1, "btnQueue", "Queue", Properties.Resources.uploadedfolder, 174, btnQueue_Click);
            btnSubmit = ScreenFrame.AddButton(panel1, "btnSubmit", "Submit", Properties.Resources.Upload, 256, btnSubmit_Click);
            btnEmail = ScreenFrame.AddButton(panel1, "btnEmail", "Submit by Email", Properties.Resources.Email, 338, btnEmail_Click);
            //
            // ManageData
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ManageData";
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
            // The data is loaded here, not in the constructor, because msBatch is only known once
            // the screen is about to show.
            LoadData();
        }

        private void LoadData()
        {
            // The header is set before the query, so it names the batch even when loading fails.
            label3.Text = Properties.Settings.Default.BatchDesc + ": " + msBatch;
            try
            {
                // Fill opens and closes the connection itself, and the using block disposes it
                // once the grid is bound.
                using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
                {
                    SqlCommand command = new SqlCommand("SELECT Barcode,AppNo,PageCount,Amendment,DateEntered,VMRNumber FROM tbl_main WHERE Batch=@batch ORDER BY Barcode", cn);
                    command.Parameters.AddWithValue("@batch", msBatch ?? "");
                    DataTable dt = new DataTable();
                    new SqlDataAdapter(command).Fill(dt);
                    dgvItems.DataSource = dt;
                }
                // If either status check throws, the catch reports it, but the grid keeps the rows
                // already bound.
                lblStatus.Text = "Submitted: " + (matrix.IsSubmitted(msBatch) ? "Yes" : "No") + "     Queued: " + (matrix.IsQueued(msBatch) ? "Yes" : "No");
            }
            catch (Exception ex)
            {
                ShowError("The " + Properties.Settings.Default.BatchDesc + " could not be loaded.", ex);
            }
        }

        /// <summary>
        /// Reloading first means the host is called back after this screen already shows the new
        /// state.
        /// </summary>
        private void Changed()
        {
            LoadData();
            pointer?.Invoke();
        }

        private static void ShowError(string text, Exception ex)
        {
            MessageWindow.ShowBox(text, ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
        }

        private static void ShowInfo(string text)
        {
            MessageWindow.ShowBox(text, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Information);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows or nothing is selected.
            if (dgvItems.CurrentRow == null)
            {
                MessageWindow.ShowBox("Please select an item to remove.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            string barcode = dgvItems.CurrentRow.Cells["Barcode"].Value.ToString();
            if (MessageWindow.ShowBox("Are you sure you wish to remove item " + barcode + "?", "", MessageBoxButtons.YesNo, MessageWindow.MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                classes.Matrix.RemoveRecord(barcode);
            }
            catch (Exception ex)
            {
                ShowError("The item could not be removed.", ex);
            }
            // This runs whether or not the removal succeeded, so the grid always shows what the
            // database now holds.
            Changed();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                matrix.PrintCompleteBatch(msBatch);
                // The folder is the program's base directory with the batch name appended, for
                // example "C:\App\" and "B12" giving "C:\App\B12".
                ShowInfo("The " + Properties.Settings.Default.BatchDesc + " sheets have been saved as PDF files in " + AppDomain.CurrentDomain.BaseDirectory + msBatch);
            }
            catch (Exception ex)
            {
                ShowError("The sheets could not be printed.", ex);
            }
        }

        private void btnQueue_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result means the batch was already queued, and a second notice is shown
                // instead of an error.
                if (matrix.QueueBatch(msBatch))
                {
                    ShowInfo(msBatch + " has been queued for processing.");
                }
                else
                {
                    ShowInfo(msBatch + " has already been queued.");
                }
            }
            catch (Exception ex)
            {
                ShowError("The " + Properties.Settings.Default.BatchDesc + " could not be queued.", ex);
            }
            Changed();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            var dt = dgvItems.DataSource as DataTable;
            try
            {
                // Rows are published one by one; if one fails, the rows before it stay published,
                // the rest are not, and the success message is not shown.
                foreach (DataRow row in dt.Rows)
                {
                    // A missing DateEntered is sent as the current time, and a missing PageCount
                    // or Amendment is sent as 0 through ToInt.
                    matrix.PublishBatch(msBatch, row["Barcode"].ToString(), row["AppNo"].ToString(), ToInt(row["PageCount"]),
                        row["DateEntered"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(row["DateEntered"]), ToInt(row["Amendment"]));
                }
                ShowInfo(msBatch + " has been submitted.");
            }
            catch (Exception ex)
            {
                // Puts the normal cursor back before the error box appears.
                Cursor.Current = Cursors.Default;
                ShowError("The " + Properties.Settings.Default.BatchDesc + " could not be submitted.", ex);
            }
            Changed();
        }

        private static int ToInt(object value)
        {
            // Maps database nulls to 0 and converts anything else, so a DBNull gives 0 and a
            // stored 12 gives 12.
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            try
            {
                matrix.PublishViaEmail(msBatch);
                ShowInfo(msBatch + " has been submitted by e-mail.");
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowError("The " + Properties.Settings.Default.BatchDesc + " could not be submitted by e-mail.", ex);
            }
            Changed();
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            // The home view takes this screen's place in the parent, and this screen is disposed.
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
