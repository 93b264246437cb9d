using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2.Controls
{
    /// <summary>
    /// Home view: a heading and one button that opens the create-batch screen on the hosting Form1.
    /// </summary>
    public class navigation2 : UserControl
    {
        private Label label4;
        private Label label1;
        private mRibbon.RibbonButton btnCreate;

        public navigation2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the home view in place of a screen that is closed: the screen is disposed and Main
        /// Menu is pressed.
        /// </summary>
        internal static void ShowInPlaceOf(Control screen)
        {
            var cb = new navigation2();
            cb.Visible = true;
            cb.Dock = DockStyle.Fill;
            // The navigation control must be added before Dispose, because disposing removes the
            // screen from Parent.
            screen.Parent.Controls.Add(cb);
            GC.Collect();
            screen.Dispose();
            classes.Matrix.HighlightButton("ribbonButton9");
        }

        /// <summary>
        /// Closes a settings screen from its close button: unless its changes were saved, the user
        /// is asked first.
        /// </summary>
        internal static void CloseSettings(Control screen, bool settingsSaved)
        {
            if (!settingsSaved)
            {
                DialogResult dlgresult = MessageWindow.ShowBox("Please make sure you have saved any changes made to " + "\n" + "the settings. Are you sure you wish to continue?", "", MessageBoxButtons.YesNo, MessageWindow.MessageBoxIcon.Exclamation);
                if (dlgresult != DialogResult.Yes)
                {
                    return;
                }
            }
            ShowInPlaceOf(screen);
        }

        private void InitializeComponent()
        {
            this.label4 = new Label();
            this.label1 = new Label();
            this.btnCreate = new mRibbon.RibbonButton();
            this.SuspendLayout();
            ScreenFrame.SetTitle(this.label4, "Main Menu");
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 54);
            this.label1.Name = "label1";
            this.label1.Text = "Choose a task from the left or from the ribbon, or start here:";
            //
            // btnCreate
            //
            this.btnCreate.Image = Properties.Resources.New_Database;
            this.btnCreate.ImageAlign = ContentAlignment.TopCenter;
            this.btnCreate.IsFlat = false;
            this.btnCreate.Location = new Point(14, 80);
            this.btnCreate.Margin = new Padding(1);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Padding = new Padding(2);
            this.btnCreate.Size = new Size(78, 72);
            this.btnCreate.TabIndex = 1;
            this.btnCreate.Text = "Create " + Properties.Settings.Default.BatchDesc;
            this.btnCreate.TextAlign = ContentAlignment.BottomCenter;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            //
            // navigation2
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCreate);
            this.Name = "navigation2";
            this.Size = new Size(659, 457);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            (FindForm() as Form1)?.CreateAddDataWindow(sender);
        }
    }
}
