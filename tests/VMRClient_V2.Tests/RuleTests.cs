/*
 * Checks the Matrix rules the jobs depend on, mostly by calling Matrix directly and reading
 * tables, settings or log files back. The last test instead goes through the main form to check
 * the prompt's Required message. Counters, seeded capture items and moved log files are put back
 * in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VMRClient_V2;
using VMRClient_V2.Controls;
using Xunit;
using M = VMRClient_V2.classes.Matrix;
using S = VMRClient_V2.Properties.Settings;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : UiTest
{
    /// <summary>
    /// xUnit builds a new instance of the test class for each test, so each test gets its own
    /// Matrix.
    /// </summary>
    readonly M m = new M();

    [Fact]
    public void Batch_and_barcode_numbers_are_counter_plus_one_padded_and_not_written_back()
    {
        // Saves both counters and restores them in finally, because the test overwrites them.
        int b0 = Db.Int("select BatchNumber from tbl_settings"), c0 = Db.Int("select Barcode from tbl_settings");
        var s = S.Default;
        s.AuthID = 12; s.prefix = "P"; s.Department = "D";
        try
        {
            Db.Exec("update tbl_settings set BatchNumber=41, Barcode=6");
            // Next batch is AuthID, then the counter plus one padded to six: counter 41 gives 12
            // followed by 000042.
            Assert.Equal("12000042", M.GetNextBatch());
            // Next barcode is prefix, department, then the counter plus one padded to five:
            // counter 6 gives PD00007.
            Assert.Equal("PD00007", M.GetBarcode());
            Db.Exec("update tbl_settings set BatchNumber=99999, Barcode=99998");
            // Counter 99999 plus one is 100000, so the batch becomes 12100000. Reading the
            // counters back shows neither call wrote its increment.
            Assert.Equal("12100000", M.GetNextBatch());
            Assert.Equal("PD99999", M.GetBarcode());
            Assert.Equal(99999, Db.Int("select BatchNumber from tbl_settings"));
            Assert.Equal(99998, Db.Int("select Barcode from tbl_settings"));
            Assert.Equal("123456", M.PadString("123456", '0', 6));
            // When the input is longer than the width, PadString keeps the rightmost characters:
            // 1234567 at width 6 gives 234567.
            Assert.Equal("234567", M.PadString("1234567", '0', 6));
            Assert.Equal("00042", M.PadString("42", '0', 5));
        }
        finally { Db.Exec("update tbl_settings set BatchNumber=@p0, Barcode=@p1", b0, c0); }
    }

    [Fact]
    public void FindBatch_needs_an_item_of_that_batch()
    {
        var b = Db.NewBatch(1);
        var empty = Db.NewBatch(0);
        Assert.True(m.FindBatch(b.Full));
        // A batch with no items is not found, and neither is an unknown number.
        Assert.False(m.FindBatch(empty.Full));
        Assert.False(m.FindBatch(b.Full + "9"));
    }

    [Fact]
    public void QueueBatch_queues_once_and_sets_status()
    {
        var b = Db.NewBatch(1);
        Assert.False(m.IsQueued(b.Full));
        UI.Run(() => Assert.True(m.QueueBatch(b.Full)));
        Assert.True(m.IsQueued(b.Full));
        // A second QueueBatch returns false; status 1 and a single process row remain.
        UI.Run(() => Assert.False(m.QueueBatch(b.Full)));
        Assert.Equal(1, Db.Int("select Status from tbl_batch where Batch=@p0", b.Full));
        Assert.Equal(1, Db.Int("select count(*) from tbl_process where BatchNumber=@p0", b.Full));
    }

    [Fact]
    public void IsSubmitted_follows_the_batch_flag()
    {
        var b = Db.NewBatch(1);
        Assert.False(m.IsSubmitted(b.Full));
        Db.Exec("update tbl_batch set Submitted=1 where Batch=@p0", b.Full);
        Assert.True(m.IsSubmitted(b.Full));
        // NULL in Submitted reads as false, as does a batch with no row at all.
        Db.Exec("update tbl_batch set Submitted=NULL where Batch=@p0", b.Full);
        Assert.False(m.IsSubmitted(b.Full));
        Assert.False(m.IsSubmitted(b.Full + "9"));
    }

    [Fact]
    public void PublishViaEmail_marks_only_that_batch_VMR000000_even_without_a_mail_client()
    {
        S.Default.MailClient = 3;
        var b = Db.NewBatch(2);
        var other = Db.NewBatch(1);
        // With MailClient 3, publishing still marks both items of this batch VMR000000 and sets it
        // submitted, leaving the other batch untouched.
        UI.Run(() => m.PublishViaEmail(b.Full));
        Assert.Equal(new object[] { "VMR000000", "VMR000000" }, Db.Table("select VMRNumber from tbl_main where Batch=@p0", b.Full).Rows.Cast<DataRow>().Select(r => r[0]));
        Assert.Equal(DBNull.Value, Db.Scalar("select VMRNumber from tbl_main where Batch=@p0", other.Full));
        Assert.True(m.IsSubmitted(b.Full));
        Assert.False(m.IsSubmitted(other.Full));
    }

    [Fact]
    public void RemoveRecord_deletes_only_that_barcode()
    {
        var b = Db.NewBatch(2);
        M.RemoveRecord(b.Barcodes[0]);
        Assert.Equal(new object[] { b.Barcodes[1] }, Db.Table("select Barcode from tbl_main where Batch=@p0", b.Full).Rows.Cast<DataRow>().Select(r => r[0]));
        M.RemoveRecord(b.Barcodes[1]);
        // Once the last item is gone, FindBatch no longer finds the batch.
        Assert.False(m.FindBatch(b.Full));
    }

    [Fact]
    public void Exports_add_capture_columns_only_with_indexing_on()
    {
        string col = "Dyn" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Db.Exec("ALTER TABLE tbl_main ADD " + col + " nvarchar(50)");
        Db.Exec("INSERT INTO tbl_captureItems (FieldName,Capture,DisplayOrder,Lookup) VALUES (@p0,1,99,0)", col);
        var s = S.Default;
        string file = AppDomain.CurrentDomain.BaseDirectory + "{" + s.AuthID + "-" + s.Department + "-" + DateTime.Now.ToString("ddMMyyyy") + "}.xls";
        try
        {
            // With Indexing on, the export includes a header for the capture column; with it off,
            // the export carries DateProcessed and drops that column.
            s.Indexing = true;
            m.ExportAllForEmail("xsl");
            Assert.Contains(">" + col + "<", File.ReadAllText(file));
            s.Indexing = false;
            m.ExportAllForEmail("xsl");
            var text = File.ReadAllText(file);
            Assert.Contains(">DateProcessed<", text);
            Assert.DoesNotContain(col, text);
        }
        finally { Db.Exec("update tbl_captureItems set Capture=0 where FieldName=@p0", col); }
    }

    [Fact]
    public void Number_alpha_and_alphanumeric_checks()
    {
        // IsNumber accepts an optional minus sign and one decimal point, even with no leading
        // digit. It rejects a lone point, empty text, letters, inner hyphens and spaces.
        foreach (var n in new[] { "42", "-1.5", ".5", "0" }) Assert.True(m.IsNumber(n), n);
        foreach (var n in new[] { "1.2.3", "1-2", ".", "", "12a", "1 2" }) Assert.False(m.IsNumber(n), n);
        Assert.True(m.IsAlpha("abcXYZ"));
        Assert.True(m.IsAlpha(""));
        // IsAlpha accepts empty text but rejects digits, spaces and accented letters;
        // IsAlphaNumeric rejects hyphens, underscores and spaces.
        foreach (var a in new[] { "ab1", "a b", "é" }) Assert.False(m.IsAlpha(a), a);
        Assert.True(m.IsAlphaNumeric("ab12Z"));
        foreach (var a in new[] { "ab-1", "a_1", "1 2" }) Assert.False(m.IsAlphaNumeric(a), a);
    }

    [Fact]
    public void Logs_are_rebuilt_and_read_with_fallbacks()
    {
        // Today's log is the Logs folder file named yyyy-MM-dd-log.xml; logview.xml is the rebuilt
        // view file.
        string dir = AppDomain.CurrentDomain.BaseDirectory + "Logs/", log = dir + DateTime.Now.ToString("yyyy-MM-dd") + "-log.xml", view = dir + "logview.xml";
        string mark = "mark" + Guid.NewGuid().ToString("N");
        NLog.LogManager.GetLogger("tests").Error(mark);
        NLog.LogManager.Flush();
        System.Threading.Thread.Sleep(500);
        Func<DataTable, bool> has = t => t.Rows.Cast<DataRow>().Any(r => r.ItemArray.Any(v => v.ToString().Contains(mark)));
        File.Delete(view);
        // BuildLogs rebuilds the view file with LogEvent elements and no log4j prefixes.
        M.BuildLogs();
        var doc = File.ReadAllText(view);
        Assert.Contains("<LogEvent>", doc);
        Assert.Contains(mark, doc);
        Assert.DoesNotContain("log4j:", doc);
        Assert.True(has(M.ReadLogs()));
        File.Move(log, log + ".away");
        try
        {
            // With today's log moved away, ReadLogs still finds the mark through the view file;
            // with both gone, it returns an empty table named Blank.
            Assert.True(has(M.ReadLogs()));
            File.Move(view, view + ".away");
            var blank = M.ReadLogs();
            Assert.Equal("Blank", blank.TableName);
            Assert.Equal(0, blank.Rows.Count);
            File.Move(view + ".away", view);
        }
        finally { File.Move(log + ".away", log); }
    }

    [Fact]
    public void Batch_prompts_answer_blank_input_with_Required()
    {
        Run(() =>
        {
            var messages = new List<string>();
            // Records whether the message label is visible along with its text, then cancels the
            // prompt.
            Func<Form, bool> check = UI.On<PromptWin>(p => { var l = p.Find<Label>("lblMessage"); messages.Add(l.Visible + " " + l.Text); p.Find<Button>("btnCancel").PerformClick(); });
            // Whitespace-only input counts as blank, and the cancelled prompt leaves the home view
            // in place.
            UI.Answer(() => UI.ClickLeft("ribbonButton2"), UI.Prompt("  "), check);
            Assert.IsType<navigation2>(UI.View);
            UI.Answer(() => UI.Click("ribbonButton10", "ribbonTab1"), UI.Prompt(""), check);
            Assert.Equal(new[] { "True Required", "True Required" }, messages);
        });
    }
}
