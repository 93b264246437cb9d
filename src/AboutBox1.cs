/*
 * Builds a fixed-size About dialog and, once InitializeComponent has created the labels, fills
 * them from the running assembly's attributes and version. The generic Attribute helper reads one
 * attribute type from the assembly and projects a single string from it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Shows the product, version, copyright and description of the assembly.
    /// </summary>
    public class AboutBox1 : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private TextBox textBoxDescription;
        private Button okButton;

        public AboutBox1()
        {
            InitializeComponent();
            Assembly asm = Assembly.GetExecutingAssembly();
            this.Text = "About " + Attribute<AssemblyTitleAttribute>(asm, a => a.Title);
            labelProductName.Text = Attribute<AssemblyProductAttribute>(asm, a => a.Product);
            labelVersion.Text = "Version " + asm.GetName().Version;
            labelCopyright.Text = Attribute<AssemblyCopyrightAttribute>(asm, a => a.Copyright);
            textBoxDescription.Text = Attribute<AssemblyDescriptionAttribute>(asm, a => a.Description);
        }

        /// <summary>
        /// Returns an empty string when the assembly has no attribute of type T; otherwise it
        /// projects the first one found. Inherit is false, so only attributes declared on the
        /// assembly itself count.
        /// </summary>
        internal static string Attribute<T>(Assembly asm, Func<T, string> value) where T : Attribute
        {
            object[] found = asm.GetCustomAttributes(typeof(T), false);
            return found.Length == 0 ? "" : value((T)found[0]);
        }

        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.textBoxDescription = new TextBox();
            this.okButton = new Button();
            this.SuspendLayout();
            this.labelProductName.Font = new Font("Calibri", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelProductName.Location = new Point(12, 9);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new Size(390, 26);
            this.labelVersion.Location = new Point(12, 40);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(390, 18);
            this.labelCopyright.Location = new Point(12, 62);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new Size(390, 18);
            this.textBoxDescription.Location = new Point(12, 88);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.ScrollBars = ScrollBars.Vertical;
            this.textBoxDescription.Size = new Size(390, 90);
            this.textBoxDescription.TabStop = false;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(327, 188);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "&OK";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(414, 222);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox1";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
