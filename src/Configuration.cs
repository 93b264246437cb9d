/*
 * Edits the mail and SMTP settings held in the application's Settings object and checks that the
 * database connection string can open a connection. The constructor loads the stored values after
 * InitializeComponent. Save writes them back, persists them in one step and sets SettingsSaved,
 * which is passed to navigation2.CloseSettings when the back ribbon item is clicked. The mail
 * client is stored as a code and mapped to and from the combo index through MailClients.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Client settings screen: the mail client and its addresses, the SMTP account and the MAPI
    /// profile. It also tests the connection to the VMR database.
    /// </summary>
    public class Configuration : UserControl
    {
        /// <summary>MailClient values in the order of cbMailClient's items, as Form1.BuildEmail reads them.</summary>
        private static readonly int[] MailClients = { 1, 2, 4 };
        private Label label4;
        private Panel panel1;
        private Panel panel2;
        private Label label3;
        private mRibbon.RibbonItem ribbonItem1;
        private mRibbon.RibbonButton btnSave;
        private mRibbon.RibbonButton btnTestConnection;
        private ComboBox cbMailClient;
        private TextBox txtBureauEmail;
        private TextBox txtEmailAddress;
        private TextBox txtSMTPServer;
        private TextBox txtSMTPUsername;
        private TextBox txtSMTPPassword;
        private TextBox txtDefaultMailProfile;
        /// <summary>
        /// Stays false until Save is clicked.
        /// </summary>
        private bool SettingsSaved;

        public Configuration()
        {
            InitializeComponent();
            var s = Properties.Settings.Default;
            // A stored code not in MailClients gives -1, which Max turns into the first item. For
            // example, a stored 4 selects index 2 (SMTP), while a stored 3 falls back to index 0.
            cbMailClient.SelectedIndex = Math.Max(0, Array.IndexOf(MailClients, s.MailClient));
            txtBureauEmail.Text = s.BureauEmail;
            txtEmailAddress.Text = s.EmailAddress;
            txtSMTPServer.Text = s.SMTPServer;
            txtSMTPUsername.Text = s.SMTPUsername;
            txtSMTPPassword.Text = s.SMTPPassword;
            txtDefaultMailProfile.Text = s.DefaultMailProfile;
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.label3 = new Label();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.cbMailClient = new ComboBox();
            this.txtBureauEmail = new TextBox();
            this.txtEmailAddress = new TextBox();
            this.txtSMTPServer = new TextBox();
            this.txtSMTPUsername = new TextBox();
            this.txtSMTPPassword = new TextBox();
            this.txtDefaultMailProfile = new TextBox();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            this.SuspendLayout();
            ScreenFrame.Build(this, this.label4, this.panel1, this.label3, this.ribbonItem1, "Client Settings", "Mail and Database", this.ribbonItem1_Click);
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
            this.cbMailClient.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMailClient.Items.AddRange(new object[] { "MAPI mail client", "VMRMAPI", "SMTP" });
            ScreenFrame.AddField(this.panel2, "Mail Client:", this.cbMailClient, "cbMailClient", 0, 306);
            ScreenFrame.AddField(this.panel2, "Bureau E-mail:", this.txtBureauEmail, "txtBureauEmail", 1, 306);
            ScreenFrame.AddField(this.panel2, "Your E-mail Address:", this.txtEmailAddress, "txtEmailAddress", 2, 306);
            ScreenFrame.AddField(this.panel2, "SMTP Server:", this.txtSMTPServer, "txtSMTPServer", 3, 306);
            ScreenFrame.AddField(this.panel2, "SMTP Username:", this.txtSMTPUsername, "txtSMTPUsername", 4, 306);
            this.txtSMTPPassword.UseSystemPasswordChar = true;
            ScreenFrame.AddField(this.panel2, "SMTP Password:", this.txtSMTPPassword, "txtSMTPPassword", 5, 306);
            ScreenFrame.AddField(this.panel2, "Default Mail Profile:", this.txtDefaultMailProfile, "txtDefaultMailProfile", 6, 306);
            this.btnSave = ScreenFrame.AddButton(this.panel1, "btnSave", "Save Settings", Properties.Resources.Save, 10, this.btnSave_Click);
            this.btnTestConnection = ScreenFrame.AddButton(this.panel1, "btnTestConnection", "Test Connection", Properties.Resources.Database_connected, 92, this.btnTestConnection_Click);
            //
            // Configuration
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "Configuration";
            this.Size = new Size(659, 457);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var s = Properties.Settings.Default;
            // With nothing selected, the index is -1, clamped to 0, so code 1 is stored.
            s.MailClient = MailClients[Math.Max(0, cbMailClient.SelectedIndex)];
            s.BureauEmail = txtBureauEmail.Text;
            s.EmailAddress = txtEmailAddress.Text;
            s.SMTPServer = txtSMTPServer.Text;
            s.SMTPUsername = txtSMTPUsername.Text;
            s.SMTPPassword = txtSMTPPassword.Text;
            s.DefaultMailProfile = txtDefaultMailProfile.Text;
            // Everything is persisted together. SettingsSaved is set only after Save returns.
            s.Save();
            SettingsSaved = true;
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string error = null;
            try
            {
                // A pooled connection would answer even after the server has gone, so the test
                // always opens a new one.
                var builder = new SqlConnectionStringBuilder(Properties.Settings.Default.VMRConnectionString) { Pooling = false };
                using (var cn = new SqlConnection(builder.ConnectionString))
                {
                    // Success just means Open did not throw; the connection is disposed straight
                    // away.
                    cn.Open();
                }
            }
            catch (Exception ex)
            {
                // The message is kept so the cursor is restored before either message box appears.
                error = ex.Message;
            }
            Cursor.Current = Cursors.Default;
            if (error == null)
            {
                MessageWindow.ShowBox("The connection to the VMR database was successful.", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.ConectionSuccessful);
            }
            else
            {
                MessageWindow.ShowBox("Could not connect to the VMR database.", error, "Connection Error", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.ConnectionError);
            }
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            VMRClient_V2.Controls.navigation2.CloseSettings(this, SettingsSaved);
        }
    }
}
