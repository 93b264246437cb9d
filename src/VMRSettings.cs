/*
 * Loads the stored site settings into text boxes and check boxes when it is built, and writes them
 * back when Save is clicked. Before writing, it checks that the two numeric ids parse as whole
 * numbers. The layout comes from the ScreenFrame helpers, plus a local AddCheck that places check
 * boxes in a right-hand column. A successful save sets SettingsSaved and invokes the delegate
 * passed to the constructor. Closing through the ribbon item hands that flag to
 * navigation2.CloseSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Site settings screen (admin): the authority, the client's VMR id, the captions, the export,
    /// indexing, logging and printing switches and the back-office connection string. After a save
    /// it invokes the delegate it was given, so Form1 rebuilds the recent list and the XML buttons.
    /// </summary>
    public class VMRSettings : UserControl
    {
        /// <summary>
        /// Invoked after each successful save. The call uses ?., so a null delegate is simply
        /// skipped.
        /// </summary>
        private readonly Form1.delegatecall pointer;
        private Label label4;
        private Panel panel1;
        private Panel panel2;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private mRibbon.RibbonButton btnSave;
        private TextBox txtAuthID;
        private TextBox txtAuthName;
        private TextBox txtDepartment;
        private TextBox txtPrefix;
        private TextBox txtVMRClientID;
        private TextBox txtBatchDesc;
        private TextBox txtCatDescription;
        private TextBox txtBackOfficeConnectionString;
        private CheckBox chkXmlExport;
        private CheckBox chkIndexing;
        private CheckBox chkLogging;
        private CheckBox chkDuplex;
        private CheckBox chkPrintFileEnd;
        /// <summary>
        /// Starts false and turns true after the first successful save on this screen. Nothing here
        /// sets it back, so a later abandoned edit still reports a save when the screen closes.
        /// </summary>
        private bool SettingsSaved;

        public VMRSettings(Form1.delegatecall pointer)
        {
            this.pointer = pointer;
            // Must run before the fields are filled, because the text boxes and check boxes are
            // created in it and are null until then.
            InitializeComponent();
            var s = Properties.Settings.Default;
            // AuthID and VMRClientID are shown as numeric text. btnSave_Click parses them back to
            // int.
            txtAuthID.Text = s.AuthID.ToString();
            txtAuthName.Text = s.AuthName;
            txtDepartment.Text = s.Department;
            txtPrefix.Text = s.prefix;
            txtVMRClientID.Text = s.VMRClientID.ToString();
            txtBatchDesc.Text = s.BatchDesc;
            txtCatDescription.Text = s.CatDescription;
            txtBackOfficeConnectionString.Text = s.BackOfficeConnectionString;
            chkXmlExport.Checked = s.xmlExport;
            chkIndexing.Checked = s.Indexing;
            chkLogging.Checked = s.Logging;
            chkDuplex.Checked = s.Duplex;
            chkPrintFileEnd.Checked = s.PrintFileEnd;
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.label3 = new Label();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            this.SuspendLayout();
            ScreenFrame.Build(this, this.label4, this.panel1, this.label3, this.ribbonItem1, "VMR Settings", "Settings", this.ribbonItem1_Click);
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.panel2);
            //
            // panel2
            //
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.AutoScroll = true;
            this.panel2.Location = new Point(-1, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(636, 270);
            this.txtAuthID = ScreenFrame.AddField(this.panel2, "Authority ID:", new TextBox(), "txtAuthID", 0, 200);
            this.txtAuthName = ScreenFrame.AddField(this.panel2, "Authority Name:", new TextBox(), "txtAuthName", 1, 200);
            this.txtDepartment = ScreenFrame.AddField(this.panel2, "Department:", new TextBox(), "txtDepartment", 2, 200);
            this.txtPrefix = ScreenFrame.AddField(this.panel2, "Prefix:", new TextBox(), "txtPrefix", 3, 200);
            this.txtVMRClientID = ScreenFrame.AddField(this.panel2, "VMR Client ID:", new TextBox(), "txtVMRClientID", 4, 200);
            this.txtBatchDesc = ScreenFrame.AddField(this.panel2, "Batch Description:", new TextBox(), "txtBatchDesc", 5, 200);
            this.txtCatDescription = ScreenFrame.AddField(this.panel2, "Catalogue Description:", new TextBox(), "txtCatDescription", 6, 200);
            this.txtBackOfficeConnectionString = ScreenFrame.AddField(this.panel2, "Back Office Connection:", new TextBox(), "txtBackOfficeConnectionString", 7, 460);
            this.chkXmlExport = AddCheck("Export as XML", "chkXmlExport", 0);
            this.chkIndexing = AddCheck("Indexing", "chkIndexing", 1);
            this.chkLogging = AddCheck("Logging", "chkLogging", 2);
            this.chkDuplex = AddCheck("Duplex printing", "chkDuplex", 3);
            this.chkPrintFileEnd = AddCheck("Print file end sheet", "chkPrintFileEnd", 4);
            this.btnSave = ScreenFrame.AddButton(this.panel1, "btnSave", "Save Settings", Properties.Resources.Save, 10, this.btnSave_Click);
            //
            // VMRSettings
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "VMRSettings";
            this.Size = new Size(659, 457);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Adds a check box on row <paramref name="row"/> of the right column.</summary>
        private CheckBox AddCheck(string caption, string name, int row)
        {
            var check = new CheckBox();
            check.AutoSize = true;
            // Rows are 26 pixels apart, starting at y 8. Row 0 sits at (380, 8) and row 4 at (380,
            // 112).
            check.Location = new Point(380, 8 + row * 26);
            check.Name = name;
            check.Text = caption;
            // Tab indexes start at 10, so row 0 gets 10 and row 4 gets 14.
            check.TabIndex = 10 + row;
            this.panel2.Controls.Add(check);
            return check;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int authID, clientID;
            // Both ids are trimmed and must parse as int. "12" and " 12 " pass, while "12.5" or an
            // empty box fails. On failure nothing at all is saved.
            if (!int.TryParse(txtAuthID.Text.Trim(), out authID) || !int.TryParse(txtVMRClientID.Text.Trim(), out clientID))
            {
                MessageWindow.ShowBox("Authority ID and VMR Client ID must be whole numbers.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                return;
            }
            var s = Properties.Settings.Default;
            s.AuthID = authID;
            s.AuthName = txtAuthName.Text;
            s.Department = txtDepartment.Text;
            s.prefix = txtPrefix.Text;
            s.VMRClientID = clientID;
            s.BatchDesc = txtBatchDesc.Text;
            s.CatDescription = txtCatDescription.Text;
            s.BackOfficeConnectionString = txtBackOfficeConnectionString.Text;
            s.xmlExport = chkXmlExport.Checked;
            s.Indexing = chkIndexing.Checked;
            s.Logging = chkLogging.Checked;
            s.Duplex = chkDuplex.Checked;
            s.PrintFileEnd = chkPrintFileEnd.Checked;
            // All values are assigned before this, so one Save writes them together. Before Save,
            // they change only the in-memory settings.
            s.Save();
            SettingsSaved = true;
            // Reached only after Save has run, so the callee sees the new values.
            pointer?.Invoke();
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            // Tells the closer whether any save happened while this screen was open.
            VMRClient_V2.Controls.navigation2.CloseSettings(this, SettingsSaved);
        }
    }
}
