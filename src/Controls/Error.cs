/*
 * Builds a fixed screen with an error image and a message pointing the user to the connection test
 * in Client Settings. Its only behaviour is the back ribbon item, which asks navigation2 to
 * replace it.
 */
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
            ScreenFrame.Build(this, this.label4, this.panel1, this.label3, this.ribbonItem1, "Error", "Details", this.ribbonItem1_Click);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.picError);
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
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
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
