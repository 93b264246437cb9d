/*
 * Shows a settings panel for picking a back-office table and its unique ID column, plus a linking
 * label and a schema name, and stores them in application settings. On construction it lists the
 * back-office tables over OLE DB. Selecting a table fills the field list with that table's columns
 * through the SelectedIndexChanged handler. Saving writes the settings, then rewrites the Lookup
 * flags in tbl_captureItems in the SQL Server database so that rows mapped to the chosen ID field
 * are marked. Closing hands the control and whether a save happened to navigation2.CloseSettings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VMRClient_V2.Controls
{
    public class BackOffice : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Panel panel2;
        /// <summary>
        /// Created hidden; the table is actually chosen in cb_tablename.
        /// </summary>
        private TextBox txt_TableName;
        private Label label1;
        private Label label4;
        private Panel panel1;
        private mRibbon.RibbonButton ribbonButton1;
        private mRibbon.RibbonItem ribbonItem1;
        private Label label3;
        private Label label2;
        private ComboBox cb_BackOfficeField;
        private TextBox txt_linkinglabel;
        private Label label5;
        private ComboBox cb_tablename;
        private TextBox txt_SchemaName;
        private Label label6;
        /// <summary>
        /// Becomes true on the first save and stays true; it is passed out when the panel is
        /// closed.
        /// </summary>
        private bool SettingsSaved;

        public BackOffice()
        {
            InitializeComponent();
            txt_TableName.Text = Properties.Settings.Default.BackOfficeTable;
            txt_linkinglabel.Text = Properties.Settings.Default.LinkingLabel;
            txt_SchemaName.Text = Properties.Settings.Default.Schema;
            // Fills the table list and selects its first entry, which already loads that table's
            // columns into the field list.
            GetTableList();

            try
            {
                // The table is set before the field so that the field list holds the saved table's
                // columns when the saved ID is looked up. If the saved name is not in the list,
                // FindStringExact gives -1 and the selection is cleared, while the field list
                // keeps the first table's columns. Any exception here is swallowed.
                cb_tablename.SelectedText = Properties.Settings.Default.BackOfficeTable;
                cb_tablename.SelectedIndex = cb_tablename.FindStringExact(Properties.Settings.Default.BackOfficeTable);

                cb_BackOfficeField.SelectedText = Properties.Settings.Default.BackOfficeID;
                cb_BackOfficeField.SelectedIndex = cb_BackOfficeField.FindStringExact(Properties.Settings.Default.BackOfficeID);
            }
            catch{}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel2 = new Panel();
            this.cb_tablename = new ComboBox();
            this.txt_linkinglabel = new TextBox();
            this.label5 = new Label();
            this.cb_BackOfficeField = new ComboBox();
            this.label2 = new Label();
            this.txt_TableName = new TextBox();
            this.label1 = new Label();
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.ribbonButton1 = new mRibbon.RibbonButton();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.label3 = new Label();
            this.txt_SchemaName = new TextBox();
            this.label6 = new Label();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            this.SuspendLayout();
            //
            // panel2
            //
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.txt_SchemaName);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.cb_tablename);
            this.panel2.Controls.Add(this.txt_linkinglabel);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.cb_BackOfficeField);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.txt_TableName);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new Point(-1, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(636, 270);
            this.panel2.TabIndex = 37;
            //
            // cb_tablename
            //
            this.cb_tablename.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cb_tablename.FormattingEnabled = true;
            this.cb_tablename.Location = new Point(143, 32);
            this.cb_tablename.Name = "cb_tablename";
            this.cb_tablename.Size = new Size(306, 21);
            this.cb_tablename.TabIndex = 73;
            this.cb_tablename.SelectedIndexChanged += new EventHandler(this.cb_tablename_SelectedIndexChanged);
            //
            // txt_linkinglabel
            //
            this.txt_linkinglabel.Location = new Point(143, 84);
            this.txt_linkinglabel.Name = "txt_linkinglabel";
            this.txt_linkinglabel.Size = new Size(306, 20);
            this.txt_linkinglabel.TabIndex = 71;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new Point(6, 85);
            this.label5.Name = "label5";
            this.label5.Size = new Size(97, 13);
            this.label5.TabIndex = 72;
            this.label5.Text = "Linking Label Text:";
            //
            // cb_BackOfficeField
            //
            this.cb_BackOfficeField.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cb_BackOfficeField.FormattingEnabled = true;
            this.cb_BackOfficeField.Location = new Point(143, 58);
            this.cb_BackOfficeField.Name = "cb_BackOfficeField";
            this.cb_BackOfficeField.Size = new Size(306, 21);
            this.cb_BackOfficeField.TabIndex = 70;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 60);
            this.label2.Name = "label2";
            this.label2.Size = new Size(117, 13);
            this.label2.TabIndex = 69;
            this.label2.Text = "Unique ID Field Name: ";
            //
            // txt_TableName
            //
            this.txt_TableName.Location = new Point(143, 109);
            this.txt_TableName.Name = "txt_TableName";
            this.txt_TableName.Size = new Size(306, 20);
            this.txt_TableName.TabIndex = 57;
            this.txt_TableName.Visible = false;
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 35);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 13);
            this.label1.TabIndex = 68;
            this.label1.Text = "Table Name:";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(64, 64, 64);
            this.label4.ImageAlign = ContentAlignment.MiddleLeft;
            this.label4.Location = new Point(8, 12);
            this.label4.Name = "label4";
            this.label4.Size = new Size(301, 29);
            this.label4.TabIndex = 33;
            this.label4.Text = "Back Office Database Settings";
            //
            // panel1
            //
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.ribbonButton1);
            this.panel1.Controls.Add(this.ribbonItem1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new Point(14, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(637, 391);
            this.panel1.TabIndex = 32;
            //
            // ribbonButton1
            //
            this.ribbonButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ribbonButton1.Image = Properties.Resources.Save;
            this.ribbonButton1.ImageAlign = ContentAlignment.TopCenter;
            this.ribbonButton1.IsFlat = false;
            this.ribbonButton1.IsPressed = false;
            this.ribbonButton1.Location = new Point(10, 304);
            this.ribbonButton1.Margin = new Padding(1);
            this.ribbonButton1.Name = "ribbonButton1";
            this.ribbonButton1.Padding = new Padding(2);
            this.ribbonButton1.Size = new Size(78, 72);
            this.ribbonButton1.TabIndex = 12;
            this.ribbonButton1.Text = "Save Settings";
            this.ribbonButton1.TextAlign = ContentAlignment.BottomCenter;
            this.ribbonButton1.Click += new EventHandler(this.ribbonButton1_Click);
            //
            // ribbonItem1
            //
            this.ribbonItem1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ribbonItem1.BackColor = Color.Silver;
            this.ribbonItem1.Cursor = Cursors.Hand;
            this.ribbonItem1.Image = Properties.Resources.Close_Window;
            this.ribbonItem1.IsPressed = false;
            this.ribbonItem1.Location = new Point(606, 0);
            this.ribbonItem1.Margin = new Padding(0);
            this.ribbonItem1.Name = "ribbonItem1";
            this.ribbonItem1.Size = new Size(29, 29);
            this.ribbonItem1.TabIndex = 36;
            this.ribbonItem1.TabStop = false;
            this.ribbonItem1.Click += new EventHandler(this.ribbonItem1_Click);
            //
            // label3
            //
            this.label3.BackColor = Color.Silver;
            this.label3.Dock = DockStyle.Top;
            this.label3.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(635, 29);
            this.label3.TabIndex = 10;
            this.label3.Text = "Settings";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            //
            // txt_SchemaName
            //
            this.txt_SchemaName.Location = new Point(143, 7);
            this.txt_SchemaName.Name = "txt_SchemaName";
            this.txt_SchemaName.Size = new Size(306, 20);
            this.txt_SchemaName.TabIndex = 74;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new Point(6, 10);
            this.label6.Name = "label6";
            this.label6.Size = new Size(80, 13);
            this.label6.TabIndex = 75;
            this.label6.Text = "Schema Name:";
            //
            // BackOffice
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel1);
            this.Name = "BackOffice";
            this.Size = new Size(659, 457);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void GetTableList()
        {
            // With an empty connection string nothing is queried and the list stays empty, so no
            // table gets selected.
            if (Properties.Settings.Default.BackOfficeConnectionString != string.Empty)
            {
                using (var destinationConnection =
                              new System.Data.OleDb.OleDbConnection(Properties.Settings.Default.BackOfficeConnectionString))
                {
                    try
                    {
                        destinationConnection.Open();
                        // The restrictions are catalog, schema, table name and type, and only the
                        // type is fixed to "TABLE", so views and system tables are left out. Item
                        // 2 of each row is TABLE_NAME, which is added without its schema.
                        var schemaTable = destinationConnection.GetOleDbSchemaTable(
                            System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                        int i;
                        for (i = 0; i < schemaTable.Rows.Count; i++)
                        {
                            cb_tablename.Items.Add(schemaTable.Rows[i].ItemArray[2].ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the list keeps whatever rows were added before the error.
                        MessageBox.Show(ex.Message, "Connection Error");
                    }
                }
            }
            if (cb_tablename.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which loads this first table's
                // columns.
                cb_tablename.SelectedIndex = 0;
            }
        }

        private void ribbonButton1_Click(object sender, EventArgs e)
        {
            // With no table or field selected, the saved ones are kept.
            Properties.Settings.Default.BackOfficeTable = cb_tablename.SelectedItem?.ToString() ?? Properties.Settings.Default.BackOfficeTable;
            Properties.Settings.Default.BackOfficeID = cb_BackOfficeField.SelectedItem?.ToString() ?? Properties.Settings.Default.BackOfficeID;
            Properties.Settings.Default.LinkingLabel = txt_linkinglabel.Text;
            Properties.Settings.Default.Schema = txt_SchemaName.Text;
            Properties.Settings.Default.Save();
          

            // This is set before UpdateLookup, so it stays true even if the database update
            // throws.
            SettingsSaved = true;

            // Any exception from the update reaches this click handler after the settings are
            // already saved.
            UpdateLookup(Properties.Settings.Default.BackOfficeID);


        }

        /// <summary>
        /// Resets Lookup to 0 on every row of tbl_captureItems, then sets it to 1 where MapTo
        /// equals LookupField. Each step uses its own connection and there is no transaction. For
        /// example, with LookupField "CustID", rows mapped to CustID end at 1 and all other rows at
        /// 0. A null LookupField is sent as DBNull, and MapTo = NULL matches no row under standard
        /// null comparison, so every row ends at 0. If the second update fails, every row is left
        /// at 0.
        /// </summary>
        private void UpdateLookup(String LookupField)
        {
            using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
            {
                String s_query = "UPDATE tbl_captureItems SET Lookup = 0";
                SqlCommand command = new SqlCommand(s_query);
                command.Connection = cn;
                cn.Open();
                command.ExecuteNonQuery();
                cn.Close();
            }


            using (SqlConnection cn = new SqlConnection(Properties.Settings.Default.VMRConnectionString))
            {
                String s_query = "UPDATE tbl_captureItems SET Lookup=1 where MapTo=@MapTo";
                SqlCommand command = new SqlCommand(s_query);
                command.Parameters.AddWithValue("@MapTo", (object)LookupField ?? DBNull.Value);
                command.Connection = cn;
                cn.Open();
                command.ExecuteNonQuery();
                cn.Close();
            }

           
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            // Passes this control and the save flag to the closing call.
            navigation2.CloseSettings(this, SettingsSaved);
        }

        /// <summary>
        /// Returns a table named Mapping with one string column, MapTo, holding one row per column
        /// name of the configured back-office table. The source rows are read only to learn the
        /// columns. Any failure is swallowed, and if it happens before the column is added, the
        /// result has no columns at all.
        /// </summary>
        private DataTable QueryBackOffice()
        {
            DataTable mappingTable = new DataTable("Mapping");

            try
            {
                String selectQuery = "select * from " + Properties.Settings.Default.BackOfficeTable;
                System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(Properties.Settings.Default.BackOfficeConnectionString);
                System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter();
                adapter.SelectCommand = new System.Data.OleDb.OleDbCommand(selectQuery, myConnection);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                myConnection.Close();
                DataTable dt = ds.Tables[0];

                DataColumn MapTo = new DataColumn();
                MapTo.DataType = System.Type.GetType("System.String");
                MapTo.ColumnName = "MapTo";
                mappingTable.Columns.Add(MapTo);

                foreach (DataColumn dc in ds.Tables[0].Columns)
                {
                    DataRow dr = mappingTable.NewRow();
                    dr["MapTo"] = dc.ColumnName;
                    mappingTable.Rows.Add(dr);
                }

                myConnection.Close();
            }
            catch { }

            return mappingTable;

        }

        private void cb_tablename_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (SelectedIndex -1) has no table to list fields for.
            if (Properties.Settings.Default.BackOfficeConnectionString != string.Empty && cb_tablename.SelectedItem != null)
            {


                using (var destinationConnection =
                              new System.Data.OleDb.OleDbConnection(Properties.Settings.Default.BackOfficeConnectionString))
                {
                    try
                    {
                        destinationConnection.Open();
                        // The list is cleared only after the connection opens, so if opening fails
                        // the old field list stays.
                        cb_BackOfficeField.Items.Clear();

                        // The restrictions are catalog, schema and table name. With the schema
                        // left null, same-named tables in other schemas would add their columns
                        // too.
                        var schemaTable = destinationConnection.GetOleDbSchemaTable(
                            System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, cb_tablename.SelectedItem.ToString() });

                        foreach (DataRow dataRow in schemaTable.Rows)
                        {
                            cb_BackOfficeField.Items.Add(dataRow["COLUMN_NAME"].ToString());
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Connection Error");
                    }
                }
            }
        }
       

    }
}
