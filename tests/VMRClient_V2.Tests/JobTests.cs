/*
 * Drives each user-facing job of the client end to end. Each test opens a view through the main
 * form's ribbon, menu or left panel, fills in controls by name and clicks buttons. It then checks
 * what appears on screen and what lands in the database tables, the settings, the mail outbox or
 * files on disk. A dialog raised by a click is answered in the same call, and the message texts it
 * shows are gathered into a list for later assertions. Admin-only views run inside Admin. Some
 * settings changes are saved and reloaded to prove they persist, and others are put back in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using VMRClient_V2;
using VMRClient_V2.Controls;
using Xunit;
using RB = mRibbon.RibbonButton;
using S = VMRClient_V2.Properties.Settings;

/// <summary>One test per job of the client, driven through Form1 as a user drives it.</summary>
public class JobTests : UiTest
{
    /// <summary>
    /// Base directory of the running tests; printed sheets are read from a folder under it named
    /// after the full batch number.
    /// </summary>
    static string Base { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    /// <summary>
    /// Mail outbox folder: the MAPI_OUTBOX environment variable when set, otherwise an outbox
    /// folder resolved against the current directory.
    /// </summary>
    static string Outbox { get { return Environment.GetEnvironmentVariable("MAPI_OUTBOX") ?? Path.GetFullPath("outbox"); } }
    /// <summary>
    /// Returns an empty array while the outbox does not exist yet, so the difference between a
    /// before and an after listing still yields the single new message folder on the very first
    /// mail.
    /// </summary>
    static string[] Dirs() { return Directory.Exists(Outbox) ? Directory.GetDirectories(Outbox) : new string[0]; }
    /// <summary>
    /// Collects the named cell's value from every row of the grid in row order, so it can be
    /// compared with an expected list such as a batch's barcodes.
    /// </summary>
    static List<object> Column(DataGridView g, string col) { return g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value).ToList(); }
    /// <summary>
    /// Opens the batch by its full number through the main form, lets pending UI work run, and
    /// fails the test unless the current view is the manage screen, which it then returns.
    /// </summary>
    static ManageData Manage(Db.Batch b) { UI.Main.LoadDocument(b.Full); UI.Pump(); return Assert.IsType<ManageData>(UI.View); }

    /// <summary>
    /// Builds a new Form1 so its construction can be checked. The splash flag saved as true must be
    /// stored back as false once the form exists, and the title must carry the authority name.
    /// Left-panel captions combine the batch and catalogue descriptions, so "Lot" gives "Create
    /// Lot".
    /// </summary>
    [Fact]
    public void Start_shows_home_captions_recent_batches_and_hides_xml_buttons()
    {
        Run(() =>
        {
            // The second argument marks this batch as completed; in the recent list its toggle
            // must be pressed while the open batch's is not.
            var done = Db.NewBatch(1, true);
            var open = Db.NewBatch(1);
            var s = S.Default;
            s.AuthName = "Testshire"; s.BatchDesc = "Lot"; s.CatDescription = "Items"; s.xmlExport = false; s.ShowSpashScreen = true;
            s.Save();
            using (var f = new Form1())
            {
                s.Reload();
                Assert.False(s.ShowSpashScreen);
                f.Show();
                UI.Activate(f);
                Assert.Equal("VMR Client - Testshire", f.Text);
                Assert.IsType<navigation2>(f.Controls["panel1"].Controls.Cast<Control>().Single());
                var left = f.Controls["panel2"].Controls;
                Assert.Equal(new[] { "Create Lot", "Manage Lot", "Review Items", "Export Items", "Send Items" },
                    new[] { "panelAddData", "ribbonButton2", "ribbonButton3", "ribbonButton7", "ribbonButton6" }.Select(n => left[n].Text));
                var ribbon = (C1Ribbon)f.Controls["c1Ribbon1"];
                ribbon.ShowApplicationMenu();
                // Keys each recent entry by its first item's caption, "Lot: " plus the full batch
                // number, and keeps its toggle button when it has one.
                var rows = ribbon.ApplicationMenu.RightPaneItems.OfType<RibbonListItem>().ToDictionary(i => i.Items[0].Text, i => i.Items.OfType<RibbonToggleButton>().FirstOrDefault());
                Assert.True(rows["Lot: " + done.Full].Pressed);
                Assert.False(rows["Lot: " + open.Full].Pressed);
                Assert.NotNull(ribbon.FindControl("Lot: " + open.Full));
                Assert.NotNull(ribbon.FindControl("ExcelFormat2"));
                // With xmlExport off, neither XML export button may exist while the Excel one
                // does.
                Assert.Null(ribbon.FindControl("XMLFormat2"));
                Assert.Null(ribbon.FindControl("XMLFormat"));
            }
        });
    }

    [Fact]
    public void Main_menu_brings_back_the_home_view_pressed()
    {
        Run(() =>
        {
            UI.ClickLeft("ribbonButton3");
            Assert.IsType<ReviewData>(UI.View);
            // Going from Review back to Main must restore the home view and move the pressed state
            // from the Review button to the Main button.
            UI.ClickLeft("ribbonButton9");
            Assert.IsType<navigation2>(UI.View);
            Assert.True(UI.Left("ribbonButton9").IsPressed);
            Assert.False(UI.Left("ribbonButton3").IsPressed);
        });
    }

    [Fact]
    public void Create_batch_saves_items_moves_counters_and_lists_the_batch()
    {
        Run(() =>
        {
            var s = S.Default;
            s.prefix = "P"; s.Department = "D";
            // Reads both counters before the screen opens. The batch number shown must be AuthID
            // followed by the batch counter plus one, padded to six digits: AuthID 12 and counter
            // 41 give 12000042.
            int b0 = Db.Int("select BatchNumber from tbl_settings"), c0 = Db.Int("select Barcode from tbl_settings");
            string batch = s.AuthID + (b0 + 1).ToString("D6");
            UI.View.Find<RB>("btnCreate").PerformClick();
            UI.Pump();
            var v = Assert.IsType<AddNewBatch>(UI.View);
            Assert.Contains(batch, v.Find<Label>("label3").Text);
            var seen = new List<string>();
            // Fills in the application number and page count and clicks Add, as a user adds one
            // item.
            Action<string, string> add = (app, pages) =>
            {
                v.Find<TextBox>("txtAppNo").Text = app;
                v.Find<TextBox>("txtPageCount").Text = pages;
                v.Find<RB>("btnAdd").PerformClick();
            };
            // A non-numeric page count and then a blank application number must each raise one
            // message and write no row for the batch.
            UI.Answer(() => add("NEW-0", "x"), UI.Box(seen));
            UI.Answer(() => add("", "3"), UI.Box(seen));
            Assert.Equal(2, seen.Count);
            Assert.Equal(0, Db.Int("select count(*) from tbl_main where Batch=@p0", batch));
            add("NEW-1", "4");
            add("NEW-2", "1");
            var t = Db.Table("select Barcode,AppNo,PageCount from tbl_main where Batch=@p0 order by Barcode", batch);
            // Each accepted item's barcode is prefix plus department plus the barcode counter
            // advanced by one and padded to five digits. With counter 6, the two items become
            // PD00007 and PD00008.
            Assert.Equal(new[] { "PD" + (c0 + 1).ToString("D5") + " NEW-1 4", "PD" + (c0 + 2).ToString("D5") + " NEW-2 1" },
                t.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]));
            Assert.Equal(1, Db.Int("select count(*) from tbl_batch where Batch=@p0", batch));
            // Creating the batch advances the batch counter once, and each added item advances the
            // barcode counter once.
            Assert.Equal(b0 + 1, Db.Int("select BatchNumber from tbl_settings"));
            Assert.Equal(c0 + 2, Db.Int("select Barcode from tbl_settings"));
            Assert.Equal(2, v.Find<DataGridView>("dgvItems").Rows.Count);
            Assert.NotNull(UI.Pin(batch));
        });
    }

    [Fact]
    public void Manage_batch_reports_unknown_numbers_and_opens_known_ones()
    {
        Run(() =>
        {
            var b = Db.NewBatch(2);
            var seen = new List<string>();
            // An unknown number typed at the prompt is reported with AuthID in front of it and
            // leaves the home view in place.
            UI.Answer(() => UI.ClickLeft("ribbonButton2"), UI.Prompt("899999"), UI.Box(seen));
            Assert.Equal(new[] { S.Default.AuthID + "899999 could not be found" }, seen);
            Assert.IsType<navigation2>(UI.View);
            // The short number typed at the prompt is enough: the view opened holds the full batch
            // number and that batch's items.
            UI.Answer(() => UI.Click("ManageData", "menu"), UI.Prompt(b.Short));
            var v = Assert.IsType<ManageData>(UI.View);
            Assert.Equal(b.Full, v.msBatch);
            Assert.Equal(b.Barcodes, Column(v.Find<DataGridView>("dgvItems"), "Barcode"));
            Assert.True(UI.Left("ribbonButton2").IsPressed);
        });
    }

    [Fact]
    public void Recent_batch_entry_opens_it_in_manage()
    {
        Run(() =>
        {
            var b = Db.NewBatch(1);
            UI.Recent();
            // The recent entry caption is the batch description setting, a colon and the full
            // batch number.
            UI.Click(S.Default.BatchDesc + ": " + b.Full, "menu");
            var v = Assert.IsType<ManageData>(UI.View);
            Assert.Equal(b.Full, v.msBatch);
            Assert.Equal(b.Barcodes, Column(v.Find<DataGridView>("dgvItems"), "Barcode"));
        });
    }

    [Fact]
    public void Remove_item_asks_first_and_removes_on_yes()
    {
        Run(() =>
        {
            var b = Db.NewBatch(2);
            var v = Manage(b);
            var grid = v.Find<DataGridView>("dgvItems");
            var seen = new List<string>();
            grid.CurrentCell = grid.Rows[1].Cells[0];
            // Answering No must keep both items in the table.
            UI.Answer(() => v.Find<RB>("btnRemove").PerformClick(), UI.Box(seen, "No"));
            Assert.Equal(2, Db.Int("select count(*) from tbl_main where Batch=@p0", b.Full));
            grid.CurrentCell = grid.Rows[1].Cells[0];
            UI.Answer(() => v.Find<RB>("btnRemove").PerformClick(), UI.Box(seen, "Yes"));
            // The confirmation text names the barcode being removed, and after Yes only the first
            // item is left in both the table and the grid.
            Assert.Contains(b.Barcodes[1], seen[1]);
            Assert.Equal(new object[] { b.Barcodes[0] }, Db.Table("select Barcode from tbl_main where Batch=@p0", b.Full).Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(new object[] { b.Barcodes[0] }, Column(grid, "Barcode"));
            grid.CurrentCell = grid.Rows[0].Cells[0];
            // Closing the message window instead of answering must not remove the last item.
            UI.Answer(() => v.Find<RB>("btnRemove").PerformClick(), UI.On<MessageWindow>(m => m.Close()));
            Assert.Equal(1, Db.Int("select count(*) from tbl_main where Batch=@p0", b.Full));
        });
    }

    [Fact]
    public void Print_sheets_writes_start_item_and_end_pdfs()
    {
        Run(() =>
        {
            var b = Db.NewBatch(2);
            var v = Manage(b);
            var seen = new List<string>();
            // Printing shows one message naming the batch. It must leave a start sheet, one sheet
            // per barcode and an end sheet as PDF files, each beginning with the %PDF header.
            UI.Answer(() => v.Find<RB>("btnPrint").PerformClick(), UI.Box(seen));
            Assert.Contains(b.Full, seen.Single());
            foreach (var name in new[] { b.Full + "_Start", b.Barcodes[0], b.Barcodes[1], b.Full + "_End" })
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Base, b.Full, name + ".pdf")));
        });
    }

    [Fact]
    public void Queue_marks_the_batch_queued_once()
    {
        Run(() =>
        {
            var b = Db.NewBatch(1);
            var v = Manage(b);
            var seen = new List<string>();
            UI.Answer(() => v.Find<RB>("btnQueue").PerformClick(), UI.Box(seen));
            // The second click reports the batch as already queued and adds no second process row.
            UI.Answer(() => v.Find<RB>("btnQueue").PerformClick(), UI.Box(seen));
            Assert.Equal(new[] { b.Full + " has been queued for processing.", b.Full + " has already been queued." }, seen);
            Assert.Contains("Queued: Yes", v.Find<Label>("lblStatus").Text);
            Assert.Equal(1, Db.Int("select count(*) from tbl_process where BatchNumber=@p0", b.Full));
        });
    }

    [Fact]
    public void Submit_registers_each_item_and_ticks_the_recent_entry()
    {
        Run(() =>
        {
            var b = Db.NewBatch(3);
            var v = Manage(b);
            var seen = new List<string>();
            UI.Answer(() => v.Find<RB>("btnSubmit").PerformClick(), UI.Box(seen));
            Assert.Equal(b.Full + " has been submitted.", seen.Single());
            // Reads the numbers in barcode order. Each must be VMR plus six digits, and all must
            // be distinct and already ascending, so registration hands out numbers in barcode
            // order.
            var nums = Db.Table("select VMRNumber from tbl_main where Batch=@p0 order by Barcode", b.Full).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            Assert.All(nums, n => Assert.Matches("^VMR[0-9]{6}$", n));
            Assert.Equal(nums.OrderBy(n => n).Distinct(), nums);
            Assert.Contains("Submitted: Yes", v.Find<Label>("lblStatus").Text);
            // The recent entry for the batch becomes pressed, the same way completed batches are
            // shown at start-up.
            Assert.True(UI.Pin(b.Full).Pressed);
            const string url = "VMRClient_V2_VMRService_Service1";
            object saved = S.Default[url];
            // Points the web service URL setting at port 1 on the local machine so that submission
            // fails; the finally block restores the saved URL for later tests.
            S.Default[url] = "http://localhost:1/Service1.asmx";
            try
            {
                var down = Db.NewBatch(1);
                v = Manage(down);
                UI.Answer(() => v.Find<RB>("btnSubmit").PerformClick(), UI.Box(seen));
                Assert.Contains("could not be submitted", seen[1]);
                // A failed submission leaves the batch's Submitted flag false.
                Assert.Equal(false, Db.Scalar("select Submitted from tbl_batch where Batch=@p0", down.Full));
            }
            finally { S.Default[url] = saved; }
        });
    }

    [Fact]
    public void Submit_by_email_mails_the_batch_file()
    {
        Run(() =>
        {
            // Mail client 2 writes the message into a new outbox folder: message.txt addressed to
            // the bureau, plus the batch workbook named with the full batch number in braces.
            S.Default.MailClient = 2;
            var b = Db.NewBatch(1);
            var v = Manage(b);
            var before = Dirs();
            var seen = new List<string>();
            UI.Answer(() => v.Find<RB>("btnEmail").PerformClick(), UI.Box(seen));
            Assert.Equal(b.Full + " has been submitted by e-mail.", seen.Single());
            var dir = Dirs().Except(before).Single();
            Assert.Contains("To: " + S.Default.BureauEmail, File.ReadAllText(Path.Combine(dir, "message.txt")));
            Assert.Contains("A" + b.Barcodes[0], File.ReadAllText(Path.Combine(dir, "{" + b.Full + "}.xls")));
            Assert.Contains("Submitted: Yes", v.Find<Label>("lblStatus").Text);
            // Mail client 4 with no SMTP server must fail, leaving Submitted false and the items
            // without a VMR number.
            S.Default.MailClient = 4; S.Default.SMTPServer = "";
            var failed = Db.NewBatch(1);
            v = Manage(failed);
            UI.Answer(() => v.Find<RB>("btnEmail").PerformClick(), UI.Box(seen));
            Assert.Contains("could not be submitted by e-mail", seen[1]);
            Assert.Equal(false, Db.Scalar("select Submitted from tbl_batch where Batch=@p0", failed.Full));
            Assert.Equal(DBNull.Value, Db.Scalar("select VMRNumber from tbl_main where Batch=@p0", failed.Full));
        });
    }

    [Fact]
    public void Review_lists_catalogued_items_with_their_vmr_number()
    {
        Run(() =>
        {
            var b = Db.NewBatch(1);
            // Sets a known VMR number on one item so its review row can be found by barcode and
            // checked. Items in these tests carry an application number of "A" plus their barcode.
            Db.Exec("update tbl_main set VMRNumber='VMR424242' where Barcode=@p0", b.Barcodes[0]);
            UI.Click("ReviewCat", "menu");
            var grid = Assert.IsType<ReviewData>(UI.View).Find<DataGridView>("dgvItems");
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Barcode"].Value == b.Barcodes[0]);
            Assert.Equal("VMR424242", row.Cells["VMRNumber"].Value);
            Assert.Equal("A" + b.Barcodes[0], row.Cells["AppNo"].Value);
        });
    }

    [Fact]
    public void Export_writes_an_excel_workbook_for_a_batch_and_xml_for_all()
    {
        Run(() =>
        {
            var b = Db.NewBatch(2);
            var other = Db.NewBatch(1);
            string dir = Path.Combine(Path.GetTempPath(), "vmrexp" + Guid.NewGuid().ToString("N")), xls = Path.Combine(dir, "b.xls"), xml = Path.Combine(dir, "all.xml");
            Directory.CreateDirectory(dir);
            // The batch export writes a spreadsheet holding this batch's items and none of the
            // other batch's.
            UI.Answer(() => UI.Click("ExcelFormat2", "menu"), UI.Prompt(b.Short), UI.SaveAs(xls));
            string book = File.ReadAllText(xls);
            Assert.Contains("urn:schemas-microsoft-com:office:spreadsheet", book);
            Assert.Contains("A" + b.Barcodes[1], book);
            Assert.DoesNotContain("A" + other.Barcodes[0], book);
            // Default name the save dialog would offer: AuthID, department and today's date as
            // ddMMyyyy, in braces. It is deleted first so that cancelling the dialog can be shown
            // to write nothing.
            string preset = "{" + S.Default.AuthID + "-" + S.Default.Department + "-" + DateTime.Now.ToString("ddMMyyyy") + "}";
            File.Delete(preset);
            UI.Answer(() => UI.Click("ExcelFormat2", "menu"), UI.Prompt(b.Short), UI.SaveAs(null));
            Assert.False(File.Exists(preset));
            S.Default.xmlExport = true;
            // With xmlExport on, the left Export button takes "All" at the prompt and writes every
            // batch's items into one XML file that reads back as a DataSet.
            UI.Answer(() => UI.ClickLeft("ribbonButton7"), UI.Prompt("All"), UI.SaveAs(xml));
            var ds = new DataSet();
            ds.ReadXml(xml);
            var apps = ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["AppNo"]).ToList();
            Assert.Contains("A" + b.Barcodes[0], apps);
            Assert.Contains("A" + other.Barcodes[0], apps);
            Directory.Delete(dir, true);
        });
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(4)]
    public void Send_mails_the_catalogue_by_each_mail_client(int client)
    {
        Run(() =>
        {
            var s = S.Default;
            s.MailClient = client; s.xmlExport = false;
            var b = Db.NewBatch(1);
            // The workbook name follows the same AuthID, department and date pattern; smtp.log in
            // the outbox is where client 4's sending is checked.
            string file = "{" + s.AuthID + "-" + s.Department + "-" + DateTime.Now.ToString("ddMMyyyy") + "}.xls", log = Path.Combine(Outbox, "smtp.log");
            var before = Dirs();
            // Remembers the log's current length so that only text appended by this send is read.
            long logSize = File.Exists(log) ? new FileInfo(log).Length : 0;
            var seen = new List<string>();
            if (client == 4)
            {
                UI.Answer(() => UI.ClickLeft("ribbonButton6"), UI.On<VMRClient_V2.classes.EmailProcess>(e => e.Find<Button>("btnSend").PerformClick()), UI.Box(seen));
                Assert.Equal("The email was sent to " + s.BureauEmail + ".", seen.Single());
                string text;
                // Opens with ReadWrite sharing so the log can be read even while another writer
                // holds it open, and skips to the remembered offset.
                using (var r = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) { r.BaseStream.Seek(logSize, SeekOrigin.Begin); text = r.ReadToEnd(); }
                Assert.Contains(s.BureauEmail, text);
                Assert.Contains(file, text);
                return;
            }
            UI.ClickLeft("ribbonButton6");
            var dir = Dirs().Except(before).Single();
            var msg = File.ReadAllText(Path.Combine(dir, "message.txt"));
            Assert.Contains("To: " + s.BureauEmail, msg);
            // Clients 1 and 2 both write message.txt, but only client 2's includes a Profile line.
            Assert.Equal(client == 2, msg.Contains("Profile: "));
            Assert.Contains("A" + b.Barcodes[0], File.ReadAllText(Path.Combine(dir, file)));
        });
    }

    [Fact]
    public void Search_finds_items_by_term_and_asks_for_one_when_blank()
    {
        Run(() =>
        {
            var b = Db.NewBatch(2);
            UI.ClickLeft("ribbonButton5");
            var v = Assert.IsType<Search>(UI.View);
            var seen = new List<string>();
            // Searching with an empty term must show exactly one message; a barcode term then
            // returns just that item's row.
            UI.Answer(() => v.Find<RB>("btnSearch").PerformClick(), UI.Box(seen));
            Assert.Single(seen);
            v.Find<TextBox>("txtSearch").Text = b.Barcodes[1];
            v.Find<RB>("btnSearch").PerformClick();
            Assert.Equal(new object[] { "A" + b.Barcodes[1] }, Column(v.Find<DataGridView>("dgvResults"), "AppNo"));
        });
    }

    [Fact]
    public void Client_settings_are_saved_and_the_connection_tested()
    {
        Run(() =>
        {
            UI.Click("ribbonButton14", "ribbonTab2");
            var v = Assert.IsType<Configuration>(UI.View);
            v.Find<TextBox>("txtBureauEmail").Text = "desk@localhost";
            // The third entry of the mail client list is saved as MailClient 4, so the list index
            // and the stored number differ.
            v.Find<ComboBox>("cbMailClient").SelectedIndex = 2;
            v.Find<RB>("btnSave").PerformClick();
            S.Default.Reload();
            Assert.Equal("desk@localhost", S.Default.BureauEmail);
            Assert.Equal(4, S.Default.MailClient);
            var seen = new List<string>();
            // The connection test must report success in a single message.
            UI.Answer(() => v.Find<RB>("btnTestConnection").PerformClick(), UI.Box(seen));
            Assert.Contains("successful", seen.Single());
        });
    }

    [Fact]
    public void Ctrl_Alt_M_and_N_toggle_the_admin_group()
    {
        Run(() =>
        {
            var f = UI.Main;
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Sends Ctrl+Alt+key to the form through its non-public key handlers by reflection:
            // ProcessCmdKey first, then ProcessDialogKey when the first returns false.
            Action<Keys> press = k =>
            {
                var keys = Keys.Control | Keys.Alt | k;
                var msg = new Message();
                if (!(bool)typeof(Form1).GetMethod("ProcessCmdKey", flags).Invoke(f, new object[] { msg, keys }))
                    typeof(Form1).GetMethod("ProcessDialogKey", flags).Invoke(f, new object[] { keys });
                UI.Pump();
            };
            // Starts from the admin group hidden, whatever an earlier test left behind.
            if (f.showAdmin) press(Keys.M);
            // With logging on, the admin group includes the log viewer button; M shows the group
            // and N hides it.
            S.Default.Logging = true;
            UI.Ribbon.ClickItem("ribbonTab2");
            Assert.Null(UI.Ribbon.FindControl("ribbonGroup4"));
            press(Keys.M);
            Assert.NotNull(UI.Ribbon.FindControl("ribbonGroup4"));
            Assert.NotNull(UI.Ribbon.FindControl("ribbonButton18"));
            press(Keys.N);
            Assert.Null(UI.Ribbon.FindControl("ribbonGroup4"));
            // With logging off, N brings the group back without the log viewer button, and M then
            // clears showAdmin.
            S.Default.Logging = false;
            press(Keys.N);
            Assert.NotNull(UI.Ribbon.FindControl("ribbonGroup4"));
            Assert.Null(UI.Ribbon.FindControl("ribbonButton18"));
            press(Keys.M);
            Assert.False(f.showAdmin);
        });
    }

    /// <summary>
    /// Runs the action with the admin flag and buttons on, and switches both off in finally so a
    /// failing test does not leave admin views on for the next one.
    /// </summary>
    static void Admin(Action a)
    {
        var f = UI.Main;
        f.showAdmin = true; f.ShowAdminButtons(true);
        try { a(); } finally { f.showAdmin = false; f.ShowAdminButtons(false); }
    }

    [Fact]
    public void VMR_settings_are_saved_and_the_delegate_shows_xml_buttons()
    {
        Run(() => Admin(() =>
        {
            // Saving the VMR settings with XML export ticked must persist both fields and make the
            // XML export button appear in the application menu without a restart.
            S.Default.xmlExport = false;
            UI.Recent();
            UI.Click("ribbonButton16", "ribbonTab2");
            var v = Assert.IsType<VMRSettings>(UI.View);
            v.Find<TextBox>("txtAuthName").Text = "Newtown";
            v.Find<CheckBox>("chkXmlExport").Checked = true;
            v.Find<RB>("btnSave").PerformClick();
            S.Default.Reload();
            Assert.Equal("Newtown", S.Default.AuthName);
            Assert.True(S.Default.xmlExport);
            UI.Ribbon.ShowApplicationMenu();
            Assert.NotNull(UI.Ribbon.FindControl("XMLFormat2"));
            UI.Ribbon.CloseApplicationMenu();
            // Turns xmlExport off again for the tests that follow.
            S.Default.xmlExport = false;
            UI.Recent();
        }));
    }

    [Fact]
    public void Back_office_keeps_unpicked_settings_and_flags_items_mapped_to_the_picked_field()
    {
        // A random field name keeps the seeded capture item apart from real ones; the finally
        // block deletes it even when the test fails.
        string field = "Ref" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Db.Exec("INSERT INTO tbl_captureItems (FieldName,Capture,DisplayOrder,Lookup,MapTo) VALUES (@p0,0,60,0,@p0)", field);
        try
        {
            Run(() => Admin(() =>
            {
                S.Default.BackOfficeTable = "Kept";
                UI.Click("ribbonButton19", "ribbonTab2");
                var v = Assert.IsType<BackOffice>(UI.View);
                v.Find<TextBox>("txt_linkinglabel").Text = "Linked";
                // Saving with no back office field picked must store the linking label and keep
                // the table setting already there.
                v.Find<RB>("ribbonButton1").PerformClick();
                Assert.Equal("Linked", S.Default.LinkingLabel);
                Assert.Equal("Kept", S.Default.BackOfficeTable);
                var ids = v.Find<ComboBox>("cb_BackOfficeField");
                ids.Items.Add(field);
                ids.SelectedIndex = 0;
                // Moves the caret to the end of the field name before the second save.
                ids.Select(field.Length, 0);
                v.Find<RB>("ribbonButton1").PerformClick();
                Assert.Equal(field, S.Default.BackOfficeID);
                // Picking the field stores it as the back office ID and flags the capture item
                // mapped to it as a lookup.
                Assert.Equal(true, Db.Scalar("select Lookup from tbl_captureItems where FieldName=@p0", field));
            }));
        }
        finally { Db.Exec("delete from tbl_captureItems where FieldName=@p0", field); }
    }

    [Fact]
    public void Capture_settings_save_capture_and_order()
    {
        string col = "Cap" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // Adds a real column to tbl_main under a random name so the capture item names an existing
        // column; the finally block only turns its capture flag off.
        Db.Exec("ALTER TABLE tbl_main ADD " + col + " nvarchar(50)");
        Db.Exec("INSERT INTO tbl_captureItems (FieldName,Capture,DisplayOrder,Lookup) VALUES (@p0,0,50,0)", col);
        try
        {
            Run(() => Admin(() =>
            {
                UI.Click("ribbonButton17", "ribbonTab2");
                var v = Assert.IsType<CaptureItems>(UI.View);
                var row = v.Find<DataGridView>("dgvCapture").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["FieldName"].Value == col);
                // Edits the grid cells directly; Save must then write both the capture flag and
                // display order 7 to tbl_captureItems.
                row.Cells["Capture"].Value = true;
                row.Cells["DisplayOrder"].Value = 7;
                v.Find<RB>("btnSave").PerformClick();
                var t = Db.Table("select Capture,DisplayOrder from tbl_captureItems where FieldName=@p0", col);
                Assert.Equal(true, t.Rows[0][0]);
                Assert.Equal(7, t.Rows[0][1]);
            }));
        }
        finally { Db.Exec("update tbl_captureItems set Capture=0 where FieldName=@p0", col); }
    }

    [Fact]
    public void Log_viewer_shows_the_logged_events()
    {
        Run(() => Admin(() =>
        {
            string mark = "mark" + Guid.NewGuid().ToString("N");
            // Logs the mark twice so the viewer grid has a row at index 1 for the SelectedRow
            // check below.
            NLog.LogManager.GetLogger("tests").Error(mark);
            NLog.LogManager.GetLogger("tests").Error(mark);
            NLog.LogManager.Flush();
            S.Default.Logging = true;
            UI.Main.ShowAdminButtons(true);
            UI.Click("ribbonButton18", "ribbonTab2");
            var grid = Assert.IsType<LogViewer>(UI.View).Find<DataGridView>("dgvLogs");
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()), c => (c.Value ?? "").ToString().Contains(mark));
            // A separate Matrix instance that sets SelectedRow must select that row in the open
            // log grid and raise PropertyChanged with the property's name.
            var m = new VMRClient_V2.classes.Matrix();
            string changed = null;
            m.PropertyChanged += (s, e) => changed = e.PropertyName;
            m.SelectedRow = 1;
            Assert.True(grid.Rows[1].Selected);
            Assert.Equal("SelectedRow", changed);
        }));
    }

    [Fact]
    public void About_shows_the_product()
    {
        Run(() =>
        {
            string product = null;
            // Reads the product name from the about box, then closes it with OK.
            UI.Answer(() => UI.Click("ribbonButton15", "menu"), UI.On<AboutBox1>(a => { product = a.Find<Label>("labelProductName").Text; a.Find<Button>("okButton").PerformClick(); }));
            Assert.Equal("VMR Client", product);
        });
    }

    [Fact]
    public void Exit_closes_and_rearms_the_splash()
    {
        Run(() =>
        {
            // Saves the splash flag as off first; choosing Exit from the application menu must
            // then dispose the form and store the flag as on again.
            S.Default.ShowSpashScreen = false;
            S.Default.Save();
            var f = new Form1();
            f.Show();
            UI.Activate(f);
            var ribbon = (C1Ribbon)f.Controls["c1Ribbon1"];
            ribbon.ShowApplicationMenu();
            Assert.True(ribbon.ClickItem("ribbonButton13"));
            UI.Pump();
            Assert.True(f.IsDisposed);
            S.Default.Reload();
            Assert.True(S.Default.ShowSpashScreen);
        });
    }
}
