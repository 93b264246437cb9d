using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using VMRClient_V2;
using Xunit;
using S = VMRClient_V2.Properties.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("ui")]
public class UiCollection : ICollectionFixture<UiFixture> { }

/// <summary>Restores the settings as they were before the run and closes the main form.</summary>
public class UiFixture : IDisposable
{
    readonly Dictionary<string, object> saved = UI.Snapshot();
    public void Dispose() { UI.Run(() => { UI.Restore(saved); S.Default.Save(); UI.Close(); }); }
}

/// <summary>Every test body runs on one STA thread that owns the shown Form1; settings a test changes are put back after it.</summary>
[Collection("ui")]
public abstract class UiTest : IDisposable
{
    readonly Dictionary<string, object> saved = UI.Snapshot();
    public void Dispose() { UI.Run(() => UI.Restore(saved)); }
    protected static void Run(Action a) { UI.Run(() => { UI.Home(); a(); }); }
}

public static class UI
{
    static Control host;
    static Form1 main;

    static void Start()
    {
        // The test host's domain base lacks the trailing '/' that a started exe's has; the code appends file names to it.
        var d = AppDomain.CurrentDomain;
        if (!d.BaseDirectory.EndsWith("/"))
            ((AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(d)).ApplicationBase = d.BaseDirectory + "/";
        var ready = new ManualResetEvent(false);
        var t = new Thread(() =>
        {
            host = new Control();
            host.CreateControl();
            ready.Set();
            Application.Run();
        });
        t.SetApartmentState(ApartmentState.STA);
        t.IsBackground = true;
        t.Start();
        ready.WaitOne();
    }

    public static void Run(Action a, int seconds = 30)
    {
        Ensure();
        Exception err = null;
        var done = new ManualResetEvent(false);
        host.BeginInvoke((Action)(() => { try { a(); } catch (Exception e) { err = e; } finally { done.Set(); } }));
        if (!done.WaitOne(seconds * 1000))
        {
            host.BeginInvoke((Action)(() => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != main).ToList()) f.Close(); }));
            throw new TimeoutException("UI action did not finish");
        }
        if (err != null) ExceptionDispatchInfo.Capture(err).Throw();
    }

    /// <summary>The shown main window, built once with the splash off.</summary>
    public static Form1 Main
    {
        get
        {
            if (main == null || main.IsDisposed)
            {
                S.Default.ShowSpashScreen = false;
                main = new Form1();
                main.Show();
            }
            Activate(main);
            return main;
        }
    }

    public static void Close() { if (main != null) main.Dispose(); }

    public static void Activate(Form f)
    {
        f.Activate();
        for (int i = 0; i < 300 && Form.ActiveForm != f; i++) { Application.DoEvents(); Thread.Sleep(10); }
        Assert.Same(f, Form.ActiveForm);
    }

    public static void Pump(int ms = 50)
    {
        var end = DateTime.Now.AddMilliseconds(ms);
        do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.Now < end);
    }

    static string[] Fixed = { "VMRConnectionString", "VMRClient_V2_VMRService_Service1" };
    public static void Ensure() { lock (typeof(UI)) if (host == null) Start(); }
    public static Dictionary<string, object> Snapshot()
    {
        Ensure();
        var d = new Dictionary<string, object>();
        foreach (SettingsProperty p in S.Default.Properties)
            if (!Fixed.Contains(p.Name)) d[p.Name] = S.Default[p.Name];
        return d;
    }
    public static void Restore(Dictionary<string, object> d) { foreach (var kv in d) if (!Equals(S.Default[kv.Key], kv.Value)) S.Default[kv.Key] = kv.Value; }

    public static C1Ribbon Ribbon { get { return (C1Ribbon)Main.Controls["c1Ribbon1"]; } }
    public static Control View { get { return Main.Controls["panel1"].Controls.Cast<Control>().Single(c => !c.IsDisposed); } }
    public static mRibbon.RibbonButton Left(string name) { return (mRibbon.RibbonButton)Main.Controls["panel2"].Controls[name]; }
    public static T Find<T>(this Control c, string name) where T : Control { return (T)c.Controls.Find(name, true).First(); }

    /// <summary>Clicks a ribbon item as a user would: opens the File menu or selects the tab first when needed.</summary>
    public static void Click(string id, string tab = null)
    {
        Activate(Main);
        if (tab == "menu") Ribbon.ShowApplicationMenu();
        else if (tab != null) Assert.True(Ribbon.ClickItem(tab));
        Assert.True(Ribbon.ClickItem(id), id + " is not shown");
        Pump();
    }
    public static void Home() { if (!(View is VMRClient_V2.Controls.navigation2)) ClickLeft("ribbonButton9"); }
    public static void Recent() { Main.InitializeRecentDocumentList(); }
    public static RibbonToggleButton Pin(string batch)
    {
        return Ribbon.ApplicationMenu.RightPaneItems.OfType<RibbonListItem>().Where(i => i.Items.OfType<RibbonLabel>().Any(l => l.Text == S.Default.BatchDesc + ": " + batch))
            .Select(i => i.Items.OfType<RibbonToggleButton>().First()).SingleOrDefault();
    }
    public static void ClickLeft(string name) { Activate(Main); Left(name).PerformClick(); Pump(); }

    /// <summary>Answers the dialogs opened by act in order, as a user would; fails if one is left unanswered.</summary>
    public static void Answer(Action act, params Func<Form, bool>[] steps)
    {
        int next = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            if (next >= steps.Length) return;
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f != main && f.Visible && f.IsHandleCreated && steps[next](f)) { next++; break; }
        };
        timer.Start();
        try { act(); Pump(); }
        finally { timer.Stop(); timer.Dispose(); }
        Assert.True(next == steps.Length, "dialog step " + next + " of " + steps.Length + " was not reached");
        Activate(Main);
    }
    public static Func<Form, bool> On<T>(Action<T> a) where T : Form
    {
        return f => { var t = f as T; if (t == null) return false; t.BeginInvoke(a, t); return true; };
    }
    public static Func<Form, bool> Prompt(string text, string button = "btnOK")
    {
        return On<PromptWin>(p => { p.Find<TextBox>("txtInput").Text = text; p.Find<Button>(button).PerformClick(); });
    }
    /// <summary>Notes the message window's text in seen and clicks its button captioned button.</summary>
    public static Func<Form, bool> Box(List<string> seen, string button = "OK")
    {
        return On<MessageWindow>(m =>
        {
            seen.Add(m.Find<Label>("Label1").Text);
            m.Find<FlowLayoutPanel>("flowLayoutPanel1").Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
        });
    }
    /// <summary>Types path into Mono's save dialog and clicks Save; with no path, clicks Cancel.</summary>
    public static Func<Form, bool> SaveAs(string path)
    {
        return f =>
        {
            if (!f.GetType().FullName.EndsWith("DialogForm")) return false;
            f.BeginInvoke((Action)(() =>
            {
                if (path != null) f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == (path == null ? "Cancel" : "Save")).PerformClick();
            }));
            return true;
        };
    }
}

public static class Db
{
    static int seq = 900000;
    static SqlCommand Cmd(SqlConnection cn, string sql, object[] p)
    {
        var c = new SqlCommand(sql, cn);
        for (int i = 0; i < p.Length; i++) c.Parameters.AddWithValue("@p" + i, p[i]);
        return c;
    }
    public static void Exec(string sql, params object[] p)
    {
        using (var cn = new SqlConnection(S.Default.VMRConnectionString)) { cn.Open(); Cmd(cn, sql, p).ExecuteNonQuery(); }
    }
    public static object Scalar(string sql, params object[] p)
    {
        using (var cn = new SqlConnection(S.Default.VMRConnectionString)) { cn.Open(); return Cmd(cn, sql, p).ExecuteScalar(); }
    }
    public static DataTable Table(string sql, params object[] p)
    {
        using (var cn = new SqlConnection(S.Default.VMRConnectionString)) { var t = new DataTable(); new SqlDataAdapter(Cmd(cn, sql, p)).Fill(t); return t; }
    }
    public static int Int(string sql, params object[] p) { return Convert.ToInt32(Scalar(sql, p)); }

    /// <summary>A batch AuthID + short number with items barcoded batch-1.. and AppNo "A" + barcode.</summary>
    public class Batch { public string Full, Short; public string[] Barcodes; }
    public static Batch NewBatch(int items, bool submitted = false)
    {
        var b = new Batch { Short = (++seq).ToString() };
        b.Full = S.Default.AuthID + b.Short;
        b.Barcodes = Enumerable.Range(1, items).Select(i => "T" + b.Short + "-" + i).ToArray();
        Exec("INSERT INTO tbl_batch (Batch,Submitted,DateAdded,Status) VALUES (@p0,@p1,@p2,0)", b.Full, submitted, DateTime.Now);
        foreach (var code in b.Barcodes)
            Exec("INSERT INTO tbl_main (Barcode,Batch,AppNo,Amendment,PageCount,DateEntered) VALUES (@p0,@p1,@p2,0,2,@p3)", code, b.Full, "A" + code, DateTime.Now);
        return b;
    }
}
