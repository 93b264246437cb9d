// Stand-in for the Glass library's GlassButton: a plain WinForms button whose GlowColor lights it on hover.
using System.Drawing;
using System.Windows.Forms;

namespace Glass
{
    public class GlassButton : Button
    {
        public GlassButton()
        {
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.Black;
            ForeColor = Color.White;
            GlowColor = Color.White;
        }

        /// <summary>Colour of the border, and of the face while the mouse is over the button.</summary>
        public Color GlowColor
        {
            get { return FlatAppearance.MouseOverBackColor; }
            set { FlatAppearance.MouseOverBackColor = value; FlatAppearance.BorderColor = value; }
        }
    }
}
