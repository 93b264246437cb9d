/*
 * Gathers the batch cataloguing client's helpers for SQL Server, batch publishing, exports, PDF
 * separator sheets, log viewing and ribbon state. Nearly every database method builds its own
 * SqlConnection from the VMRConnectionString setting. The methods share no database state between
 * calls. Instance state is limited to the recent-documents list and the selected log row. Many
 * methods walk Form.ActiveForm and find controls by name ("panel1", "panel2", "c1Ribbon1"), so
 * they need an active form that holds those controls. PrintCompleteBatch puts a start sheet, one
 * sheet per item and an end sheet into a folder named after the batch, and PublishBatch and
 * PublishViaEmail each end by flagging the batch submitted through UpdateBatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using VMRClient_V2.VMRService;
using System.Net.Mail;
using System.Diagnostics;
using MAPI;
using System.Collections.Specialized;
using C1.Win.C1Ribbon;
using mRibbon;
using System.Drawing;
using System.IO;
using System.Xml;
using iTextSharp.text.pdf;
using VMRClient_V2.classes;
using CarlosAg.ExcelXmlWriter;
using System.Text.RegularExpressions;
using System.Collections;
using System.ComponentModel;
using VMRMAPI;
using iTextSharp.text;

namespace VMRClient_V2.classes
{
    /// <summary>
    /// Only two members are instance state: the recent-documents list and the selected log row. The
    /// static helpers can be called without an instance.
    /// </summary>
    class Matrix : INotifyPropertyChanged
    {
        /// <summary>
        /// A single logger shared by all instances. PublishViaEmail, ExportAllForEmail and
        /// GetDynamicFields write to it.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        #region RecentDocumentList
        /// <summary>
        /// Set only by InitializeRecentDocumentList. It keeps the ribbon pane and the backing
        /// StringCollection in step.
        /// </summary>
        private RecentDocumentList recentDocuments;
        /// <summary>
        /// Mirrors a StringCollection of entries into a ribbon pane below a heading and a
        /// separator. Entry i of files matches pane item listTopIndex + i, and RemoveAt and Insert
        /// apply the same offset to both collections.
        /// </summary>
        class RecentDocumentList
        {
            /// <summary>
            /// Receives the entry text exactly as shown. InitializeRecentDocumentList builds that
            /// text as BatchDesc + ": " + batch number.
            /// </summary>
            public delegate void LoadDocumentDelegate(string filename);

            readonly RibbonItemCollection rightPaneItems;
            readonly StringCollection files;
            readonly LoadDocumentDelegate loadDocument;
            /// <summary>
            /// The number of pane items that sit above the first entry. The constructor clears the
            /// pane and then adds two items, so this is 2.
            /// </summary>
            readonly int listTopIndex;

            /// <summary>
            /// Replaces the pane contents with the heading and separator. It then adds one item per
            /// entry, querying tbl_batch for that entry's submitted flag.
            /// </summary>
            public RecentDocumentList(RibbonItemCollection rightPaneItems, StringCollection files, LoadDocumentDelegate loadDocument)
            {
                this.rightPaneItems = rightPaneItems;
                this.files = files;
                this.loadDocument = loadDocument;

                RibbonListItem title = new RibbonListItem(new RibbonLabel("Recently Added Data"));
                title.AllowSelection = false;

                rightPaneItems.Clear();
                rightPaneItems.Add(title);
                rightPaneItems.Add(new RibbonListItem(new RibbonSeparator()));
                // After Clear, the title and the separator make Count 2, so the first entry lands
                // at pane index 2 and this[0] reads it there.
                listTopIndex = rightPaneItems.Count;

                foreach (string filename in files)
                {
                    try
                    {
                        SqlConnection conn;
                        DataSet theData = new DataSet();
                        string sSQL = "SELECT submitted FROM tbl_batch where batch=@batch";
                        conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                        SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                        // Strips the "BatchDesc: " prefix to get the bare batch number for the
                        // lookup. For example, if BatchDesc were "Batch", then "Batch: 12000045"
                        // would become "12000045".
                        sqlSelect.Parameters.AddWithValue("@batch", filename.Replace(Properties.Settings.Default.BatchDesc + ": ", ""));
                        SqlDataAdapter d = new SqlDataAdapter();
                        d.SelectCommand = sqlSelect;
                        d.Fill(theData);
                        conn.Close();

                        // Get the new DataTable from the Config Dataset
                        DataTable theTable;
                        theTable = theData.Tables[0];

                        // Stays false when tbl_batch has no row for the batch. When it has several
                        // rows, the last row read decides the flag.
                        bool bSubmitted = false;
                        foreach (DataRow rowNew in theTable.Rows)
                        {
                            // A bit column's ToString gives "True" or "False", which
                            // Convert.ToBoolean parses. A NULL gives "", which throws a
                            // FormatException; the empty catch then absorbs it, so that entry gets
                            // no pane item.
                            bSubmitted = Convert.ToBoolean(rowNew[0].ToString());
                        }
                        // The submitted flag becomes the pin state, so submitted batches show the
                        // Tick image and the tooltip "has been submitted".
                        rightPaneItems.Add(new RecentDocumentItem(filename, bSubmitted, loadDocument));
                    }
                    catch
                    {
                    }
                }
            }

            /// <summary>
            /// Moves an entry to the top of both collections. If the entry exists and is pinned,
            /// nothing changes and no duplicate is added. Otherwise the old copy is removed and a
            /// fresh unpinned item is inserted at position 0.
            /// </summary>
            public void Update(string filename)
            {
                // The name is normalised through FileInfo.FullName, so IndexOf compares against
                // that full form and not against the text as passed in.
                var fullFileName = new System.IO.FileInfo(filename).FullName;
                var i = IndexOf(fullFileName);
                if (i >= 0)
                {
                    if (this[i].Pinned)
                        return;
                    RemoveAt(i);
                }
                Insert(0, new RecentDocumentItem(fullFileName, false, loadDocument));
            }

            /// <summary>
            /// Counts only the entries, leaving out the heading rows above listTopIndex.
            /// </summary>
            int Count { get { return rightPaneItems.Count - listTopIndex; } }
            /// <summary>
            /// The cast assumes that every pane item at or after listTopIndex is a
            /// RecentDocumentItem.
            /// </summary>
            RecentDocumentItem this[int i] { get { return (RecentDocumentItem)rightPaneItems[listTopIndex + i]; } }

            /// <summary>
            /// A linear scan using ordinal string equality. It returns the first matching position,
            /// or -1 when nothing matches.
            /// </summary>
            int IndexOf(string fullFileName)
            {
                for (var i = 0; i < Count; ++i)
                    if (this[i].FullFileName == fullFileName)
                        return i;
                return -1;
            }

            /// <summary>
            /// Removes at the same logical index from both the pane and files, so the index mapping
            /// survives.
            /// </summary>
            void RemoveAt(int i)
            {
                rightPaneItems.RemoveAt(listTopIndex + i);
                files.RemoveAt(i);
            }

            /// <summary>
            /// Inserts at the same logical index in both collections. The pane position is shifted
            /// by listTopIndex.
            /// </summary>
            void Insert(int i, RecentDocumentItem item)
            {
                rightPaneItems.Insert(listTopIndex + i, item);
                files.Insert(i, item.FullFileName);
            }

            /// <summary>
            /// A pane row made of a label and a toggle button. The toggle's Pressed state carries
            /// the submitted flag that Pinned reads.
            /// </summary>
            class RecentDocumentItem : RibbonListItem
            {
                readonly RibbonLabel label;
                readonly RibbonToggleButton pin;

                public RecentDocumentItem(string fullFileName, bool pinned, LoadDocumentDelegate loadDocument)
                {
                    this.fullFileName = fullFileName;
                    label = new RibbonLabel(fullFileName);
                    pin = new RibbonToggleButton();
                    pin.AllowSelection = false;
                    // The initial state comes from the pinned argument. SetPinImage is called only
                    // from this constructor, so the image reflects this starting value.
                    pin.Pressed = pinned;

                    SetPinImage();

                    Items.Add(label);
                    Items.Add(pin);
                    // The tooltip text follows the same flag as the pin.
                    if (pinned)
                        ToolTip = fullFileName + " has been submitted";
                    else
                        ToolTip = fullFileName + " has not been submitted";
                    // The click passes the full entry text, prefix included, to the delegate.
                    // LoadRecentDocument removes that prefix before loading the batch.
                    Click += (_, __) => loadDocument(FullFileName);
                }

                void SetPinImage()
                {
                    // Pressed shows the Tick resource; not pressed shows the Error resource.
                    pin.SmallImage = pin.Pressed ? Properties.Resources.Tick: Properties.Resources.Error;
                }

                readonly string fullFileName;
                public string FullFileName { get { return fullFileName; } }

                /// <summary>
                /// Reads the toggle's current state each time, so Update honours whatever state the
                /// pin has when it runs.
                /// </summary>
                public bool Pinned { get { return pin.Pressed; } }
            }
        }
        #endregion
        /// <summary>
        /// Finds the top-level control named "panel2" on the active form. Within it, the
        /// mRibbon.RibbonButton whose name matches is set to pressed and every other one is
        /// cleared, and each is refreshed. If no button matches, all are cleared.
        /// </summary>
        public static void HighlightButton(string ButtonName)
        {

            foreach (Control myControl in Form.ActiveForm.Controls)
            {

                if (myControl.Name == "panel2")
                {

                    foreach (Control FormControl in myControl.Controls)
                    {

                        // Both the name and the type must match. A control with the same name that
                        // is not an mRibbon.RibbonButton is left untouched.
                        if (FormControl.Name == ButtonName && FormControl is mRibbon.RibbonButton)
                        {

                            ((mRibbon.RibbonButton)FormControl).IsPressed = true;
                            FormControl.Refresh();

                        }
                        else if (FormControl is mRibbon.RibbonButton)
                        {

                            ((mRibbon.RibbonButton)FormControl).IsPressed = false;
                            FormControl.Refresh();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same scan of "panel2" as HighlightButton, but clears the pressed state on every
        /// mRibbon.RibbonButton.
        /// </summary>
        public static void RemoveHightlight()
        {

            foreach (Control myControl in Form.ActiveForm.Controls)
            {
                if (myControl.Name == "panel2")
                {

                    foreach (Control FormControl in myControl.Controls)
                    {

                        if (FormControl is mRibbon.RibbonButton)
                        {

                            ((mRibbon.RibbonButton)FormControl).IsPressed = false;
                            FormControl.Refresh();
                        }
                    }
                }
            }
        }
        public void RefreshMenu()
        {
            // Sets the active form's title bar to "VMR Client - " followed by the AuthName
            // setting.
            Form.ActiveForm.Text = "VMR Client - " + Properties.Settings.Default.AuthName;
        }
        /// <summary>
        /// Registers one item with the VMR web service and writes the returned number against the
        /// item's barcode in tbl_main. It then flags the whole batch as submitted.
        /// </summary>
        public void PublishBatch(string Batch, string Barcode, string AppNo, int PageCount, DateTime DateReceived, int Amendment)
        {
            Cursor.Current = Cursors.WaitCursor;
            // tbl_batch is flagged as submitted only once the service has given the item its
            // number, so a failed call leaves the batch unsubmitted. Callers reset the cursor on
            // an exception.
            //Publish to the VMR Database
            VMRService.Service1 WS = new VMRService.Service1();
            SqlConnection conn;
            // The service result is padded to six characters by PadString. A result of 42 gives
            // "000042" and so "VMR000042". A result of 1234567 keeps only its rightmost six
            // characters, giving "VMR234567".
            string sVMRNumber = "VMR" + PadString(WS.RegisterNewApplication(Properties.Settings.Default.VMRClientID, AppNo, PageCount, System.DateTime.Now, Barcode, Amendment).ToString(), '0', 6);
            // Keyed by barcode. If no tbl_main row has that barcode, zero rows change and no error
            // is raised.
            string sSQL = "UPDATE tbl_main SET VMRNumber=@vmrNumber WHERE Barcode=@barcode;";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlUpd = new SqlCommand(sSQL);
            sqlUpd.Parameters.AddWithValue("@vmrNumber", sVMRNumber);
            sqlUpd.Parameters.AddWithValue("@barcode", Barcode);
            sqlUpd.Connection = conn;
            conn.Open();
            sqlUpd.ExecuteNonQuery();
            conn.Close();
            // Runs only after the VMRNumber update has completed, because any exception thrown
            // above leaves this method before reaching it.
            UpdateBatch(Batch);
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Writes every tbl_main column for the batch into a one-sheet workbook in the application
        /// folder. It sends that workbook through the configured mail client, then flags the batch
        /// and stamps its VMRNumber.
        /// </summary>
        public void PublishViaEmail(string Batch)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The batch is flagged as submitted only after the file is built and sent; a failure
            // is logged and thrown to the caller, which resets the cursor.
            //Build the excel/xml file
            SqlConnection conn;
            DataSet theData = new DataSet();
            // SELECT * keeps the table's own column order. The header row is built from the same
            // DataColumn list, so headers and values line up.
            string sSQL = "SELECT * FROM tbl_main where Batch=@batch order by Batch,Barcode";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
            sqlSelect.Parameters.AddWithValue("@batch", Batch);
            SqlDataAdapter d = new SqlDataAdapter();
            d.SelectCommand = sqlSelect;
            d.Fill(theData);
            conn.Close();

            //Get the new DataTable from the Config Dataset
            DataTable theTable;
            theTable = theData.Tables[0];
            Workbook myWorkbook = new Workbook();
            Worksheet mySheet = myWorkbook.Worksheets.Add("Main");

            // The first worksheet row holds the column names; each following row holds one record.
            WorksheetRow theRow = mySheet.Table.Rows.Add();

            foreach (DataColumn theCol in theTable.Columns)
            {
                theRow.Cells.Add(theCol.ColumnName);
            }
            foreach (DataRow row in theTable.Rows)
            {
                theRow = mySheet.Table.Rows.Add();
                foreach (DataColumn theCol in theTable.Columns)
                {
                    // Every value is written as text through ToString, so DBNull becomes an empty
                    // cell and numbers lose their type.
                    theRow.Cells.Add(row[theCol.ColumnName].ToString());
                }
            }
            // For batch "12000045" the file is "{12000045}.xls" in the application base directory.
            myWorkbook.Save(AppDomain.CurrentDomain.BaseDirectory + "{" + Batch + "}.xls");
            //Send Email with the data
            String filename = AppDomain.CurrentDomain.BaseDirectory + "{" + Batch + "}.xls";
            try
            {
                // 1 opens a MAPI compose dialog, 2 sends through VMRMAPI with a stored profile,
                // and 4 sends over SMTP. Any other value sends nothing.
                switch (Properties.Settings.Default.MailClient)
                {
                    case 1:
                        // ShowDialog hands the composed message to the user. The method carries on
                        // to the flagging steps once it returns.
                        MapiMailMessage msg = new MapiMailMessage("Catalogue data", "Catalogue data attached. Please type any message that you wish to send in this space, then press the 'Send' button");
                        msg.Recipients.Add(Properties.Settings.Default.BureauEmail);
                        msg.Files.Add(filename);
                        msg.ShowDialog();
                        break;
                    case 2:
                        VMRMAPIMessage oMAPI = new VMRMAPIMessage();
                        // Asks for a mail profile only while none is stored. The chosen profile is
                        // saved to user settings and reused on later sends.
                        if (Properties.Settings.Default.DefaultMailProfile.Length <= 0)
                        {
                            Properties.Settings.Default.DefaultMailProfile = oMAPI.GetProfile().ToString();
                            // DoEvents processes pending window messages, so the form can repaint
                            // after the profile prompt before the save and the send.
                            System.Windows.Forms.Application.DoEvents();
                          
                            Properties.Settings.Default.Save();

                        }
                        System.Windows.Forms.Application.DoEvents();
                        oMAPI.SendMail(Properties.Settings.Default.DefaultMailProfile, Properties.Settings.Default.BureauEmail, "Catalogue data", "Catalogue data attached. Please type any message that you wish to send in this space, then press the 'Send' button", filename, true);
                        break;
                    case 4:
                        // SMTP is configured through static properties, so all of them must be set
                        // before SendMail runs.
                        SMTP.Subject = "Catalogue data";
                        SMTP.Body = "Catalogue data attached.";
                        SMTP.RecipAddress = Properties.Settings.Default.BureauEmail;
                        SMTP.SenderAddress = Properties.Settings.Default.EmailAddress;
                        SMTP.SMTPServer = Properties.Settings.Default.SMTPServer;
                        Attachment attachment = new Attachment(filename);
                        SMTP.Attachment = attachment;
                        SMTP.SendMail();
                        // Disposing the attachment releases its stream on the workbook file.
                        attachment.Dispose();
                        break;
                }

            }
            catch(Exception ex)
            {
                // Logs the message together with the full exception before passing it on.
                logger.ErrorException(ex.Message, ex);
                // A bare throw keeps the original stack trace. UpdateBatch and the VMRNumber
                // update below are not reached.
                throw;
            }

            // The Submitted flag is set before the VMRNumber update, so if that update fails the
            // batch still stays flagged.
            UpdateBatch(Batch);
            //Mark batch as published
            SqlConnection conn2;
            // PadString("0", '0', 6) gives "000000", so every item of the batch gets VMRNumber
            // VMR000000. PublishBatch instead stores the number the service returns. This update
            // also runs when MailClient matched no case.
            string sSQL2 = "UPDATE tbl_main SET VMRNumber='VMR" + PadString("0", '0', 6) + "' WHERE Batch=@batch;";
            conn2 = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlUpd = new SqlCommand(sSQL2);
            sqlUpd.Parameters.AddWithValue("@batch", Batch);
            sqlUpd.Connection = conn2;
            conn2.Open();
            sqlUpd.ExecuteNonQuery();
            conn2.Close();
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Update batch items as successfully published
        /// </summary>
        /// <param name="Batch">Batch Number</param>
        private void UpdateBatch(string Batch)
        {
            //Mark items as Submitted
            SqlConnection conn;
            // Sets Submitted to 1 on every tbl_batch row for the batch. If no row matches, nothing
            // changes and no error is raised.
            string sSQL = "UPDATE tbl_batch SET Submitted=1 where batch=@batch;";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlUpd = new SqlCommand(sSQL);
            sqlUpd.Parameters.AddWithValue("@batch", Batch);
            sqlUpd.Connection = conn;
            conn.Open();
            sqlUpd.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Queue batch for processing
        /// </summary>
        /// <param name="Batch"></param>
        /// <returns></returns>
        public bool QueueBatch(string Batch)
        {
            // Stays false when the batch was already in tbl_process, so the caller can tell a new
            // queue entry from an existing one.
            bool queued = false;
            Cursor.Current = Cursors.WaitCursor;
            // The check and the insert use separate connections, with no transaction between them.
            if (!IsQueued(Batch))
            {
                SqlConnection conn;
                // Two statements sent in one command share @batch. They add the queue row and then
                // set the batch's Status to 1.
                string sSQL = "INSERT INTO tbl_process (BatchNumber) VALUES(@batch); UPDATE tbl_batch SET Status=1 where Batch=@batch";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlIns = new SqlCommand(sSQL);
                sqlIns.Parameters.AddWithValue("@batch", Batch);
                sqlIns.Connection = conn;
                conn.Open();
                sqlIns.ExecuteNonQuery();
                conn.Close();
                queued = true;
            }
            Cursor.Current = Cursors.Default;
            return queued;
        }
        /// <summary>
        /// Check if batch has been queued
        /// </summary>
        /// <param name="Batch"></param>
        /// <returns></returns>
        public bool IsQueued(string Batch)
        {
            // True as soon as the reader returns at least one row. The loop only drains the
            // remaining rows.
            bool bIsQueued = false;
            SqlConnection conn;
            string sSQL = "select BatchNumber from tbl_process where BatchNumber=@batch";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL);
            sqlSelect.Parameters.AddWithValue("@batch", Batch);
            sqlSelect.Connection = conn;
            conn.Open();
            SqlDataReader reader = sqlSelect.ExecuteReader();
            while (reader.Read())
            {
                bIsQueued = true;
            }
            reader.Close();
            conn.Close();
            return bIsQueued;
        }
        /// <summary>
        /// Returns true if any tbl_batch row for the batch has a true Submitted value. A missing
        /// row, a NULL value, or any failure while connecting or reading gives false.
        /// </summary>
        public bool IsSubmitted(string Batch)
        {
            bool bIsSubmitted = false;
            SqlConnection conn;
            string sSQL = "select Submitted from tbl_batch where Batch=@batch";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL);
            sqlSelect.Parameters.AddWithValue("@batch", Batch);
            try
            {
                sqlSelect.Connection = conn;
                conn.Open();
                SqlDataReader reader = sqlSelect.ExecuteReader();
                while (reader.Read())
                {
                    // A NULL Submitted becomes "" and throws a FormatException in
                    // Convert.ToBoolean. The catch below then leaves the result false.
                    if (Convert.ToBoolean(reader[0].ToString()) == true)
                    {
                        bIsSubmitted = true;
                    }
                }
            }
            catch
            {
            }
            // Close is allowed on a connection that never opened, so this line also runs when Open
            // failed.
            conn.Close();
            return bIsSubmitted;
        }
        /// <summary>
        /// Left Pad String
        /// </summary>
        /// <param name="strIn"></param>
        /// <param name="PadChar"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static string PadString(string strIn, char PadChar, int iLength)
        {
            // Input at least as long as the target keeps its rightmost iLength characters. For
            // example, PadString("1234567", '0', 6) gives "234567", and a six-character input
            // comes back unchanged.
            if (strIn.Length >= iLength)
            {
                return Right(strIn, iLength);
            }
            else
            {
                // Shorter input is left-padded. "45" with '0' and 6 gives "000045", and an empty
                // string gives "000000".
                return strIn.PadLeft(iLength, PadChar);
            }
        }
        /// <summary>
        /// Left Pad Number
        /// </summary>
        /// <param name="strIn"></param>
        /// <param name="PadChar"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static string PadNumber(string strIn, char PadChar, int iLength)
        {
            // Unlike PadString, this never shortens. PadLeft returns longer strings unchanged, so
            // "7" becomes "07" while "123" with length 2 stays "123".
            if (strIn.Length == iLength)
            {
                return strIn;
            }
            else
            {
                return strIn.PadLeft(iLength, PadChar);
            }
        }
        public static string Right(string param, int length)
        {
            // Throws ArgumentOutOfRangeException when length exceeds param.Length. PadString calls
            // it only when the string is at least that long.
            return param.Substring(param.Length - length, length);
        }
        /// <summary>
        /// Get Next Batch Number
        /// </summary>
        /// <returns></returns>
        public static string GetNextBatch()
        {
            // The value stays "" if tbl_settings has no row or the query fails. That "" pads to
            // "000000".
            string sNum = "";
            SqlConnection conn;
            string sSQL = "select BatchNumber from tbl_settings";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL);
            try
            {
                sqlSelect.Connection = conn;
                conn.Open();
                SqlDataReader reader = sqlSelect.ExecuteReader();
                while (reader.Read())
                {
                    // Reads the stored BatchNumber and adds one without writing it back. A stored
                    // 44 gives "45"; with several rows, the last row wins.
                    sNum = Convert.ToString(Convert.ToInt32(reader[0]) + 1);
                }
                conn.Close();
            }
            catch
            {
            }
            // The result is AuthID followed by six digits. AuthID 12 with a stored 44 gives
            // "12000045", the same form that ExportData rebuilds from typed input.
            return Properties.Settings.Default.AuthID.ToString() + PadString(sNum, '0', 6);
        }
        /// <summary>
        /// Get Next Barcode
        /// </summary>
        /// <returns></returns>
        public static string GetBarcode()
        {
            // Works the same way as GetNextBatch but reads the Barcode counter and pads to five
            // digits. A stored 99 gives prefix + Department + "00100".
            string sNum = "";
            try
            {
                SqlConnection conn;
                string sSQL = "select Barcode from tbl_settings";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL);
                sqlSelect.Connection = conn;
                conn.Open();
                SqlDataReader reader = sqlSelect.ExecuteReader();
                while (reader.Read())
                {
                    sNum = Convert.ToString(Convert.ToInt32(reader[0]) + 1);
                }
                conn.Close();
            }
            catch
            {
            }
            // PadString keeps the rightmost five digits, so a counter of 99999 becomes 100000 and
            // appears as "00000".
            return Properties.Settings.Default.prefix + Properties.Settings.Default.Department + PadString(sNum, '0', 5);
        }
        /// <summary>
        /// Checks if Batch exists
        /// </summary>
        /// <param name="BatchNumber"></param>
        /// <returns></returns>
        public bool FindBatch(string BatchNumber)
        {
            // True when any tbl_main row carries the batch. A failed query also returns false, so
            // a failure looks the same as an absent batch.
            bool bExists = false;
            SqlConnection conn;
            string sSQL = "select Batch from tbl_main where Batch=@batch";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL);
            sqlSelect.Parameters.AddWithValue("@batch", BatchNumber);
            try
            {
                sqlSelect.Connection = conn;
                conn.Open();
                SqlDataReader reader = sqlSelect.ExecuteReader();
                while (reader.Read())
                {
                    bExists = true;
                }
                conn.Close();
            }
            catch
            {
            }
            return bExists;
        }
        /// <summary>
        /// If user does not inout enough details in these boxes they will get a validating error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputBox_Validating(object sender, InputBoxValidatingArgs e)
        {
            // Trimming first means input made only of spaces is rejected as well, with the message
            // "Required".
            if (e.Text.Trim().Length == 0)
            {
                e.Cancel = true;
                e.Message = "Required";
            }
        }
        /// <summary>
        /// Show prompts and export records.
        /// </summary>
        public void Export(string ExportFormat)
        {
            // The prompt is pre-filled with "All". The validating handler stops an empty answer
            // from being accepted.
            InputBoxResult result = PromptWin.Show("Please enter a batch number!" +
            "\n\nTo view all entries please type \"All\".", "Export Catalogued", "All", new InputBoxValidatingHandler(inputBox_Validating));
            //Check if OK was clicked...
            if (result.OK)
            {
                // The "All" check ignores case through ToLower. Any other text is passed on as a
                // batch number for ExportData to expand.
                if (result.Text.ToLower() != "all")
                {
                    ExportData(result.Text, ExportFormat);
                }
                else
                {
                    ExportAll(ExportFormat);
                }
            }
        }
        /// <summary>
        /// Export batch records to Excel/XML
        /// </summary>
        /// <param name="Result">Batch Number</param>
        private void ExportData(string Result, string ExportFormat)
        {
            // The typed text is padded to six digits and prefixed with AuthID. With AuthID 12,
            // typing "45" looks up "12000045", and a longer entry keeps only its last six
            // characters.
            if (FindBatch(Properties.Settings.Default.AuthID.ToString() + PadString(Result, '0', 6)))
            {

                SqlConnection conn;
                DataSet theData = new DataSet();
                // GetDynamicFields returns ",Col1,Col2" or null. Concatenating null adds nothing,
                // so only the eight fixed columns are selected when indexing is off.
                string sSQL = "SELECT Barcode,Batch,AppNo,Amendment,PageCount,DateEntered,DateSubmitted,DateProcessed" + GetDynamicFields() + " FROM tbl_main where Batch=@batch order by Barcode";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                sqlSelect.Parameters.AddWithValue("@batch", Properties.Settings.Default.AuthID.ToString() + PadString(Result, '0', 6));
                SqlDataAdapter d = new SqlDataAdapter();
                d.SelectCommand = sqlSelect;
                d.Fill(theData);
                conn.Close();

                //Get the new DataTable from the Config Dataset
                DataTable theTable;
                theTable = theData.Tables[0];
                // Builds a workbook when xmlExport is off or the format is exactly "xsl". The
                // comparison is case-sensitive, and any other value with xmlExport on writes
                // DataSet XML instead.
                if (Properties.Settings.Default.xmlExport == false || ExportFormat == "xsl")
                {
                    Workbook myWorkbook = new Workbook();
                    Worksheet mySheet = myWorkbook.Worksheets.Add("Main");

                    WorksheetRow theRow = mySheet.Table.Rows.Add();

                    foreach (DataColumn theCol in theTable.Columns)
                    {
                        theRow.Cells.Add(theCol.ColumnName);
                    }
                    foreach (DataRow row in theTable.Rows)
                    {
                        theRow = mySheet.Table.Rows.Add();
                        foreach (DataColumn theCol in theTable.Columns)
                        {
                            theRow.Cells.Add(row[theCol.ColumnName].ToString());
                        }
                    }
                    SaveFileDialog fileSave = new SaveFileDialog();
                    fileSave.Filter = "Excel File|*.xls";
                    fileSave.Title = "Save Batch Information";
                    // The suggested name is "{AuthID-Department-date}", with the date as a
                    // two-digit day, two-digit month and four-digit year with no separators. The
                    // filter supplies the extension.
                    fileSave.FileName = "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}";
                    if (fileSave.ShowDialog() == DialogResult.OK)
                    {
                        // The workbook is saved only on OK. Cancelling discards it without a
                        // message.
                        myWorkbook.Save(fileSave.FileName);
                    }
                }
                else
                {
                    SaveFileDialog fileSave = new SaveFileDialog();
                    fileSave.Filter = "XML File|*.xml";
                    fileSave.Title = "Save Batch Information";
                    fileSave.FileName = "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}";
                    if (fileSave.ShowDialog() == DialogResult.OK)
                    {
                        // WriteXml writes the whole DataSet. Fill names its single table "Table",
                        // so each record appears as a Table element.
                        theData.WriteXml(fileSave.FileName);
                    }
                }
            }
            else
            {
                // The message shows the expanded batch number, not the raw text the user typed.
                MessageWindow.ShowBox(Properties.Settings.Default.AuthID.ToString() + PadString(Result, '0', 6) + " could not be found", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Export all batch records to Excel/XML
        /// </summary>
        private void ExportAll(string ExportFormat)
        {
            SqlConnection conn;
            DataSet theData = new DataSet();
            // Any failure here, including while saving, is shown with its error text.
            try
            {
                // Selects every tbl_main row, ordered by batch and then barcode, with the same
                // column list as ExportData.
                string sSQL = "SELECT Barcode,Batch,AppNo,Amendment,PageCount,DateEntered,DateSubmitted,DateProcessed" + GetDynamicFields() + "  FROM tbl_main order by Batch,Barcode";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                SqlDataAdapter d = new SqlDataAdapter();
                d.SelectCommand = sqlSelect;
                d.Fill(theData);
                conn.Close();

                //Get the new DataTable from the Config Dataset
                DataTable theTable;
                // Uses the same format rule as ExportData: a workbook unless xmlExport is on and
                // the format is not exactly "xsl".
                if (Properties.Settings.Default.xmlExport == false || ExportFormat == "xsl")
                {
                    theTable = theData.Tables[0];
                    Workbook myWorkbook = new Workbook();
                    Worksheet mySheet = myWorkbook.Worksheets.Add("Main");

                    WorksheetRow theRow = mySheet.Table.Rows.Add();

                    foreach (DataColumn theCol in theTable.Columns)
                    {
                        theRow.Cells.Add(theCol.ColumnName);
                    }
                    foreach (DataRow row in theTable.Rows)
                    {
                        theRow = mySheet.Table.Rows.Add();
                        foreach (DataColumn theCol in theTable.Columns)
                        {
                            theRow.Cells.Add(row[theCol.ColumnName].ToString());
                        }
                    }
                    SaveFileDialog fileSave = new SaveFileDialog();
                    fileSave.Filter = "Excel File|*.xls";
                    fileSave.Title = "Save Batch Information";
                    fileSave.FileName = "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}";
                    if (fileSave.ShowDialog() == DialogResult.OK)
                    {
                        myWorkbook.Save(fileSave.FileName);
                    }
                }
                else
                {
                    SaveFileDialog fileSave = new SaveFileDialog();
                    fileSave.Filter = "XML File|*.xml";
                    fileSave.Title = "Save Batch Information";
                    fileSave.FileName = "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}";
                    if (fileSave.ShowDialog() == DialogResult.OK)
                    {
                        theData.WriteXml(fileSave.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowBox("The export failed.", ex.Message, "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Export all records to an Excel/XML file for emailling
        /// </summary>
        public void ExportAllForEmail(string ExportFormat)
        {
            SqlConnection conn;
            DataSet theData = new DataSet();
            try
            {
                // Uses the same query and format rule as ExportAll, but writes straight to the
                // application folder without a dialog.
                string sSQL = "SELECT Barcode,Batch,AppNo,Amendment,PageCount,DateEntered,DateSubmitted,DateProcessed" + GetDynamicFields() + "  FROM tbl_main order by Batch,Barcode";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                SqlDataAdapter d = new SqlDataAdapter();
                d.SelectCommand = sqlSelect;
                d.Fill(theData);
                conn.Close();


                //Get the new DataTable from the Config Dataset
                if (Properties.Settings.Default.xmlExport == false || ExportFormat == "xsl")
                {
                    DataTable theTable;
                    theTable = theData.Tables[0];
                    Workbook myWorkbook = new Workbook();
                    Worksheet mySheet = myWorkbook.Worksheets.Add("Main");
                    WorksheetRow theRow = mySheet.Table.Rows.Add();

                    foreach (DataColumn theCol in theTable.Columns)
                    {
                        theRow.Cells.Add(theCol.ColumnName);
                    }
                    foreach (DataRow row in theTable.Rows)
                    {
                        theRow = mySheet.Table.Rows.Add();
                        foreach (DataColumn theCol in theTable.Columns)
                        {
                            theRow.Cells.Add(row[theCol.ColumnName].ToString());
                        }
                    }
                    // The file name follows the ExportData pattern plus ".xls", so a second run on
                    // the same day replaces the first file's name.
                    myWorkbook.Save(AppDomain.CurrentDomain.BaseDirectory + "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}.xls");
                }
                else
                {
                    // The XML form uses the same name with ".xml", written by DataSet.WriteXml.
                    theData.WriteXml(AppDomain.CurrentDomain.BaseDirectory + "{" + Properties.Settings.Default.AuthID + "-" + Properties.Settings.Default.Department + "-" + System.DateTime.Now.ToString("ddMMyyyy") + "}.xml");
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged and not rethrown, so the caller returns normally even
                // when no file was written.
                logger.ErrorException(ex.Message, ex);
            }
        }

        #region Merge Docs
        /// <summary>
        /// Print Batch
        /// </summary>
        /// <param name="Batch">Batch number</param>
        public void PrintAll(string Batch)
        {
            // Copies one page of the Complex3.pdf template into a new PDF on the desktop named
            // after the batch. The new document takes that page's size and rotation.
            int pageNumber = 12;

            PdfReader reader =
                new PdfReader(AppDomain.CurrentDomain.BaseDirectory + "PDF\\Complex3.pdf");
            // GetPageSizeWithRotation returns the size with width and height swapped for rotated
            // pages, so the new page matches the imported page's orientation.
            iTextSharp.text.Rectangle pageSize = reader.GetPageSizeWithRotation(pageNumber);
            Document document = new Document(pageSize);
            PdfWriter writer =
                PdfWriter.GetInstance(document,
                                      new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + Batch + ".pdf",
                                                     FileMode.Create, FileAccess.Write));
            document.AddTitle(Batch);
            document.AddAuthor("Northwind Imaging");
            document.AddSubject("Dynamic Batch Content");
            document.AddCreator("Northwind Imaging");
            document.Open();
            PdfContentByte directContent = writer.DirectContent;

            document.NewPage();
            PdfImportedPage page1 =
                writer.GetImportedPage(reader,
                                       pageNumber);
            // The imported page is drawn as a template at the origin of the new page, filling it
            // because both sizes match.
            directContent.AddTemplate(page1, 0, 0);

            // Closing the document finishes the PDF and writes it through the FileStream opened
            // above.
            document.Close();
        }

        /// <summary>
        /// Create a Temporary working directory
        /// </summary>
        /// <param name="Batch">Batch Number</param>
        public void CreateTempFolder(string Batch)
        {
            // CreateDirectory does nothing when the folder already exists, so repeated calls for
            // the same batch are harmless.
            System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "\\" + Batch + "\\");
        }
       
        /// <summary>
        /// Clean up files in a temporary working directory
        /// </summary>
        /// <param name="sourceFiles"></param>
        public static void RemoveTempFiles(string[] sourceFiles)
        {
            try
            {
                // File.Delete does not throw for a missing file. Any other exception ends the
                // loop, and the files after it stay on disk.
                for (int iCount = 0; iCount < sourceFiles.Length; iCount++)
                {
                    System.IO.File.Delete(sourceFiles[iCount]);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Record Function
        /// <summary>
        /// Remove a record
        /// </summary>
        /// <param name="Barcode"></param>
        public static void RemoveRecord(string Barcode)
        {
            SqlConnection conn;
            // Deletes every tbl_main row that has the barcode. Zero matching rows is not an error.
            string sSQL = "Delete from tbl_main where Barcode=@barcode";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlIns = new SqlCommand(sSQL);
            sqlIns.Parameters.AddWithValue("@barcode", Barcode);
            sqlIns.Connection = conn;
            conn.Open();
            sqlIns.ExecuteNonQuery();
            conn.Close();
        }
        #endregion

        #region Loading
        public static void ShowLoading()
        {
            winLoading loadingWindow = new winLoading();
            // Show opens the window without blocking and returns at once. No reference is kept, so
            // this class cannot close it later.
            loadingWindow.Show();
        }
        #endregion

        #region Validation
        /// <summary>
        /// Check if value is number
        /// </summary>
        /// <param name="strNumber"></param>
        /// <returns></returns>
        public bool IsNumber(string strNumber)
        {
            // The first three patterns reject the input if it contains any character other than a
            // digit, '.' or '-', or if it contains two dots or two minus signs.
            Regex objNotNumberPattern = new Regex("[^0-9.-]");
            Regex objTwoDotPattern = new Regex("[0-9]*[.][0-9]*[.][0-9]*");
            Regex objTwoMinusPattern = new Regex("[0-9]*[-][0-9]*[-][0-9]*");
            String strValidRealPattern = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";
            String strValidIntegerPattern = "^([-]|[0-9])[0-9]*$";
            // Each alternative is anchored on its own. "12", "-3.5" and ".5" pass, while "5."
            // fails because the real pattern needs a digit after the dot.
            Regex objNumberPattern = new Regex("(" + strValidRealPattern + ")|(" + strValidIntegerPattern + ")");

            // All four tests must agree, so "1.2.3" fails the two-dot check and "12a" fails the
            // first check. An empty string matches neither number pattern and gives false.
            return !objNotNumberPattern.IsMatch(strNumber) &&
                !objTwoDotPattern.IsMatch(strNumber) &&
                !objTwoMinusPattern.IsMatch(strNumber) &&
                objNumberPattern.IsMatch(strNumber);
        }
        /// <summary>
        /// Check if value is Alpha
        /// </summary>
        /// <param name="strToCheck"></param>
        /// <returns></returns>
        public bool IsAlpha(string strToCheck)
        {
            Regex objAlphaPattern = new Regex("[^a-zA-Z]");
            // True when no character falls outside ASCII a to z and A to Z. An empty string is
            // true, and accented letters make it false.
            return !objAlphaPattern.IsMatch(strToCheck);
        }
        /// <summary>
        /// Check if value is Alphanumeric
        /// </summary>
        /// <param name="strToCheck"></param>
        /// <returns></returns>
        public bool IsAlphaNumeric(string strToCheck)
        {
            Regex objAlphaPattern = new Regex("[^a-zA-Z0-9]");
            // Like IsAlpha, but digits are allowed too. An empty string also returns true.
            return !objAlphaPattern.IsMatch(strToCheck);
        }
        #endregion

        #region Logging
        /// <summary>
        /// Convert NLog log xml file to a valid xml file
        /// </summary>
        public static void BuildLogs()
        {
            // Wraps today's NLog file in an XML declaration, a stylesheet reference to view.xslt
            // and a LogEvent root. The result is saved as Logs\logview.xml, and any failure is
            // swallowed after closing the reader.
            StringBuilder myStr = new StringBuilder();
            string line = null;
            XmlDocument myDocument = new XmlDocument();
            StreamReader oRead = null;
            try
            {
                // The file name is year, padded month and padded day joined by '-', then
                // "-log.xml". On the fifth of March this gives "<year>-03-05-log.xml".
                oRead = File.OpenText(AppDomain.CurrentDomain.BaseDirectory + @"Logs/" + DateTime.Now.Year + '-' + GetMonth() + '-' + GetDay() + @"-log.xml");
                myStr.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                myStr.Append("<?xml-stylesheet type=\"text/xsl\" href=\"" + AppDomain.CurrentDomain.BaseDirectory + "view.xslt\"?>");
                myStr.Append("<LogEvent>");

                while ((line = oRead.ReadLine()) != null)
                {
                    // Removing "log4j:" turns prefixed element names into plain ones. This way
                    // LoadXml meets no undeclared namespace prefix in the concatenated fragments.
                    myStr.Append(line.Replace("log4j:", ""));
                }

                myStr.Append("</LogEvent>");
                // LoadXml checks that the wrapped text is well-formed before anything is saved, so
                // a malformed log leaves the earlier logview.xml in place.
                myDocument.LoadXml(myStr.ToString());
                myDocument.Save(AppDomain.CurrentDomain.BaseDirectory + @"Logs\logview.xml");
                oRead.Close();
                myStr.Remove(0, myStr.Length);
            }
            catch
            {
                if (oRead != null)
                    oRead.Close();
            }
        }

        /// <summary>
        /// Builds logview.xml as BuildLogs does, without the stylesheet line. It then reads the
        /// file back into a DataSet and returns the first inferred table.
        /// </summary>
        public static DataTable ReadLogs()
        {
            StringBuilder myStr = new StringBuilder();
            string line = null;
            XmlDocument myDocument = new XmlDocument();
            DataTable oTable;
            StreamReader oRead = null;
            try
            {
                
                oRead = File.OpenText(AppDomain.CurrentDomain.BaseDirectory + @"Logs/" + DateTime.Now.Year + '-' + GetMonth() + '-' + GetDay() + @"-log.xml");
                myStr.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                myStr.Append("<LogEvent>");

                while ((line = oRead.ReadLine()) != null)
                {
                    // Besides "log4j:", this also removes any remaining "log4j" text, which
                    // BuildLogs leaves in place.
                    myStr.Append(line.Replace("log4j:", "").Replace("log4j", ""));
                }

                myStr.Append("</LogEvent>");
                myDocument.LoadXml(myStr.ToString());
                myDocument.Save(AppDomain.CurrentDomain.BaseDirectory + @"Logs\logview.xml");
                oRead.Close();
                DataSet myDataSet = new DataSet();
                myDataSet.ReadXml(AppDomain.CurrentDomain.BaseDirectory + @"Logs/logview.xml");
                myStr.Remove(0, myStr.Length);
                // ReadXml infers the tables from the element structure. The first of them is the
                // one returned.
                oTable = myDataSet.Tables[0];
            }
            catch
            {
                if (oRead != null)
                    oRead.Close();
                // On any failure above, the code falls back to whatever logview.xml a previous run
                // saved.
                try
                {
                    DataSet myDataSet = new DataSet();
                    myDataSet.ReadXml(AppDomain.CurrentDomain.BaseDirectory + @"Logs/logview.xml");
                    oTable = myDataSet.Tables[0];
                }
                catch
                {
                    // If that also fails, an empty table named "Blank" is returned, so the caller
                    // always gets a DataTable.
                    DataSet myDataSet = new DataSet();
                    myDataSet.Tables.Add("Blank");
                    oTable =   myDataSet.Tables[0];
                }

            }
            return oTable;
        }
        /// <summary>
        /// Get Day
        /// </summary>
        /// <returns></returns>
        public static string GetDay()
        {
            // The day is padded to two digits: 5 gives "05" and 17 stays "17". This matches the
            // log file naming.
            return PadNumber(DateTime.Now.Day.ToString(), '0', 2);
        }
        /// <summary>
        /// Get Month
        /// </summary>
        /// <returns></returns>
        public static string GetMonth()
        {
            // The month is padded the same way: 3 gives "03".
            return PadNumber(DateTime.Now.Month.ToString(), '0', 2);
        }
        #endregion
        /// <summary>
        /// Get the extra capture options and build a comma seperated string.
        /// </summary>
        /// <returns></returns>
        private string GetDynamicFields()
        {
            try
            {
                SqlConnection conn;
                DataSet theData = new DataSet();
                // Reads only the capture items flagged capture=1, in DisplayOrder, so the extra
                // export columns appear in display order.
                string sSQL = "select * from tbl_captureItems where capture=1 order by DisplayOrder";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                SqlDataAdapter d = new SqlDataAdapter();
                d.SelectCommand = sqlSelect;
                d.Fill(theData);
                conn.Close();

                //Get the new DataTable from the Config Dataset
                DataTable theTable;
                theTable = theData.Tables[0];
                string sFields = null;
                foreach (DataRow rowNew in theTable.Rows)
                {
                    // Takes the second column of each row as a column name. Names "Colour" and
                    // "Size" would give ",Colour,Size", whose leading comma fits after
                    // DateProcessed in the export SELECT.
                    sFields = sFields + "," + rowNew[1].ToString();
                }
                // The query runs even when Indexing is off, but then the fields are dropped and
                // null is returned. With no capture rows, sFields is null as well.
                if (Properties.Settings.Default.Indexing == true)
                {
                    return sFields;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only when the Logging setting is on. Either way the method
                // falls through and returns null.
                if (Properties.Settings.Default.Logging == true)
                {
                    logger.Error(ex.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// Initialize the 'Recent Documents' list
        /// </summary>
        public void InitializeRecentDocumentList()
        {
            try
            {
                SqlConnection conn;
                DataSet theData = new DataSet();
                // Takes the 12 most recent batches by descending id, so the newest batch is the
                // first entry.
                string sSQL = "SELECT TOP 12 submitted,Batch,DateAdded FROM tbl_batch order by id desc";
                conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
                SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
                SqlDataAdapter d = new SqlDataAdapter();
                d.SelectCommand = sqlSelect;
                d.Fill(theData);
                conn.Close();

                StringCollection recentDocumentList = new StringCollection();
                //Get the new DataTable from the Config Dataset
                DataTable theTable;
                theTable = theData.Tables[0];

                foreach (DataRow rowNew in theTable.Rows)
                {
                    // Each entry is shown as "BatchDesc: batch". RecentDocumentList and
                    // LoadRecentDocument both strip this same prefix.
                    recentDocumentList.Add(Properties.Settings.Default.BatchDesc + ": " + rowNew[1].ToString());
                }

                // Only a control named "c1Ribbon1" that is also a C1Ribbon receives the list. If
                // none matches, recentDocuments keeps its earlier value.
                foreach (Control myControl in Form.ActiveForm.Controls)
                {
                    // LoadRecentDocument is passed as the delegate, so a click on an entry loads
                    // that batch through LoadDocument.
                    if (myControl.Name == "c1Ribbon1" && myControl is C1Ribbon)
                        recentDocuments = new RecentDocumentList(((C1Ribbon)myControl).ApplicationMenu.RightPaneItems, recentDocumentList, LoadRecentDocument);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Load a previousluy loaded batch by clicking its link in the 'Recent Documents' list.
        /// </summary>
        /// <param name="filename"></param>
        void LoadRecentDocument(string filename)
        {
            // Removes the "BatchDesc: " prefix that InitializeRecentDocumentList added, leaving
            // the bare batch number.
            filename = filename.Replace(Properties.Settings.Default.BatchDesc + ": ", "");
            LoadDocument(filename);
        }
        /// <summary>
        /// Load Batch
        /// </summary>
        /// <param name="BatchNumber"></param>
        public void LoadDocument(string BatchNumber)
        {
            // For the top-level control named "panel1", the current contents are replaced with a
            // new ManageData view for the batch. The "ribbonButton2" ribbon button is also
            // highlighted.
            foreach (Control myControl in Form.ActiveForm.Controls)
            {

                if (myControl.Name == "panel1")
                {

                    ManageData manageForm = new ManageData();
                    manageForm.msBatch = BatchNumber;
                    HighlightButton("ribbonButton2");
                    manageForm.Dock = DockStyle.Fill;
                    manageForm.BringToFront();
                    foreach (Control con in myControl.Controls)
                    {
                        con.Dispose();
                    }
                    // The new view is docked to fill the panel once it is added.
                    myControl.Controls.Add(manageForm);

                }
            }
        }
        #region VMR Publish
        /// <summary>
        /// Print Complete Batch
        /// </summary>
        /// <param name="BatchNumber">Batch Number</param>
        /// <returns></returns>
        public string[] PrintCompleteBatch(string BatchNumber)
        {
            // Returns the paths in print order: the start sheet, then one sheet per item in
            // barcode order, then the end sheet.
            CreateTempFolder(BatchNumber);
            // The array has two more slots than there are items. With 3 items there are 5 slots: 0
            // is the start, 1 to 3 are the items and 4 is the end.
            string[] sourceFiles = new string[BuildPDFFile(BatchNumber).Length + 2];
            sourceFiles.SetValue(BuildBatchStart(BatchNumber), 0);
            int iCount = 1;

            // BuildPDFFile runs again here, so tbl_main is queried and the item PDFs are written a
            // second time.
            foreach (string strFile in BuildPDFFile(BatchNumber))
            {
                sourceFiles.SetValue(strFile, iCount++);
            }
            sourceFiles.SetValue(BuildBatchEnd(BatchNumber), iCount++);
            return sourceFiles;
        }
        #endregion
        #region VMR Point Templates
        /// <summary>
        /// Build the Batch Start File
        /// </summary>
        /// <param name="msBatch"></param>
        /// <returns></returns>
        public string BuildBatchStart(string msBatch)
        {
            //If Folder does not exists for batch number, then create
            CreateTempFolder(msBatch);
            //Locate Sample Templates
            string strType = "";
            // The Duplex setting picks "DuplexBatchStart1.pdf" instead of "BatchStart1.pdf" from
            // the PDF folder.
            if (Properties.Settings.Default.Duplex)
                strType = "Duplex";
            string sTemplateStart = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + strType + "BatchStart1.pdf";

            // The output goes into the batch folder that CreateTempFolder just made, named
            // "<batch>_Start.pdf".
            string BatchStart = AppDomain.CurrentDomain.BaseDirectory + msBatch + "\\" + msBatch + "_Start.pdf";
            //Create new Point templates
            PdfReader startReader = new PdfReader(sTemplateStart);

            FileStream startStream = new FileStream(BatchStart, FileMode.Create);
            PdfStamper startStamper =
                new PdfStamper(startReader, startStream);
            AcroFields startFields = startStamper.AcroFields;

            //Replace fields with actual batch info
            startFields.SetField("FileStart", "Batch Start");
            startFields.SetField("AuthName", Properties.Settings.Default.AuthName);
            // The barcode field gets the batch number wrapped in asterisks, while BarcodeValue
            // holds the bare number.
            startFields.SetField("Barcode", "*" + msBatch + "*");
            startFields.SetField("BarcodeValue", msBatch);
            startFields.SetField("StartText", "BATCH START");
            startFields.SetField("BatchNo", msBatch);
            startFields.SetField("FileEnd", "BATCH START");
            //Close all readers, stampers, and writers
            startStamper.FormFlattening = true;
            // The stamper is closed first so it can finish writing into the stream. The stream and
            // reader are closed after it.
            startStamper.Close();
            startStream.Close();
            startReader.Close();
            return BatchStart;
        }
        /// <summary>
        /// Build the Batch End File
        /// </summary>
        /// <param name="msBatch"></param>
        /// <returns></returns>
        public string BuildBatchEnd(string msBatch)
        {
            //Locate Sample Templates
            string sTemplateEnd = AppDomain.CurrentDomain.BaseDirectory + "PDF\\BatchEnd1.pdf";

            // Unlike BuildBatchStart, this does not create the batch folder and has no Duplex
            // variant. PrintCompleteBatch has made the folder before it gets here.
            string BatchEnd = AppDomain.CurrentDomain.BaseDirectory + msBatch + "\\" + msBatch + "_End.pdf";
            //Create new Point templates
            PdfReader endReader = new PdfReader(sTemplateEnd);

            FileStream endStream = new FileStream(BatchEnd, FileMode.Create);
            PdfStamper endStamper =
                new PdfStamper(endReader, endStream);
            AcroFields endFields = endStamper.AcroFields;

            //Replace fields with actual batch info
            endFields.SetField("FileStart2", "Batch End");
            endFields.SetField("AuthName", Properties.Settings.Default.AuthName);
            // The end sheet always carries the fixed barcode "*EDBE*", whatever the batch.
            endFields.SetField("EndBarcode", "*EDBE*");
            endFields.SetField("EndText", "BATCH END");
            endFields.SetField("FileEnd2", "BATCH END");
            //Close all readers, stampers, and writers
            endStamper.FormFlattening = true;
            endStamper.Close();
            endStream.Close();
            endReader.Close();
            return BatchEnd;
        }
        /// <summary>
        /// Build an item's header/trailer file
        /// </summary>
        /// <param name="msBatch"></param>
        /// <returns></returns>
        public string[] BuildPDFFile(string msBatch)
        {
            // Writes one separator PDF per tbl_main row of the batch, in barcode order, and
            // returns their paths in that order.
            SqlConnection conn;
            DataSet theData = new DataSet();
            string sSQL = "SELECT * FROM tbl_main where Batch=@batch order by Barcode";
            conn = new SqlConnection(Properties.Settings.Default.VMRConnectionString);
            SqlCommand sqlSelect = new SqlCommand(sSQL, conn);
            sqlSelect.Parameters.AddWithValue("@batch", msBatch);
            SqlDataAdapter d = new SqlDataAdapter();
            d.SelectCommand = sqlSelect;
            d.Fill(theData);
            conn.Close();

            //Get the new DataTable from the Config Dataset
            DataTable theTable;
            theTable = theData.Tables[0];
            string[] sourceFiles = new string[theTable.Rows.Count];
            int iCounter = 0;
            string strType;
            foreach (DataRow row in theTable.Rows)
            {
                strType = "";
                if (Properties.Settings.Default.Duplex)
                    strType = "Duplex";

                string sTemplateStart = null;
                // The template choice works like this. With PrintFileEnd on, amended items use
                // "Amend.pdf" and the others "File.pdf". With it off, they use "Amend2.pdf" and
                // "File2.pdf". Duplex adds the "Duplex" prefix to the name.
                if (Properties.Settings.Default.PrintFileEnd == true)
                {
                    // Any non-zero Amendment, such as 2, selects the amendment template. A NULL
                    // Amendment becomes "" and makes Convert.ToInt32 throw a FormatException.
                    if (Convert.ToInt32(row["Amendment"].ToString()) != 0)
                    {
                        sTemplateStart = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + strType + "Amend.pdf";
                    }
                    else
                    {
                        sTemplateStart = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + strType + "File.pdf";
                    }
                }
                else
                {
                    if (Convert.ToInt32(row["Amendment"].ToString()) != 0)
                    {
                        sTemplateStart = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + strType + "Amend2.pdf";
                    }
                    else
                    {
                        sTemplateStart = AppDomain.CurrentDomain.BaseDirectory + "PDF\\" + strType + "File2.pdf";
                    }
                }

                // Each file is named after the item's barcode inside the batch folder. That folder
                // must already exist, because this method does not create it.
                string Destination = AppDomain.CurrentDomain.BaseDirectory + msBatch + "\\" + row["Barcode"].ToString() + ".pdf";
                sourceFiles.SetValue(Destination, iCounter++);
                PdfReader itemReader = new PdfReader(sTemplateStart);

                FileStream itemStream = new FileStream(Destination, FileMode.Create);
                PdfStamper itemStamper =
                    new PdfStamper(itemReader, itemStream);
                AcroFields itemFields = itemStamper.AcroFields;

                // Every start and end field is set on each template. SetField returns false for a
                // field the template lacks, and that result is ignored.
                itemFields.SetField("FileStart", "File Start");
                itemFields.SetField("AuthName", Properties.Settings.Default.AuthName);
                itemFields.SetField("Barcode", "*" + row["Barcode"].ToString() + "*");
                itemFields.SetField("BarcodeValue", row["Barcode"].ToString());
                itemFields.SetField("StartText", "START");
                itemFields.SetField("BatchNo", msBatch);
                itemFields.SetField("AppNo", row["AppNo"].ToString());
                itemFields.SetField("Count", row["PageCount"].ToString());
                // The amendment number is printed with an "Amendment " prefix, so 0 appears as
                // "Amendment 0".
                itemFields.SetField("Amendment", "Amendment " + row["Amendment"].ToString());
                itemFields.SetField("FileEnd", "FILE START");
                itemFields.SetField("FileStart2", "File End");
                itemFields.SetField("EndBarcode", "*EDFE*");
                itemFields.SetField("EndText", "END");
                itemFields.SetField("FileEnd2", "FILE END");
                //Close all readers, stampers, and writers
                itemStamper.FormFlattening = true;
                itemStamper.Close();
                itemStream.Close();
                itemReader.Close();


            }

            return sourceFiles;
        }
        /// <summary>
        /// Executes a file
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        private bool ExecuteFile(string FileName)
        {
            Process oProcess = new Process();
            oProcess.StartInfo.FileName = FileName;
            // Shell execute opens the file with the program associated with its type, so a
            // document path works as well as an executable.
            oProcess.StartInfo.UseShellExecute = true;
            oProcess.StartInfo.RedirectStandardOutput = false;
            oProcess.Start();
            // Disposing releases only this Process object; the program that was started keeps
            // running. The method returns true unless Start throws.
            oProcess.Dispose();
            return true;
        }
        #endregion
        #region Refreshing Datagrid event
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default empty name follows the INotifyPropertyChanged convention for saying that all
        /// properties changed.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName = "")
        {
            // With no subscribers, the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private int _selectedRow;

        public int SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // Setting the same value returns early, so the viewer is not updated again and no
                // notification is sent.
                if (_selectedRow == value)
                {
                    return;
                }
                _selectedRow = value;
                // The open viewer, if any, selects the row; listeners are told of the change.
                foreach (LogViewer frm in Form.ActiveForm.Controls.Find("LogViewer", true))
                    frm.SetSelectedRow(_selectedRow);
                NotifyPropertyChanged("SelectedRow");
            }
        }
        #endregion
    }
}
