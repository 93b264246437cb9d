using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2.Controls
{
    /// <summary>
    /// Shown in place of a screen that could not be built, for instance when the database cannot
    /// be reached. Its close button returns to the home view.
    /// </summary>
    public class Error : UserControl
    {
        private Label label4;
        private Panel panel1;
        private Label label3;
        private Label lblMessage;
        private PictureBox picError;
        private mRibbon.RibbonItem ribbonItem1;

        public Error()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.panel1 = new Panel();
            this.label3 = new Label();
            this.lblMessage = new Label();
            this.picError = new PictureBox();
            this.ribbonItem1 = new mRibbon.RibbonItem();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.ribbonItem1)).BeginInit();
            ((ISupportInitialize)(this.picError)).BeginInit();
            this.SuspendLayout();
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Calibri", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(64, 64, 64);
            this.label4.Location = new Point(8, 12);
            this.label4.Name = "label4";
            this.label4.Text = "Error";
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.picError);
            this.panel1.Controls.Add(this.ribbonItem1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new Point(14, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(637, 391);
            this.picError.Image = Properties.Resources.Error_large;
            this.picError.Location = new Point(10, 40);
            this.picError.Name = "picError";
            this.picError.Size = new Size(64, 64);
            this.picError.SizeMode = PictureBoxSizeMode.Zoom;
            this.lblMessage.Location = new Point(84, 40);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(500, 64);
            this.lblMessage.Text = "This view could not be loaded. Please check the connection to the VMR database " +
                "(Client Settings, Test Connection) and try again.";
            this.ribbonItem1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ribbonItem1.BackColor = Color.Silver;
            this.ribbonItem1.Cursor = Cursors.Hand;
            this.ribbonItem1.Image = Properties.Resources.Close_Window;
            this.ribbonItem1.Location = new Point(606, 0);
            this.ribbonItem1.Margin = new Padding(0);
            this.ribbonItem1.Name = "ribbonItem1";
            this.ribbonItem1.Size = new Size(29, 29);
            this.ribbonItem1.TabStop = false;
            this.ribbonItem1.Click += new EventHandler(this.ribbonItem1_Click);
            this.label3.BackColor = Color.Silver;
            this.label3.Dock = DockStyle.Top;
            this.label3.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Name = "label3";
            this.label3.Size = new Size(635, 29);
            this.label3.Text = "Details";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel1);
            this.Name = "Error";
            this.Size = new Size(659, 457);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.ribbonItem1)).EndInit();
            ((ISupportInitialize)(this.picError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ribbonItem1_Click(object sender, EventArgs e)
        {
            navigation2.ShowInPlaceOf(this);
        }
    }
}
