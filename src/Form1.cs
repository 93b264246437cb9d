/*
 * Builds the main window, in which a left navigation panel and a ribbon share handlers that each
 * dispose the controls in panel1 and add one new user control (batch creation, batch management,
 * review, search, settings, logs, capture). Export and send commands pick an "xls" or "xml" format
 * from the xmlExport setting and pass it to the MyMatrix instance; BuildEmail then attaches the
 * exported file to a message through the mail client chosen in settings. The application menu's
 * right pane lists the twelve newest batches from tbl_batch and is rebuilt whenever the pointer
 * event, handed to child controls, is raised. Ctrl+Alt key chords toggle the admin ribbon group,
 * and a watcher on the log folder calls Matrix.BuildLogs when today's log file changes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using System.Threading;
using C1.Win.C1Ribbon;
using VMRClient_V2.Controls;
using VMRClient_V2.classes;

namespace VMRClient_V2
{
    /// <summary>
    /// Main UI Class
    /// </summary>
    public partial class Form1 : C1.Win.C1Ribbon.C1RibbonForm
    {
        
        public static bool AddWindowOpen = false;
        /// <summary>
        /// Flipped by both the Ctrl+Alt+N and Ctrl+Alt+M chords and passed to ShowAdminButtons to
        /// show or hide the VMR Settings ribbon group.
        /// </summary>
        public bool showAdmin;
        /// <summary>
        /// Parameterless callback type used for the pointer event and for refreshing the
        /// recent-batch list.
        /// </summary>
        public delegate void delegatecall();
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds InitializeRecentDocumentList once the constructor subscribes it; the delegate is
        /// passed by value to AddNewBatch, ManageData and VMRSettings, so the subscription has to
        /// happen before any of those are created, since delegates are immutable and later
        /// additions would not reach them.
        /// </summary>
        private event delegatecall pointer;
        /// <summary>
        /// Replaced on every InitializeRecentDocumentList call; the new instance's constructor
        /// clears the menu's right pane, so items are rebuilt rather than appended.
        /// </summary>
        private RecentDocumentList recentDocuments;
        /// <summary>
        /// New Style Ribbon UI
        /// </summary>
        public Form1()
        {
            Thread thread;
            // The splash is shown only while ShowSpashScreen is true; the constructor stores false
            // and Form1_FormClosing stores true again, so each launch after a normal close shows
            // it once.
            if (Properties.Settings.Default.ShowSpashScreen == true)
            {
                // DoSplash calls ShowDialog on its own thread so the modal splash runs its own
                // message loop without blocking this constructor; this thread waits three seconds,
                // ends the splash thread, then waits one more second.
                thread = new Thread(new ThreadStart(DoSplash));
                thread.Start();
                System.Threading.Thread.Sleep(3000);
                thread.Abort();
                System.Threading.Thread.Sleep(1000);
                // Saved straight away so the flag is persisted even if construction fails later.
                Properties.Settings.Default.ShowSpashScreen = false;
                Properties.Settings.Default.Save();
                // Closing sp from this thread may throw because its window was shown on the other
                // thread; any exception here is swallowed.
                try
                {
                    sp.Close();
                }
                catch { }
            }
            // Must run before InitializeRecentDocumentList, which writes into c1Ribbon1's
            // application menu and sets XMLFormat visibility, both of which only exist after
            // InitializeComponent.
            InitializeComponent();
            InitializeRecentDocumentList();
            this.pointer += new delegatecall(InitializeRecentDocumentList);
            // Static setting, so it applies to every mRibbon button, including the navigation
            // buttons in panel2.
            mRibbon.RibbonControl.ColorScheme = mRibbon.ColorScheme.Black;


            // Start page shown in the content area when the form first opens.
            VMRClient_V2.Controls.navigation2 nav = new VMRClient_V2.Controls.navigation2();
            nav.Dock = DockStyle.Fill;
            panel1.Controls.Add(nav);
            // Appends the authority name from settings to the designer title "VMR Client - ".
            this.Text += Properties.Settings.Default.AuthName;
            // The folder must exist before the watcher is pointed at it, because
            // FileSystemWatcher.Path rejects a directory that does not exist.
            if (!(Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "Logs\\")))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "Logs\\");
            }

            FileSystemWatcher watcher = new FileSystemWatcher();
            watcher.Path = AppDomain.CurrentDomain.BaseDirectory + "Logs\\";
            watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName;
            // Watches only one file name: the current year, Matrix.GetMonth() and Matrix.GetDay()
            // joined by hyphens, followed by "-log.xml"; it is computed once here, so it keeps
            // naming the file for the day the form was built.
            watcher.Filter = DateTime.Now.Year.ToString() + "-" + Matrix.GetMonth() + "-" + Matrix.GetDay() + "-log.xml";
            watcher.Changed += new FileSystemEventHandler(OnChanged);
            // The watcher is held only in this local; events start once raising is enabled.
            watcher.EnableRaisingEvents = true;
        }

        
        /// <summary>
        /// Raised by the watcher without a synchronizing object, so it runs on a thread-pool thread
        /// rather than the UI thread.
        /// </summary>
        public void OnChanged(object source, FileSystemEventArgs e)
        {
            Matrix.BuildLogs();
        }

        /// <summary>
        /// Load details
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {

           
            // Relabels the navigation buttons from settings; for example BatchDesc "Batch" yields
            // "Create Batch" and "Manage Batch", and CatDescription fills the review, export and
            // send labels.
            panelAddData.Text = "Create " + Properties.Settings.Default.BatchDesc;
            ribbonButton2.Text= "Manage " + Properties.Settings.Default.BatchDesc;
            ribbonButton3.Text = "Review " + Properties.Settings.Default.CatDescription;
            ribbonButton7.Text = "Export " + Properties.Settings.Default.CatDescription;
            ribbonButton6.Text = "Send " + Properties.Settings.Default.CatDescription;
         }
        /// <summary>
        /// Returns the content area to the start page with the same steps as ribbonButton9_Click.
        /// </summary>
        private void ribbonControl1_OnPopup(object sender)
        {
            // The pressed state of ribbonButton9 serves as the marker that the start page is
            // already showing, so a repeat request does nothing.
            if (ribbonButton9.IsPressed == false)
            {
                Matrix.RemoveHightlight();
                VMRClient_V2.Controls.navigation2 nav = new VMRClient_V2.Controls.navigation2();
                // Clears the content area by disposing its controls before the new one is added.
                foreach (Control con in panel1.Controls)
                {
                    con.Dispose();
                }
                
                    nav.Visible = true;
                    nav.Dock = DockStyle.Fill;
                    panel1.Controls.Add(nav);
                
                Matrix.HighlightButton("ribbonButton9");
            }
        }

        #region "Navigation->Pending"
        private void ribbonButton6_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This is a test");
            
        }
        /// <summary>
        /// Opens the batch-creation control unless the Create Batch navigation button is already
        /// pressed, highlighting that button first.
        /// </summary>
        internal void CreateAddDataWindow()
        {
            if (!this.panelAddData.IsPressed)
            {
                Matrix.HighlightButton("panelAddData");
                foreach (Control con in panel1.Controls)
                {
                    con.Dispose();
                }
                // Receives the current pointer delegate so the control can ask this form to
                // rebuild the recent-batch list.
                AddNewBatch addForm = new AddNewBatch(this.pointer);

                addForm.Dock = DockStyle.Fill;
                panel1.Controls.Add(addForm);
            }
        }
        /// <summary>
        /// Overload that ignores its argument and forwards to the parameterless version.
        /// </summary>
        public void CreateAddDataWindow(object Sender)
        {
            CreateAddDataWindow();
        }
        public void ShowAddData()
        {
            
            
        }
        private void ribbonItem4_Click(object sender, EventArgs e)
        {
             
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            
            
        }
        /// <summary>
        /// Left-pads to iLength; for example ("42", '0', 6) gives "000042", while "1234567" (length
        /// 7) is returned unchanged. A null strIn throws on the Length check.
        /// </summary>
        public string PadString(string strIn, char PadChar, int iLength)
        {
             
            return ((strIn.Length >= iLength) ? strIn : strIn.PadLeft(iLength, PadChar));
        }

        public void panelAddData_Click(object sender, EventArgs e)
        {
            CreateAddDataWindow();
        }

        /// <summary>
        /// Any exception from the lookup or control creation is logged and not shown to the user.
        /// </summary>
        private void ribbonButton2_Click(object sender, EventArgs e)
        {
            try
            {
                LoadManageWindow();
            }
            catch (Exception ex)
            {
                logger.ErrorException(ex.Message, ex);
            }
        }

        private void ribbonButton3_Click(object sender, EventArgs e)
        {
            // Skips reloading when the Review button is already pressed.
            if (!ribbonButton3.IsPressed)
            {
                LoadReviewWindow();
            }
        }

        /// <summary>
        /// Export format follows the xmlExport setting: false gives "xls", true gives "xml".
        /// </summary>
        private void ribbonButton7_Click(object sender, EventArgs e)
        {
            string ft = null;
            if (Properties.Settings.Default.xmlExport == false)
            {
                ft = "xls";
            }
            else { ft = "xml"; }
            MyMatrix.Export(ft);
               

        }

        /// <summary>
        /// Same format choice as ribbonButton7_Click, but the exported file is mailed through
        /// BuildEmail instead of only exported.
        /// </summary>
        private void ribbonButton6_Click_1(object sender, EventArgs e)
        {
            string ft = null;
            if (Properties.Settings.Default.xmlExport == false)
            {
                ft = "xls";
            }
            else { ft = "xml"; }
            this.BuildEmail(ft);
        }

        /// <summary>
        /// Highlights Search before clearing panel1 and adding a new Search control; it has no
        /// guard, so each click builds a fresh one.
        /// </summary>
        private void ribbonButton5_Click(object sender, EventArgs e)
        {

            Matrix.HighlightButton("ribbonButton5");
             foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            VMRClient_V2.Controls.Search searchForm = new VMRClient_V2.Controls.Search();
            searchForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(searchForm);
        }
        #endregion
        #region "Functions"
        /// <summary>
        /// Asks for a batch number and opens ManageData for it only if MyMatrix.FindBatch finds the
        /// full key; nothing happens when ribbonButton2 is already pressed or the dialog is
        /// cancelled.
        /// </summary>
        private void LoadManageWindow()
        {
            ManageData manageForm = new ManageData(this.pointer);
            if (!ribbonButton2.IsPressed)
            { 
                    // inputBox_Validating keeps the dialog open while the entry is blank or
                    // whitespace.
                    InputBoxResult res = PromptWin.Show("Please enter a batch number!", "Manage " + Properties.Settings.Default.BatchDesc, "", new InputBoxValidatingHandler(this.inputBox_Validating));
                    if (res.OK && (res.Text != ""))
                    {
                       // The full batch key is AuthID followed by the entry padded to six digits;
                       // AuthID 12 and entry "345" give "12000345". The same key is rebuilt for
                       // the form and for the not-found message.
                       if (MyMatrix.FindBatch(Properties.Settings.Default.AuthID.ToString() + PadString(res.Text, '0', 6)) == true)
                       {
                             manageForm.msBatch = Properties.Settings.Default.AuthID.ToString()+PadString(res.Text, '0', 6);
                             Matrix.HighlightButton("ribbonButton2");
                             manageForm.Dock = DockStyle.Fill;
                             foreach (Control con in panel1.Controls)
                             {
                                 con.Dispose();
                             }
                             panel1.Controls.Add(manageForm);
                            
                        }
                        else
                        {
                            MessageWindow.ShowBox(Properties.Settings.Default.AuthID.ToString()+PadString(res.Text, '0', 6) + " could not be found", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
                        }     

                    }
           }
        }

        /// <summary>
        /// Rejects empty or whitespace-only input with the message "Required" by cancelling
        /// validation.
        /// </summary>
        private void inputBox_Validating(object sender, InputBoxValidatingArgs e)
        {

            if (e.Text.Trim().Length == 0)
            {
                e.Cancel = true;
                e.Message = "Required";
            }
        }
        /// <summary>
        /// Always builds a new ReviewData; callers decide whether to skip when Review is already
        /// pressed.
        /// </summary>
        private void LoadReviewWindow()
        {
            ReviewData reviewForm = new ReviewData();
            
            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            Matrix.HighlightButton("ribbonButton3");
            reviewForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(reviewForm);
        }
        /// <summary>
        /// Shows client configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ribbonButton4_Click(object sender, EventArgs e)
        {
            // Clears any navigation highlight, because the configuration view has no matching
            // navigation button.
            Matrix.RemoveHightlight();
            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            Configuration configForm = new Configuration();
            configForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(configForm);

        }
        /// <summary>
        /// Shows capture configuration interface
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ribbonButton8_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor while the capture view is set up.
            Cursor.Current = Cursors.WaitCursor;

            Matrix.RemoveHightlight();
           // ShowCapture starts on the worker thread, finds InvokeRequired true and re-runs itself
           // on panel1's UI thread through Invoke, so CaptureItems is created on the UI thread.
           Thread captureThread = new Thread(new ThreadStart(this.ShowCapture));
            captureThread.Start();
            while (!captureThread.IsAlive)
            {
                captureThread.Abort();
                captureThread.Join();
            }
            Cursor.Current = Cursors.Default;
        }

        
        private delegate void ShowCaptureDelegate();
        /// <summary>
        /// Builds the capture view on the UI thread, re-entering itself through Invoke when called
        /// from another thread.
        /// </summary>
        private void ShowCapture()
        {
            CaptureItems captForm;   
            try
            {
               
                if (this.panel1.InvokeRequired)
                {
                    this.panel1.Invoke(new ShowCaptureDelegate(ShowCapture));
                }
                else
                {
                    foreach (Control con in panel1.Controls)
                    {
                        con.Dispose();
                    }
                    
                    captForm = new CaptureItems();
                    captForm.Dock = DockStyle.Fill;
                    panel1.Controls.Add(captForm);
                }
            }
            catch
            {
                // On any failure an Error control is added in its place; controls already disposed
                // by the loop are not restored.
                VMRClient_V2.Controls.Error errorForm = new VMRClient_V2.Controls.Error();
                errorForm.Dock = DockStyle.Fill;
                panel1.Controls.Add(errorForm);
                
            }
        }
        #endregion
        #region "Misc"
        /// <summary>
        /// Ctrl+Alt+N flips showAdmin; ShowAdminButtons is then called for every key that reaches
        /// this method, re-applying the current state.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case (Keys.Alt | Keys.Control | Keys.N):
                    if (showAdmin == false)
                    {
                        showAdmin = true;
                    }
                    else 
                    {
                        showAdmin = false;
                    }
                    break;
            }
            ShowAdminButtons(showAdmin);
          
            return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// Ctrl+Alt+M flips the same flag and returns true so the key is consumed; all other keys
        /// go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            switch (keyData)
            {
                case (Keys.Alt | Keys.Control | Keys.M):
                    if (showAdmin == false)
                {
                    showAdmin = true;
                }
                else 
                {
                    showAdmin = false;
                }
                ShowAdminButtons(showAdmin);           
                return true;

            }
            return base.ProcessCmdKey(ref msg, keyData); 
        }
        public void ShowAdminButtons(bool showAdmin)
        {
            // ribbonGroup4 holds the VMR settings, back office, capture and error-log buttons; the
            // error-log button is visible only when the Logging setting is true. Hiding only
            // changes the group's visibility.
            if (showAdmin == true)
            {
                ribbonGroup4.Visible = true;
                if (Properties.Settings.Default.Logging == true)
                {
                    ribbonButton18.Visible = true;
                }
                else
                {
                    ribbonButton18.Visible = false;
                }

            }
            else
            {
                ribbonGroup4.Visible = false;
            }
        }
        #endregion
        #region "Archived"
        
        /// <summary>
        /// Shows Batch Configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ribbonButton1_Click_1(object sender, EventArgs e)
        {
            // Same steps as ribbonButton16_Click: clears the highlight, empties panel1 and shows
            // VMRSettings with the pointer delegate.
            Matrix.RemoveHightlight();

            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            
            VMRSettings setForm = new VMRSettings(this.pointer);

            setForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(setForm);
            
        }
        
        private void ribbonButton9_Click(object sender, EventArgs e)
        {
            // Wired to the Main Menu navigation button; does nothing when the start page is
            // already showing.
            if (ribbonButton9.IsPressed == false)
            {
                Matrix.RemoveHightlight();

                VMRClient_V2.Controls.navigation2 nav = new VMRClient_V2.Controls.navigation2();
                foreach (Control con in panel1.Controls)
                {
                    con.Dispose();
                }
                nav.Visible = true;
                nav.Dock = DockStyle.Fill;
                panel1.Controls.Add(nav);

                Matrix.HighlightButton("ribbonButton9");
            }
            
        }

        


        

        /// <summary>
        /// Shows the about dialog modally.
        /// </summary>
        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            AboutBox1 abForm = new AboutBox1();
            abForm.ShowDialog();
        }

        #endregion

        private void ribbonButton10_Click(object sender, EventArgs e)
        {
            CreateAddDataWindow();
        }

        private void ribbonButton11_Click(object sender, EventArgs e)
        {
            LoadManageWindow();
        }

        private void ribbonButton12_Click(object sender, EventArgs e)
        {
            LoadReviewWindow();
        }

        private void ribbonButton13_Click(object sender, EventArgs e)
        {
            // Same xmlExport-based format choice as ribbonButton7_Click.
            string ft = null;
            if (Properties.Settings.Default.xmlExport == false)
            {
                ft = "xls";
            }
            else { ft = "xml"; }
            MyMatrix.Export(ft);
        }

        private void ribbonButton14_Click(object sender, EventArgs e)
        {
            string ft = null;
            if (Properties.Settings.Default.xmlExport == false)
            {
                ft = "xls";
            }
            else { ft = "xml"; }
            this.BuildEmail(ft);
        }
        /// <summary>
        /// Exports all catalogue data for mail, rebuilds the exported file's path, then opens a
        /// message to BureauEmail with that file attached using the MailClient setting.
        /// </summary>
        private void BuildEmail(string ExportFormat)
        {

            
            Cursor.Current = Cursors.WaitCursor;
            
            MyMatrix.ExportAllForEmail(ExportFormat);
               
               string file=null;

                // The .xls name is used when xmlExport is off or when "xsl" is passed, otherwise
                // .xml; for example AuthID 12 and Department "Sales" give
                // "{12-Sales-ddMMyyyy}.xls" in the application folder, with today's date in that
                // pattern.
                if ((Properties.Settings.Default.xmlExport == false) || (ExportFormat == "xsl"))
               {
                   file = AppDomain.CurrentDomain.BaseDirectory +
                       @"{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + DateTime.Now.ToString("ddMMyyyy") + "}" + ".xls";
               }
               else
               {
                   file = AppDomain.CurrentDomain.BaseDirectory +
                      @"{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + DateTime.Now.ToString("ddMMyyyy") + "}" + ".xml";

               }
                
                
                try
                {
                     // MailClient selects the transport: 1 and any value other than 2 or 4 open a
                     // MapiMailMessage dialog, 2 uses VMRMAPI, and 4 uses the SMTP dialog.
                     switch (Properties.Settings.Default.MailClient)
                    {
                        case 1://Integrated mail client
                            VMRClient_V2.classes.MapiMailMessage msg = new VMRClient_V2.classes.MapiMailMessage("Catalogue data", "Catalogue data attached. Please type any message that you wish to send in this space, then press the 'Send' button");

                            msg.Recipients.Add(Properties.Settings.Default.BureauEmail);
                            //attachment
                            msg.Files.Add(file);
                            msg.ShowDialog();
                            break;
                        case 2://VMRMAPI
                            VMRMAPI.VMRMAPIMessage oMAPI = new VMRMAPI.VMRMAPIMessage();
                            // The first VMRMAPI send stores the profile from GetProfile in
                            // settings and saves it, so later sends reuse it.
                            if (Properties.Settings.Default.DefaultMailProfile.Length <= 0)
                            {
                                Properties.Settings.Default.DefaultMailProfile = oMAPI.GetProfile().ToString();
                                Application.DoEvents();
                                Properties.Settings.Default.Save();
                            }
                            Application.DoEvents();
                            oMAPI.SendMail(Properties.Settings.Default.DefaultMailProfile, Properties.Settings.Default.BureauEmail, "Catalogue data", "Catalogue data attached. Please type any message that you wish to send in this space, then press the 'Send' button", file, true);
                            break;
                        case 4://SMTP
                            // SMTP is configured through static properties, so these values stay
                            // set until the next send overwrites them.
                            VMRClient_V2.classes.SMTP.Subject = "Catalogue data";
                            VMRClient_V2.classes.SMTP.Body = "Catalogue data attached.";
                            VMRClient_V2.classes.SMTP.RecipAddress = Properties.Settings.Default.BureauEmail;
                            VMRClient_V2.classes.SMTP.SenderAddress = Properties.Settings.Default.EmailAddress;
                            VMRClient_V2.classes.SMTP.SMTPServer = Properties.Settings.Default.SMTPServer;
                            Attachment att = new Attachment(file);
                            VMRClient_V2.classes.SMTP.Attachment = att;
                            VMRClient_V2.classes.SMTP.ShowDialog();
                            break;
                        default://MAPI
                            VMRClient_V2.classes.MapiMailMessage msg2 = new VMRClient_V2.classes.MapiMailMessage("Catalogue data", "Catalogue data attached. Please type any message that you wish to send in this space, then press the 'Send' button");

                            msg2.Recipients.Add(Properties.Settings.Default.BureauEmail);
                            //attachment
                            msg2.Files.Add(file);
                            msg2.ShowDialog();
                            break;
                        
                    }
                }
           catch (Exception ex)
                {
                   logger.ErrorException(ex.Message, ex);
                }




                

                Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens the file with its shell association; Dispose only releases this Process object's
        /// handle and does not close the started program. The result is true whenever Start does
        /// not throw.
        /// </summary>
        private bool ExecuteFile(string FileName)
        {
            Process p = new Process();
            p.StartInfo.FileName = FileName;
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.RedirectStandardOutput = false;
            p.Start();
            p.Dispose();
            return true;
        }

        private void ribbonItem2_Click(object sender, EventArgs e)
        {
            AboutBox1 aboutbox = new AboutBox1();
            aboutbox.ShowDialog();
        }

        /// <summary>
        /// Wired to View Error Logs; replaces panel1's content with a LogViewer without changing
        /// the navigation highlight.
        /// </summary>
        private void ribbonButton15_Click(object sender, EventArgs e)
        {

            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }

            LogViewer LogView = new LogViewer();

            LogView.Dock = DockStyle.Fill;
            panel1.Controls.Add(LogView);
        }

        private void ribbonApplicationMenu1_DoubleClick(object sender, EventArgs e)
        {
            

        }

        /// <summary>
        /// Shared by the Add Batch menu item and the Create ribbon button.
        /// </summary>
        private void ribbonButton1_Click(object sender, EventArgs e)
        {
            CreateAddDataWindow();
        }

        /// <summary>
        /// Shared by the Client Settings menu item and ribbon button.
        /// </summary>
        private void ribbonButton14_Click_1(object sender, EventArgs e)
        {
            Matrix.RemoveHightlight();
            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            Configuration configForm = new Configuration();
            configForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(configForm);
        }

        private void ribbonButton15_Click_1(object sender, EventArgs e)
        {
            AboutBox1 aboutbox = new AboutBox1();
            aboutbox.ShowDialog();
        }

        private void ribbonButton16_Click(object sender, EventArgs e)
        {
            Matrix.RemoveHightlight();

            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }

            VMRSettings setForm = new VMRSettings(this.pointer);

            setForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(setForm);
        }

        /// <summary>
        /// Runs ShowCapture directly on the UI thread, so InvokeRequired is false and CaptureItems
        /// is added straight away.
        /// </summary>
        private void ribbonButton17_Click(object sender, EventArgs e)
        {
            Matrix.RemoveHightlight();
            ShowCapture();
        }
        #region "Misc"
        /// <summary>
        /// Reads the twelve newest batches by descending id and rebuilds the menu's recent list;
        /// each entry is BatchDesc, ": " and the Batch column, for example "Batch: 12000345".
        /// </summary>
        internal void InitializeRecentDocumentList()
        {
            try
            {
                string SQLString = "SELECT TOP 12 submitted,Batch,DateAdded FROM tbl_batch order by id desc";
                SqlConnection connection = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlDataAdapter adapter = new SqlDataAdapter(SQLString, connection);
                DataSet ds = new DataSet();
                // Replaces the adapter's select command with an equivalent one on the same
                // connection.
                adapter.SelectCommand = new SqlCommand(SQLString, connection);
                // Fill opens the closed connection itself and closes it again afterwards.
                adapter.Fill(ds);
                connection.Close();
                StringCollection files = new StringCollection();
                {
                    DataTable dt = ds.Tables[0];

                    foreach (DataRow dr in dt.Rows)
                    {
                        files.Add(Properties.Settings.Default.BatchDesc + ": " + dr[1].ToString());
                    }
                    recentDocuments = new RecentDocumentList(c1Ribbon1.ApplicationMenu.RightPaneItems, files, new RecentDocumentList.LoadDocumentDelegate(LoadRecentDocument));
                }
            }
            catch
            {}
            
            // Runs even when the query failed, and again each time pointer is raised, so the XML
            // menu items follow the current xmlExport setting.
            if (Properties.Settings.Default.xmlExport == true)
            {
                this.XMLFormat.Visible = true;
                this.XMLFormat2.Visible = true;
            }
            else
            {
                this.XMLFormat.Visible = false;
                this.XMLFormat2.Visible = false;
            }
        }

        private void LoadRecentDocument(string filename)
        {
            // Strips the display prefix, turning "Batch: 12000345" back into "12000345"; every
            // occurrence of the prefix is removed.
            filename = filename.Replace(Properties.Settings.Default.BatchDesc + ": ", "");
            LoadDocument(filename);
        }
        /// <summary>
        /// Opens ManageData for the given batch without the FindBatch check used by
        /// LoadManageWindow, and highlights the Manage Batch button.
        /// </summary>
        public void LoadDocument(string BatchNumber)
        {
             ManageData manageForm = new ManageData(this.pointer);
             manageForm.msBatch = BatchNumber;
             Matrix.HighlightButton("ribbonButton2");
             manageForm.Dock = DockStyle.Fill;
            //GC force memory collection
            GC.Collect();
             foreach (Control con in panel1.Controls)
             {
                 con.Dispose();
             }
             panel1.Controls.Add(manageForm);
        }
        #endregion

        /// <summary>
        /// Closing the form runs Form1_FormClosing, which re-enables the splash for the next
        /// launch.
        /// </summary>
        private void ribbonButton13_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

       

       

        private void XMLFormat_Click(object sender, EventArgs e)
        {
            this.BuildEmail("xml");
        }

        private void XMLFormat2_Click(object sender, EventArgs e)
        {
            MyMatrix.Export("xml");
        }

         private void SendExcel_Click(object sender, EventArgs e)
        {
             // Passes "xsl", which BuildEmail treats as the .xls file name.
             this.BuildEmail("xsl");
        }

        private void ExcelFormat2_Click(object sender, EventArgs e)
         {
             MyMatrix.Export("xsl");
         }

        /// <summary>
        /// Runs on the splash thread; ShowDialog keeps that thread in the splash's message loop
        /// until it is closed or the thread is ended.
        /// </summary>
        private void DoSplash()
        {
            sp.StartPosition = FormStartPosition.CenterScreen;
            sp.ShowInTaskbar = false;
            sp.ShowDialog();
           
        }

        /// <summary>
        /// Stores true so the next construction shows the splash again.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.ShowSpashScreen = true;
            Properties.Settings.Default.Save();
        }

        private void ribbonButton19_Click(object sender, EventArgs e)
        {
            Matrix.RemoveHightlight();
            foreach (Control con in panel1.Controls)
            {
                con.Dispose();
            }
            // Shows the back-office database control, then forces a collection after the old
            // content is disposed.
            VMRClient_V2.Controls.BackOffice BackObj = new VMRClient_V2.Controls.BackOffice();
            BackObj.Dock = DockStyle.Fill;
            panel1.Controls.Add(BackObj);
            //GC force memory collection
            GC.Collect();
        }

        /// <summary>
        /// Instance used for exports and batch lookups; highlighting goes through static Matrix
        /// methods.
        /// </summary>
        private VMRClient_V2.classes.Matrix MyMatrix= new VMRClient_V2.classes.Matrix();
        /// <summary>
        /// Created with the form and shown by DoSplash on its own thread.
        /// </summary>
        private SplashScreen sp = new SplashScreen();
        private VMRClient_V2.Controls.Loading winLoad = new VMRClient_V2.Controls.Loading();

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Repaints the whole form after each size change.
            this.Refresh();
        }

        /// <summary>
        /// Recently added batches shown in the application menu
        /// </summary>
        private class RecentDocumentList
        {
            public delegate void LoadDocumentDelegate(string filename);

            /// <summary>
            /// The ribbon's right-pane collection; this list owns only the entries from
            /// listTopIndex onward, after the header and separator.
            /// </summary>
            private readonly RibbonItemCollection rightPaneItems;
            private readonly StringCollection files;
            private readonly LoadDocumentDelegate loadDocument;
            /// <summary>
            /// Equals the item count after the header and separator are added, so entry i sits at
            /// rightPaneItems[listTopIndex + i].
            /// </summary>
            private readonly int listTopIndex;

            /// <summary>
            /// Clears the pane, adds a non-selectable header and a separator, then adds one entry
            /// per file whose submitted flag can be read.
            /// </summary>
            public RecentDocumentList(RibbonItemCollection rightPaneItems, StringCollection files, LoadDocumentDelegate loadDocument)
            {
                this.rightPaneItems = rightPaneItems;
                this.files = files;
                this.loadDocument = loadDocument;

                RibbonListItem header = new RibbonListItem(new RibbonLabel("Recently Added Data"));
                header.AllowSelection = false;
                rightPaneItems.Clear();
                rightPaneItems.Add(header);
                rightPaneItems.Add(new RibbonListItem(new RibbonSeparator()));
                listTopIndex = rightPaneItems.Count;

                foreach (string file in this.files)
                {
                    try
                    {
                        DataSet ds = new DataSet();
                        string SQLString = "SELECT submitted FROM tbl_batch where batch=@batch";
                        SqlConnection connection = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                        SqlCommand selectCommand = new SqlCommand(SQLString, connection);
                        // The query parameter is the batch number with the display prefix removed.
                        selectCommand.Parameters.AddWithValue("@batch", file.Replace(Properties.Settings.Default.BatchDesc + ": ", ""));
                        SqlDataAdapter adapter = new SqlDataAdapter();
                        adapter.SelectCommand = selectCommand;
                        adapter.Fill(ds);
                        connection.Close();
                        DataTable dt = ds.Tables[0];
                        bool submitted = false;
                        // The last returned row decides the flag; with no rows it stays false.
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Converting the text "True" or "False" works; any other text throws
                            // and the entry is skipped by the catch below.
                            submitted = Convert.ToBoolean(dr[0].ToString());
                        }
                        // The submitted flag becomes the entry's initial pin state.
                        RecentDocumentItem item = new RecentDocumentItem(file, submitted, loadDocument);
                        rightPaneItems.Add(item);
                    }
                    catch
                    { }
                }
            }

            /// <summary>
            /// Moves an entry to the top: an existing unpinned entry with the same full path is
            /// removed and re-inserted at index 0 unpinned, while a pinned one is left where it is.
            /// </summary>
            public void Update(string filename)
            {
                string fullFileName = new FileInfo(filename).FullName;
                int index = IndexOf(fullFileName);
                if (index >= 0)
                {
                    if (this[index].Pinned)
                    {
                        return;
                    }
                    RemoveAt(index);
                }
                Insert(0, new RecentDocumentItem(fullFileName, false, loadDocument));
            }

            private int Count
            {
                // Counts only the entries, leaving out the header and separator.
                get { return rightPaneItems.Count - listTopIndex; }
            }

            private RecentDocumentItem this[int i]
            {
                // Offsets by listTopIndex and casts, so only indexes from 0 to Count - 1 reach
                // entries.
                get { return (RecentDocumentItem)rightPaneItems[listTopIndex + i]; }
            }

            /// <summary>
            /// Linear search by FullFileName; returns -1 when no entry matches.
            /// </summary>
            private int IndexOf(string fullFileName)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].FullFileName == fullFileName)
                    {
                        return i;
                    }
                }
                return -1;
            }

            private void RemoveAt(int i)
            {
                // Removes the pane item and the matching files entry together, relying on files[i]
                // matching the entry at listTopIndex + i.
                rightPaneItems.RemoveAt(listTopIndex + i);
                files.RemoveAt(i);
            }

            private void Insert(int i, RecentDocumentItem item)
            {
                // Inserts into both lists at the same position so they stay in step.
                rightPaneItems.Insert(listTopIndex + i, item);
                files.Insert(i, item.FullFileName);
            }

            /// <summary>
            /// One pane row made of a label with the entry text and a pin toggle whose pressed
            /// state starts as the submitted flag.
            /// </summary>
            private class RecentDocumentItem : RibbonListItem
            {
                private readonly RibbonLabel label;
                private readonly RibbonToggleButton pin;
                private readonly string fullFileName;

                public RecentDocumentItem(string fullFileName, bool pinned, LoadDocumentDelegate loadDocument)
                {
                    this.fullFileName = fullFileName;
                    label = new RibbonLabel(fullFileName);
                    pin = new RibbonToggleButton();
                    // The pin is not selectable on its own.
                    pin.AllowSelection = false;
                    pin.Pressed = pinned;
                    SetPinImage();
                    Items.Add(label);
                    Items.Add(pin);
                    if (pinned)
                    {
                        // Tooltip states the submission status using the same flag as the pin.
                        ToolTip = fullFileName + " has been submitted";
                    }
                    else
                    {
                        ToolTip = fullFileName + " has not been submitted";
                    }
                    Click += delegate(object sender, EventArgs e)
                    {
                        // Clicking the row passes the full entry text, prefix included, to the
                        // delegate; LoadRecentDocument strips the prefix.
                        loadDocument(FullFileName);
                    };
                }

                private void SetPinImage()
                {
                    // Tick image when pressed, Error image otherwise; it is called from the
                    // constructor.
                    pin.SmallImage = pin.Pressed ? Properties.Resources.Tick : Properties.Resources.Error;
                }

                public string FullFileName
                {
                    get { return fullFileName; }
                }

                public bool Pinned
                {
                    // Reads the toggle's current pressed state, which Update uses to keep pinned
                    // entries in place.
                    get { return pin.Pressed; }
                }
            }
        }
                
    }
}
