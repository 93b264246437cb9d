using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// The frame the task screens share, laid out as BackOffice lays out its own: a title at the
    /// top left and, below it, a bordered panel with a grey header, a close button at the right of
    /// the header and large buttons along the bottom.
    /// </summary>
    internal static class ScreenFrame
    {
        /// <summary>
        /// Sets up the title, the panel, its header and close button and adds them to the screen.
        /// Call it before the screen puts its own controls in the panel, so they are anchored to
        /// the panel's full size.
        /// </summary>
        public static void Build(UserControl screen, Label title, Panel panel, Label header, mRibbon.RibbonItem close, string titleText, string headerText, EventHandler closeClick)
        {
            SetTitle(title, titleText);
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel.BackColor = Color.WhiteSmoke;
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.Location = new Point(14, 54);
            panel.Name = "panel1";
            panel.Size = new Size(637, 391);
            close.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            close.BackColor = Color.Silver;
            close.Cursor = Cursors.Hand;
            close.Image = Properties.Resources.Close_Window;
            close.Location = new Point(606, 0);
            close.Name = "ribbonItem1";
            close.Size = new Size(29, 29);
            close.TabStop = false;
            close.Click += closeClick;
            header.BackColor = Color.Silver;
            header.Dock = DockStyle.Top;
            header.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            header.Name = "label3";
            header.Size = new Size(635, 29);
            header.Text = headerText;
            header.TextAlign = ContentAlignment.MiddleLeft;
            // The close button goes in first, so it stays in front of the header it sits on.
            panel.Controls.Add(close);
            panel.Controls.Add(header);
            screen.Controls.Add(title);
            screen.Controls.Add(panel);
        }

        /// <summary>Makes <paramref name="title"/> the large grey heading at the top left of a screen.</summary>
        public static void SetTitle(Label title, string text)
        {
            title.AutoSize = true;
            title.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            title.ForeColor = Color.FromArgb(64, 64, 64);
            title.Location = new Point(8, 12);
            title.Name = "label4";
            title.Text = text;
        }

        /// <summary>
        /// Puts <paramref name="input"/> on row <paramref name="row"/> of a settings panel, with its
        /// caption at the left.
        /// </summary>
        public static T AddField<T>(Panel panel, string caption, T input, string name, int row, int width) where T : Control
        {
            var label = new Label();
            label.AutoSize = true;
            label.Location = new Point(6, 10 + row * 26);
            label.Name = "lbl_" + name;
            label.Text = caption;
            input.Location = new Point(143, 7 + row * 26);
            input.Name = name;
            input.Size = new Size(width, 21);
            input.TabIndex = row;
            panel.Controls.Add(label);
            panel.Controls.Add(input);
            return input;
        }

        /// <summary>Makes <paramref name="grid"/> a read-only list that selects whole rows and grows with the panel.</summary>
        public static void SetListGrid(DataGridView grid, string name, Point location, Size size)
        {
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.ReadOnly = true;
            grid.RowHeadersVisible = false;
            grid.BackgroundColor = Color.White;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.Location = location;
            grid.Name = name;
            grid.Size = size;
        }

        /// <summary>Adds a large button, its image above its text, at <paramref name="x"/> along the bottom of the panel.</summary>
        public static mRibbon.RibbonButton AddButton(Panel panel, string name, string text, Image image, int x, EventHandler click)
        {
            var button = new mRibbon.RibbonButton();
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button.Image = image;
            button.ImageAlign = ContentAlignment.TopCenter;
            button.Location = new Point(x, 304);
            button.Name = name;
            button.Padding = new Padding(2);
            button.Size = new Size(78, 72);
            button.Text = text;
            button.TextAlign = ContentAlignment.BottomCenter;
            button.Click += click;
            panel.Controls.Add(button);
            return button;
        }
    }
}
