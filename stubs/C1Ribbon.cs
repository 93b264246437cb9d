// Stand-in for ComponentOne's C1.Win.C1Ribbon (ribbon form, ribbon with tabs, groups, buttons and the
// application menu, status bar) and C1.Win.C1SuperTooltip.C1SuperLabel: plain WinForms, written only from
// how src/ calls them. Every rendered control is named after its item's ID (else its text) and has the
// item in Tag; C1Ribbon.FindControl and C1Ribbon.ClickItem find and click them, RibbonItem.PerformClick
// raises an item's Click directly.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum VisualStyle { Custom }

    public class C1RibbonForm : Form
    {
        public VisualStyle VisualStyleHolder { get; set; }
    }

    /// <summary>Base of every ribbon element. Any change to what it shows raises Changed and is passed up to
    /// the collection that holds it, so the C1Ribbon redraws.</summary>
    public class RibbonItem
    {
        string id = "", text = "", toolTip = "", description = "";
        Image largeImage, smallImage;
        bool visible = true, enabled = true;
        internal Action Notify;

        public string ID { get { return id; } set { Set(ref id, value ?? ""); } }
        public string Text { get { return text; } set { Set(ref text, value ?? ""); } }
        public string ToolTip { get { return toolTip; } set { Set(ref toolTip, value ?? ""); } }
        public string Description { get { return description; } set { Set(ref description, value ?? ""); } }
        public Image LargeImage { get { return largeImage; } set { Set(ref largeImage, value); } }
        public Image SmallImage { get { return smallImage; } set { Set(ref smallImage, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public bool Enabled { get { return enabled; } set { Set(ref enabled, value); } }
        public bool AllowSelection { get; set; } = true;

        public event EventHandler Click;
        public event EventHandler Changed;

        /// <summary>Raises Click, as clicking the item does.</summary>
        public void PerformClick() { OnClick(EventArgs.Empty); }

        protected virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }

        protected void Set<T>(ref T field, T value)
        {
            if (Equals(field, value)) return;
            field = value;
            OnChanged();
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
            Notify?.Invoke();
        }

        public override string ToString() { return Text; }
    }

    /// <summary>A list of ribbon items; adding, removing or changing an item notifies the owner.</summary>
    public class RibbonCollection<T> : Collection<T> where T : RibbonItem
    {
        readonly Action notify;
        internal RibbonCollection(Action notify) { this.notify = notify; }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Notify = notify; notify(); }
        protected override void SetItem(int index, T item) { this[index].Notify = null; base.SetItem(index, item); item.Notify = notify; notify(); }
        protected override void RemoveItem(int index) { this[index].Notify = null; base.RemoveItem(index); notify(); }
        protected override void ClearItems() { foreach (var i in this) i.Notify = null; base.ClearItems(); notify(); }
    }

    public class RibbonItemCollection : RibbonCollection<RibbonItem>
    {
        internal RibbonItemCollection(Action notify) : base(notify) { }
    }

    public class RibbonButton : RibbonItem { }

    public class RibbonToggleButton : RibbonButton
    {
        bool pressed;
        public bool Pressed { get { return pressed; } set { Set(ref pressed, value); } }
        protected override void OnClick(EventArgs e) { Pressed = !Pressed; base.OnClick(e); }
    }

    public class RibbonSplitButton : RibbonButton
    {
        public RibbonSplitButton() { Items = new RibbonItemCollection(OnChanged); }
        public RibbonItemCollection Items { get; }
    }

    public class RibbonLabel : RibbonItem
    {
        public RibbonLabel(string text) { Text = text; }
    }

    public class RibbonSeparator : RibbonItem { }

    /// <summary>A row of the application menu's right pane, made of the items it holds.</summary>
    public class RibbonListItem : RibbonItem
    {
        public RibbonListItem() { Items = new RibbonItemCollection(OnChanged); }
        public RibbonListItem(RibbonItem item) : this() { Items.Add(item); }
        public RibbonItemCollection Items { get; }
    }

    public class RibbonGroup : RibbonItem
    {
        public RibbonGroup() { Items = new RibbonItemCollection(OnChanged); }
        public RibbonItemCollection Items { get; }
    }

    public class RibbonTab : RibbonItem
    {
        public RibbonTab() { Groups = new RibbonCollection<RibbonGroup>(OnChanged); }
        public RibbonCollection<RibbonGroup> Groups { get; }
    }

    public class RibbonQat : RibbonItem { }

    public class RibbonConfigToolBar : RibbonItem { }

    public class RibbonApplicationMenu : RibbonItem
    {
        public RibbonApplicationMenu()
        {
            LeftPaneItems = new RibbonItemCollection(OnChanged);
            RightPaneItems = new RibbonItemCollection(OnChanged);
            BottomPaneItems = new RibbonItemCollection(OnChanged);
        }

        public RibbonItemCollection LeftPaneItems { get; }
        public RibbonItemCollection RightPaneItems { get; }
        public RibbonItemCollection BottomPaneItems { get; }
        public int DropDownWidth { get; set; } = 300;
        public event EventHandler DoubleClick;
        internal void RaiseDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>
    /// The ribbon, docked at the top: a dark strip with the application-menu button ("File") and a header
    /// per visible tab, and below it the selected tab's visible groups, each showing its visible items as
    /// buttons (text = Text, else ToolTip) over its caption. The application menu opens as a panel on the
    /// form: LeftPaneItems (split buttons followed by their visible sub-items), RightPaneItems as rows, and
    /// BottomPaneItems. Item changes are redrawn on the next message-loop turn (FindControl redraws at once).
    /// Clicks on rendered controls raise the item's Click through BeginInvoke, after the menu is closed.
    /// </summary>
    public class C1Ribbon : Control, ISupportInitialize
    {
        static readonly Color BodyColor = Color.FromArgb(242, 242, 242), StripColor = Color.FromArgb(55, 55, 55);
        static readonly ConditionalWeakTable<Image, Image> fitted = new ConditionalWeakTable<Image, Image>();
        readonly ToolTip tips = new ToolTip();
        readonly OutsideClickFilter filter;
        RibbonApplicationMenu menu;
        RibbonTab selected;
        Button appButton;
        Panel menuPanel;
        bool initializing, dirty = true, queued;
        DateTime lastAppClick;

        public C1Ribbon()
        {
            filter = new OutsideClickFilter(this);
            Tabs = new RibbonCollection<RibbonTab>(MarkDirty);
            ApplicationMenuHolder = new RibbonApplicationMenu();
            Dock = DockStyle.Top;
            Height = 141;
            BackColor = BodyColor;
        }

        public RibbonCollection<RibbonTab> Tabs { get; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }
        public RibbonApplicationMenu ApplicationMenu { get { return menu; } }

        public RibbonApplicationMenu ApplicationMenuHolder
        {
            get { return menu; }
            set
            {
                if (menu != null) menu.Notify = null;
                menu = value ?? new RibbonApplicationMenu();
                menu.Notify = MarkDirty;
                MarkDirty();
            }
        }

        /// <summary>The tab whose groups are shown: the one last clicked, else the first visible.</summary>
        public RibbonTab SelectedTab
        {
            get { return selected != null && selected.Visible && Tabs.Contains(selected) ? selected : Tabs.FirstOrDefault(t => t.Visible); }
            set { selected = value; MarkDirty(); }
        }

        public bool IsApplicationMenuOpen { get { return menuPanel != null; } }

        void ISupportInitialize.BeginInit() { initializing = true; }
        void ISupportInitialize.EndInit() { initializing = false; MarkDirty(); }

        /// <summary>The rendered control named name (an item's ID, else its shown text), in the ribbon or in
        /// the open application menu; null when the item is not shown. Its Tag is the item.</summary>
        public Control FindControl(string name)
        {
            Flush();
            var found = Controls.Find(name, true).FirstOrDefault();
            if (found == null && menuPanel != null)
                found = menuPanel.Name == name ? menuPanel : menuPanel.Controls.Find(name, true).FirstOrDefault();
            return found;
        }

        /// <summary>Clicks the rendered control named name as a user would, at once: a tab header selects
        /// its tab, the application-menu button opens or closes the menu, an item closes the menu and
        /// raises its Click. Returns false when no such enabled control is shown.</summary>
        public bool ClickItem(string name)
        {
            var c = FindControl(name);
            var item = c?.Tag as RibbonItem;
            if (item == null || !c.Enabled) return false;
            Activate(item, false);
            return true;
        }

        public void ShowApplicationMenu()
        {
            Flush();
            CloseApplicationMenu();
            Control host = FindForm() ?? Parent;
            if (host == null || appButton == null) return;
            int width = Math.Max(menu.DropDownWidth, 240), leftWidth = width * 9 / 20;
            var panel = new Panel { Name = Key(menu, "ApplicationMenu") + "Menu", BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Tag = menu };
            var left = Pane(FlowDirection.TopDown, 0, leftWidth, Color.FromArgb(235, 235, 235));
            foreach (var item in menu.LeftPaneItems)
                AddItem(left, item, new Size(leftWidth - 8, 40), false, 0);
            var right = Pane(FlowDirection.TopDown, leftWidth, width - leftWidth - 2, Color.White);
            foreach (var item in menu.RightPaneItems.Where(i => i.Visible))
                right.Controls.Add(ListRow(item, right.Width - 8));
            int height = Math.Max(Math.Max(Extent(left), Extent(right)), 120);
            left.Height = right.Height = height;
            var bottom = Pane(FlowDirection.RightToLeft, 0, width - 2, Color.FromArgb(220, 220, 220));
            bottom.Top = height;
            foreach (var item in menu.BottomPaneItems.Where(i => i.Visible))
                bottom.Controls.Add(MakeButton(item, ShownText(item), null, new Size(Measure(ShownText(item)) + 24, 26), false));
            bottom.Height = 32;
            panel.Controls.AddRange(new Control[] { left, right, bottom });
            panel.Size = new Size(width, height + bottom.Height + 2);
            var at = new Point(0, appButton.Height);
            for (Control c = appButton; c != null && c != host; c = c.Parent)
                at.Offset(c.Left, c.Top);
            panel.Location = at;
            menuPanel = panel;
            host.Controls.Add(panel);
            panel.BringToFront();
            Application.AddMessageFilter(filter);
        }

        public void CloseApplicationMenu()
        {
            var panel = menuPanel;
            if (panel == null) return;
            menuPanel = null;
            Application.RemoveMessageFilter(filter);
            panel.Visible = false;
            if (panel.IsHandleCreated) panel.BeginInvoke((Action)panel.Dispose); else panel.Dispose();
        }

        internal void MarkDirty()
        {
            dirty = true;
            if (initializing || queued || !IsHandleCreated) return;
            queued = true;
            BeginInvoke((Action)Flush);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { CloseApplicationMenu(); tips.Dispose(); }
            base.Dispose(disposing);
        }

        void Flush()
        {
            queued = false;
            if (!dirty || initializing) return;
            dirty = false;
            bool reopen = menuPanel != null;
            Build();
            if (reopen) ShowApplicationMenu();
        }

        void Build()
        {
            SuspendLayout();
            tips.RemoveAll();
            while (Controls.Count > 0) Controls[0].Dispose();
            var body = new FlowLayoutPanel { Name = "RibbonBody", Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(4, 3, 4, 3), BackColor = BodyColor };
            var strip = new FlowLayoutPanel { Name = "RibbonTabs", Dock = DockStyle.Top, Height = 26, WrapContents = false, Padding = new Padding(2, 1, 0, 0), BackColor = StripColor };
            Controls.Add(body);
            Controls.Add(strip);

            appButton = MakeButton(menu, menu.Text != "" ? menu.Text : "File", null, new Size(56, 24), false);
            appButton.Name = Key(menu, "ApplicationMenu");
            appButton.BackColor = Color.SteelBlue;
            appButton.ForeColor = Color.White;
            appButton.TextAlign = ContentAlignment.MiddleCenter;
            appButton.FlatAppearance.MouseOverBackColor = Color.DarkGray;
            strip.Controls.Add(appButton);
            var current = SelectedTab;
            foreach (var tab in Tabs.Where(t => t.Visible))
            {
                var header = MakeButton(tab, tab.Text, null, new Size(Measure(tab.Text) + 24, 24), false);
                header.TextAlign = ContentAlignment.MiddleCenter;
                header.FlatAppearance.MouseOverBackColor = Color.DarkGray;
                header.BackColor = tab == current ? BodyColor : StripColor;
                header.ForeColor = tab == current ? Color.Black : Color.White;
                strip.Controls.Add(header);
            }

            int groupHeight = Math.Max(Height - strip.Height - body.Padding.Vertical, 60);
            foreach (var group in current?.Groups.Where(g => g.Visible) ?? Enumerable.Empty<RibbonGroup>())
            {
                var box = new Panel { Name = Key(group, group.Text), Height = groupHeight, Margin = new Padding(0, 0, 4, 0), Tag = group };
                var row = new FlowLayoutPanel { Name = box.Name + "Items", Dock = DockStyle.Fill, WrapContents = false };
                foreach (var item in group.Items)
                    AddItem(row, item, new Size(0, groupHeight - 20), true, 0);
                box.Controls.Add(row);
                box.Controls.Add(new Label { Name = box.Name + "Caption", Text = group.Text, Dock = DockStyle.Bottom, Height = 17, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DimGray, UseMnemonic = false });
                box.Controls.Add(new Label { Dock = DockStyle.Right, Width = 1, BackColor = Color.Silver });
                box.Width = Math.Max(row.Controls.Cast<Control>().Sum(c => c.Width + c.Margin.Horizontal) + 4, Measure(group.Text) + 12);
                body.Controls.Add(box);
            }
            ResumeLayout(true);
        }

        // Adds the item's control (and a split button's visible sub-items after it) to the pane. A width of
        // 0 sizes the button to its text; large buttons show the image above the text.
        void AddItem(Control pane, RibbonItem item, Size size, bool large, int indent)
        {
            if (!item.Visible) return;
            string text = ShownText(item);
            if (item is RibbonSeparator || item is RibbonLabel)
            {
                pane.Controls.Add(new Label { Name = Key(item, text), Text = text, AutoSize = item is RibbonLabel, Height = 1, Width = size.Width, BackColor = item is RibbonLabel ? Color.Transparent : Color.Silver, Tag = item });
                return;
            }
            var s = new Size(size.Width > 0 ? size.Width - indent : Math.Min(Math.Max(Measure(text) + 14, 56), 120), size.Height - (indent > 0 ? 12 : 0));
            var button = MakeButton(item, text, item.LargeImage ?? item.SmallImage, s, large);
            button.Margin = new Padding(indent + 1, 1, 1, 1);
            pane.Controls.Add(button);
            var split = item as RibbonSplitButton;
            if (split != null)
                foreach (var sub in split.Items)
                    AddItem(pane, sub, size, large, large ? 0 : 20);
        }

        // A right-pane row: a separator line, a caption (AllowSelection false) or a clickable row showing
        // the row's label text and its toggle button's image.
        Control ListRow(RibbonItem item, int width)
        {
            var list = item as RibbonListItem;
            var parts = list != null ? list.Items.Where(i => i.Visible).ToList() : new System.Collections.Generic.List<RibbonItem> { item };
            string text = parts.OfType<RibbonLabel>().Select(l => l.Text).FirstOrDefault() ?? ShownText(item);
            if (parts.Any(p => p is RibbonSeparator))
                return new Label { Height = 1, Width = width, BackColor = Color.Silver, Margin = new Padding(3, 4, 3, 4), Tag = item };
            if (!item.AllowSelection)
                return new Label { Name = Key(item, text), Text = text, Width = width, Height = 22, Font = new Font(Font, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft, UseMnemonic = false, Tag = item };
            var image = parts.Select(p => p.SmallImage).FirstOrDefault(i => i != null) ?? item.SmallImage;
            var row = MakeButton(item, text, image, new Size(width, 24), false);
            row.TextImageRelation = TextImageRelation.Overlay;
            row.ImageAlign = ContentAlignment.MiddleRight;
            return row;
        }

        Button MakeButton(RibbonItem item, string text, Image image, Size size, bool large)
        {
            var button = new FocuslessButton
            {
                Name = Key(item, text), Text = text, AccessibleName = text, AccessibleDescription = item.ToolTip,
                Size = size, FlatStyle = FlatStyle.Flat, Enabled = item.Enabled, UseMnemonic = false, Tag = item,
                Image = Fit(image, large ? 32 : 24), Margin = new Padding(1),
                TextAlign = large ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft,
                ImageAlign = large ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft,
                TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText,
            };
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 228, 238);
            string tip = item.ToolTip != "" ? item.ToolTip : item.Description;
            if (tip != "") tips.SetToolTip(button, tip);
            button.Click += (s, e) => Activate(item, true);
            return button;
        }

        void Activate(RibbonItem item, bool deferred)
        {
            if (item == menu)
            {
                var now = DateTime.Now;
                bool twice = (now - lastAppClick).TotalMilliseconds < SystemInformation.DoubleClickTime;
                lastAppClick = twice ? DateTime.MinValue : now;
                if (IsApplicationMenuOpen) CloseApplicationMenu(); else ShowApplicationMenu();
                if (twice) menu.RaiseDoubleClick();
                return;
            }
            CloseApplicationMenu();
            if (item is RibbonTab)
                SelectedTab = (RibbonTab)item;
            else if (deferred && IsHandleCreated)
                BeginInvoke((Action)item.PerformClick);
            else
                item.PerformClick();
        }

        static FlowLayoutPanel Pane(FlowDirection direction, int left, int width, Color color)
        {
            return new FlowLayoutPanel { FlowDirection = direction, WrapContents = false, Left = left, Width = width, BackColor = color, Padding = new Padding(3) };
        }

        static int Extent(Control pane)
        {
            return pane.Controls.Cast<Control>().Sum(c => c.Height + c.Margin.Vertical) + pane.Padding.Vertical;
        }

        static string ShownText(RibbonItem item) { return item.Text != "" ? item.Text : item.ToolTip; }
        static string Key(RibbonItem item, string fallback) { return item.ID != "" ? item.ID : fallback; }
        int Measure(string text) { return TextRenderer.MeasureText(text ?? "", Font).Width; }

        static Image Fit(Image image, int max)
        {
            if (image == null || (image.Width <= max && image.Height <= max)) return image;
            return fitted.GetValue(image, i => new Bitmap(i, max * i.Width / Math.Max(i.Width, i.Height), max * i.Height / Math.Max(i.Width, i.Height)));
        }

        // Like the ribbon it stands in for, its tabs and buttons take no keyboard focus when clicked,
        // so the form's own keys still arrive after the ribbon rebuilds its controls.
        sealed class FocuslessButton : Button
        {
            public FocuslessButton() { SetStyle(ControlStyles.Selectable, false); }
        }

        // Closes the application menu when the mouse goes down anywhere but on it or its button.
        sealed class OutsideClickFilter : IMessageFilter
        {
            readonly C1Ribbon ribbon;
            public OutsideClickFilter(C1Ribbon ribbon) { this.ribbon = ribbon; }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != 0x201 && m.Msg != 0x204 || ribbon.menuPanel == null) return false;
                for (var c = Control.FromChildHandle(m.HWnd); c != null; c = c.Parent)
                    if (c == ribbon.menuPanel || c == ribbon.appButton) return false;
                ribbon.BeginInvoke((Action)ribbon.CloseApplicationMenu);
                return false;
            }
        }
    }

    /// <summary>The status bar, docked at the bottom of the form.</summary>
    public class C1StatusBar : Control, ISupportInitialize
    {
        public C1StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            BackColor = Color.FromArgb(55, 55, 55);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace C1.Win.C1SuperTooltip
{
    /// <summary>A label (the real one also renders HTML; here the text is shown as it is).</summary>
    public class C1SuperLabel : System.Windows.Forms.Label { }
}
