using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VMRClient_V2
{
    /// <summary>
    /// Borderless start-up window with the program's name and version.
    /// </summary>
    public class SplashScreen : Form
    {
        private Label lblProduct;
        private Label lblVersion;

        public SplashScreen()
        {
            InitializeComponent();
            Assembly asm = Assembly.GetExecutingAssembly();
            lblProduct.Text = AboutBox1.Attribute<AssemblyProductAttribute>(asm, a => a.Product);
            lblVersion.Text = "Version " + asm.GetName().Version;
        }

        /// <summary>
        /// Closes itself after two seconds, before Form1 aborts the splash thread (after three):
        /// under Mono a window whose thread is aborted stays on screen.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Timer timer = new Timer { Interval = 2000 };
            // Stopping the timer first keeps Tick from firing again while the form closes.
            timer.Tick += (s, a) => { timer.Stop(); Close(); };
            timer.Start();
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.SuspendLayout();
            this.lblProduct.Font = new Font("Calibri", 26F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblProduct.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblProduct.Location = new Point(20, 60);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new Size(400, 50);
            this.lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            this.lblVersion.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = Color.Gray;
            this.lblVersion.Location = new Point(20, 115);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(400, 24);
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(440, 200);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
