/*
 * Builds, entirely in its constructor, a 200×60 borderless window that stays on top, has no
 * taskbar entry and is centered on the screen. One bordered label fills it with "Loading..." in
 * 14-point Calibri. It has no close control of its own, so the code that shows it must also close
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>A small borderless "Loading..." window in the middle of the screen (Matrix.ShowLoading).</summary>
    public class winLoading : Form
    {
        private Label lblLoading;

        public winLoading()
        {
            lblLoading = new Label();
            lblLoading.BorderStyle = BorderStyle.FixedSingle;
            // Filling the client area lets the label's single border act as the window's outline,
            // since the form has no border.
            lblLoading.Dock = DockStyle.Fill;
            lblLoading.Font = new Font("Calibri", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblLoading.ForeColor = Color.FromArgb(64, 64, 64);
            lblLoading.Name = "lblLoading";
            lblLoading.Text = "Loading...";
            lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblLoading);
            BackColor = Color.WhiteSmoke;
            ClientSize = new Size(200, 60);
            FormBorderStyle = FormBorderStyle.None;
            Name = "winLoading";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Loading...";
            TopMost = true;
        }
    }
}
