/*
 * Lets the user enter items one at a time into a new batch, saving each one straight to the
 * database and listing the batch's saved items beside the inputs. Construction fixes the batch
 * number and then builds the inputs: three fixed ones plus one per capture item, whose boxes are
 * kept in captureBoxes. Add checks the fixed inputs, takes a barcode, saves through SaveItem,
 * clears the inputs, reloads the grid through LoadItems and calls the pointer delegate so the host
 * can react. The back ribbon item hands control to navigation2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VMRClient_V2
{
    /// <summary>
    /// Create-a-batch screen. The batch number is the one Matrix.GetNextBatch gives when the screen
    /// opens; each Add saves one item of it. The first item also creates the tbl_batch row and
    /// moves tbl_settings.BatchNumber on, every item moves tbl_settings.Barcode on.
    /// </summary>
    public class AddNewBatch : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private Panel panel2;
        private TextBox txtAppNo;
        private TextBox txtPageCount;
        private TextBox txtAmendment;
        private mRibbon.RibbonButton btnAdd;
        private DataGridView dgvItems;
        private readonly Form1.delegatecall pointer;
        private readonly List<TextBox> captureBoxes = new List<TextBox>();
        private readonly classes.Matrix matrix = new classes.Matrix();
        /// <summary>
        /// Fixed for the life of the screen, so every item added here goes to the same batch.
        /// </summary>
        private readonly string batch;

        public AddNewBatch(Form1.delegatecall pointer)
        {
            this.pointer = pointer;
            // Read before InitializeComponent so label3 can show it as soon as the controls exist.
            batch = classes.Matrix.GetNextBatch();
            InitializeComponent();
            label3.Text = Properties.Settings.Default.BatchDesc + " Number: " + batch;
        }

        private void InitializeComponent()
        {
            label4 = new Label();
            panel1 = new Panel();
            label3 = new Label();
            ribbonItem1 = new mRibbon.RibbonItem();
            panel2 = new Panel();
            dgvItems = new DataGridView();
            panel1.SuspendLayout();
            ((ISupportInitialize)(ribbonItem1)).BeginInit();
            ((ISupportInitialize)(dgvItems)).BeginInit();
            SuspendLayout();
            ScreenFrame.Build(this, label4, panel1, label3, ribbonItem1, "Create " + Properties.Settings.Default.BatchDesc, "", ribbonItem1_Click);
            panel1.Controls.Add(dgvItems);
            panel1.Controls.Add(panel2);
            //
            // panel2: the fixed inputs, then one per capture item
            //
            panel2.AutoScroll = true;
            panel2.Location = new Point(0, 30);
            panel2.Name = "panel2";
            panel2.Size = new Size(300, 270);
            txtAppNo = AddInput("txtAppNo", "Application No:");
            txtPageCount = AddInput("txtPageCount", "Page Count:");
            txtAmendment = AddInput("txtAmendment", "Amendment:");
            txtAmendment.Text = "0";
            LoadCaptureItems();
            ScreenFrame.SetListGrid(dgvItems, "dgvItems", new Point(306, 36), new Size(322, 264));
            btnAdd = ScreenFrame.AddButton(panel1, "btnAdd", "Add Item", Properties.Resources.AddInfo, 10, btnAdd_Click);
            //
            // AddNewBatch
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "AddNewBatch";
            Size = new Size(659, 457);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)(ribbonItem1)).EndInit();
            ((ISupportInitialize)(dgvItems)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>Adds a label and a text box as the next row of panel2.</summary>
        private TextBox AddInput(string name, string caption)
        {
            // Each row adds a label and a box, so Count / 2 is the row index. For example, after
            // the three fixed rows Count is 6, and the next row sits at y = 8 + 3 * 26 = 86.
            int y = 8 + panel2.Controls.Count / 2 * 26;
            panel2.Controls.Add(new Label { AutoSize = true, Location = new Point(6, y + 3), Text = caption });
            var box = new TextBox { Name = name, Location = new Point(120, y), Size = new Size(160, 20) };
            panel2.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// One input per capture item that is switched on, in DisplayOrder. Column 1 of
        /// tbl_captureItems names the tbl_main column the value goes to; the box keeps it in Tag.
        /// </summary>
        private void LoadCaptureItems()
        {
            try
            {
                // Row order here fixes the order of the capture boxes and so of the extra tbl_main
                // columns.
                DataTable dt = Query("select * from tbl_captureItems where Capture=1 order by DisplayOrder", null);
                foreach (DataRow row in dt.Rows)
                {
                    string column = row[1].ToString();
                    TextBox box = AddInput("txt_" + column, column + ":");
                    box.Tag = column;
                    captureBoxes.Add(box);
                }
            }
            catch (Exception ex)
            {
                // On failure the screen still works with just the three fixed inputs, and
                // captureBoxes stays empty or partly filled.
                MessageWindow.ShowBox("The capture items could not be loaded.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A null batch means the query takes no parameter. The adapter opens and closes the
        /// connection itself during Fill.
        /// </summary>
        private static DataTable Query(string sql, string batch)
        {
            using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
            {
                SqlCommand command = new SqlCommand(sql, cn);
                if (batch != null)
                {
                    command.Parameters.AddWithValue("@batch", batch);
                }
                DataTable dt = new DataTable();
                new SqlDataAdapter(command).Fill(dt);
                return dt;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            int pageCount, amendment;
            if (txtAppNo.Text.Trim().Length == 0)
            {
                MessageWindow.ShowBox("Please enter an application number.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            // Both checks must pass. TryParse also rejects numbers too large for an int.
            if (!matrix.IsNumber(txtPageCount.Text.Trim()) || !int.TryParse(txtPageCount.Text.Trim(), out pageCount))
            {
                MessageWindow.ShowBox("The page count must be a number.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            // A blank amendment is read as 0 rather than rejected.
            if (!int.TryParse(txtAmendment.Text.Trim().Length == 0 ? "0" : txtAmendment.Text.Trim(), out amendment))
            {
                MessageWindow.ShowBox("The amendment must be a number.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            // The barcode is fetched before the save. tbl_settings.Barcode is only advanced by the
            // same command that inserts the row.
            string barcode = classes.Matrix.GetBarcode();
            try
            {
                SaveItem(barcode, pageCount, amendment);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowBox("The item could not be saved.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
                return;
            }
            // Inputs are cleared only after a successful save, so a failed save keeps what the
            // user typed.
            txtAppNo.Text = "";
            txtPageCount.Text = "";
            txtAmendment.Text = "0";
            foreach (TextBox box in captureBoxes)
            {
                box.Text = "";
            }
            LoadItems();
            // The delegate is optional; a null pointer is skipped.
            pointer?.Invoke();
            txtAppNo.Focus();
        }

        private void SaveItem(string barcode, int pageCount, int amendment)
        {
            using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
            {
                cn.Open();
                SqlCommand check = new SqlCommand("select count(*) from tbl_batch where Batch=@batch", cn);
                check.Parameters.AddWithValue("@batch", batch);
                // A count of zero means this is the batch's first item, so the batch row and the
                // batch counter are written before the item.
                if (Convert.ToInt32(check.ExecuteScalar()) == 0)
                {
                    SqlCommand addBatch = new SqlCommand("INSERT INTO tbl_batch (Batch,Submitted,DateAdded,Status) VALUES (@batch,0,@now,0); UPDATE tbl_settings SET BatchNumber=BatchNumber+1", cn);
                    addBatch.Parameters.AddWithValue("@batch", batch);
                    addBatch.Parameters.AddWithValue("@now", DateTime.Now);
                    addBatch.ExecuteNonQuery();
                }
                // Capture column names come from tbl_captureItems, so they are bracketed into the
                // column list; their values are parameters like the rest.
                string columns = "Barcode,Batch,AppNo,Amendment,PageCount,DateEntered";
                string values = "@barcode,@batch,@appNo,@amendment,@pageCount,@now";
                SqlCommand insert = new SqlCommand();
                for (int i = 0; i < captureBoxes.Count; i++)
                {
                    // Doubling any ']' keeps the name inside its brackets. For example, a Tag of
                    // a]b becomes [a]]b].
                    columns += ",[" + captureBoxes[i].Tag.ToString().Replace("]", "]]") + "]";
                    values += ",@c" + i;
                    // Box text is passed as a string even when empty, so an empty box stores an
                    // empty string rather than NULL.
                    insert.Parameters.AddWithValue("@c" + i, captureBoxes[i].Text);
                }
                insert.CommandText = "INSERT INTO tbl_main (" + columns + ") VALUES (" + values + "); UPDATE tbl_settings SET Barcode=Barcode+1";
                insert.Connection = cn;
                insert.Parameters.AddWithValue("@barcode", barcode);
                insert.Parameters.AddWithValue("@batch", batch);
                insert.Parameters.AddWithValue("@appNo", txtAppNo.Text.Trim());
                insert.Parameters.AddWithValue("@amendment", amendment);
                insert.Parameters.AddWithValue("@pageCount", pageCount);
                insert.Parameters.AddWithValue("@now", DateTime.Now);
                insert.ExecuteNonQuery();
            }
        }

        private void LoadItems()
        {
            try
            {
                // Lists only the current batch's items, ordered by barcode.
                dgvItems.DataSource = Query("SELECT Barcode,AppNo,PageCount,Amendment,DateEntered FROM tbl_main WHERE Batch=@batch ORDER BY Barcode", batch);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowBox("The items could not be listed.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.ShowInPlaceOf(this);
        }
    }
}
