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
