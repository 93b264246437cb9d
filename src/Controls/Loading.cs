/*
 * Builds a placeholder the size of the standard screens, with one label that fills it and centres
 * the text Loading... in large grey type. The label is set up directly in the constructor, and the
 * control has no behaviour of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2.Controls
{
    /// <summary>A "Loading..." placeholder for panel1 while a view is being built.</summary>
    public class Loading : UserControl
    {
        private Label lblLoading;

        public Loading()
        {
            lblLoading = new Label();
            lblLoading.Dock = DockStyle.Fill;
            lblLoading.Font = new Font("Calibri", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblLoading.ForeColor = Color.FromArgb(64, 64, 64);
            lblLoading.Name = "lblLoading";
            lblLoading.Text = "Loading...";
            lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblLoading);
            Name = "Loading";
            Size = new Size(659, 457);
        }
    }
}
