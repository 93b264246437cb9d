using System;
using System.Drawing;
using System.Windows.Forms;
using Glass;

namespace VMRClient_V2
{
    public partial class MessageWindow : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Static so the static click handlers can reach the form. Each ShowBox call replaces it,
        /// so ViewError always acts on the most recently created dialog.
        /// </summary>
        private static MessageWindow newWindow;
        /// <summary>
        /// Reset to Cancel before each dialog, written by buttonClick and read once ShowDialog
        /// returns.
        /// </summary>
        private static DialogResult ReturnValue;


        public MessageWindow()
        {
            InitializeComponent();
        }

        internal static DialogResult ShowBox(string MessageText, string Caption, MessageBoxButtons messageBoxButtons,
            MessageBoxIcon icon)
        {
            newWindow = new MessageWindow();
            newWindow.Text = Caption;
            newWindow.Label1.Text = MessageText;
            //create buttons based off of the messageBoxButtons supplied in the constructor.
            switch (messageBoxButtons)
            {
                // Any value other than OK, OKCancel or YesNo adds no buttons.
                case MessageBoxButtons.OK:
                    var okButton = new GlassButton
                    {
                        DialogResult = DialogResult.OK,
                        Text = "OK",
                        GlowColor = Color.Orange
                    };
                    okButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(okButton);
                    break;
                case MessageBoxButtons.OKCancel:
                    var acceptButton = new GlassButton
                    {
                        DialogResult = DialogResult.OK,
                        Text = "OK",
                        GlowColor = Color.Orange
                    };
                    acceptButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(acceptButton);
                    // The panel flows right to left, so child index 0 sits rightmost. After both
                    // SetChildIndex calls, Cancel (index 0) is at the right edge and OK (index 1)
                    // is to its left. The same order holds for Yes and No below.
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(acceptButton, 1);
                    var cancelButton = new GlassButton
                    {
                        DialogResult = DialogResult.Cancel,
                        Text = "Cancel",
                        GlowColor = Color.Orange
                    };
                    cancelButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(cancelButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(cancelButton, 0);
                    break;
                case MessageBoxButtons.YesNo:
                    var yesButton = new GlassButton
                    {
                        DialogResult = DialogResult.Yes,
                        Text = "Yes",
                        GlowColor = Color.Orange
                    };
                    yesButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(yesButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(yesButton, 1);
                    var noButton = new GlassButton
                    {
                        DialogResult = DialogResult.No,
                        Text = "No",
                        GlowColor = Color.Orange
                    };
                    noButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(noButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(noButton, 0);
                    break;
            }

            //pick the correct image for the icon
            switch (icon)
            {
                // Because of the shared values, Hand and Stop match the Error case and Asterisk
                // matches Information. None, Exclamation and Warning fall through to the default
                // Error image.
                case MessageBoxIcon.Information:
                    newWindow.pictureBox1.Image = Properties.Resources.Info;
                    break;
                case MessageBoxIcon.Error:
                    newWindow.pictureBox1.Image = Properties.Resources.Error_large;
                    break;
                case MessageBoxIcon.Question:
                    newWindow.pictureBox1.Image = Properties.Resources.Help_and_Support;
                    break;
                case MessageBoxIcon.ConectionSuccessful:
                    newWindow.pictureBox1.Image = Properties.Resources.Database_connected;
                    break;
                case MessageBoxIcon.ConnectionError:
                    newWindow.pictureBox1.Image = Properties.Resources.Database_error;
                    break;
                default:
                    newWindow.pictureBox1.Image = Properties.Resources.Error_large;
                    break;
            }

            //display the form. Closing it by the close box, without a button, gives Cancel.
            ReturnValue = DialogResult.Cancel;
            Image image = newWindow.pictureBox1.Image;
            newWindow.ShowDialog();
            newWindow.Dispose();
            image.Dispose();
            return ReturnValue;
        }

        internal static DialogResult ShowBox(string MessageText, string ErrorMessage, string Caption, MessageBoxButtons messageBoxButtons,
            MessageBoxIcon icon)
        {
            newWindow = new MessageWindow();
            newWindow.Text = Caption;
            newWindow.Label1.Text = MessageText;
            newWindow.Label2.Text = ErrorMessage;
            // Both buttons are created up front, but only the OK case adds them to the panel.
            var okButton = new GlassButton();
            var errorButton = new GlassButton();
            //create buttons based off of the messageBoxButtons supplied in the constructor.
            switch (messageBoxButtons)
            {
                // Only this case adds the View Error button. With OKCancel or YesNo, Label2 holds
                // ErrorMessage but stays hidden. View Error has no DialogResult and is wired to
                // ViewError rather than buttonClick, so it enlarges the window without setting
                // ReturnValue.
                case MessageBoxButtons.OK:
                    errorButton.Text = "View Error";
                    errorButton.GlowColor = Color.Orange;
                    errorButton.Click += ViewError;
                    newWindow.flowLayoutPanel1.Controls.Add(errorButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(errorButton, 1);

                    okButton.DialogResult = DialogResult.OK;
                    okButton.Text = "OK";
                    okButton.GlowColor = Color.Orange;
                    okButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(okButton);
                    // OK takes index 0 and so sits rightmost, with View Error to its left.
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(okButton, 0);
                    break;
                case MessageBoxButtons.OKCancel:
                    var acceptButton = new GlassButton();
                    acceptButton.DialogResult = DialogResult.OK;
                    acceptButton.Text = "OK";
                    acceptButton.GlowColor = Color.Orange;
                    acceptButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(acceptButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(acceptButton, 1);
                    var cancelButton = new GlassButton();
                    cancelButton.DialogResult = DialogResult.Cancel;
                    cancelButton.Text = "Cancel";
                    cancelButton.GlowColor = Color.Orange;
                    cancelButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(cancelButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(cancelButton, 0);
                    break;
                case MessageBoxButtons.YesNo:
                    var yesButton = new GlassButton();
                    yesButton.DialogResult = DialogResult.Yes;
                    yesButton.Text = "Yes";
                    yesButton.GlowColor = Color.Orange;
                    yesButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(yesButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(yesButton, 1);
                    var noButton = new GlassButton();
                    noButton.DialogResult = DialogResult.No;
                    noButton.Text = "No";
                    noButton.GlowColor = Color.Orange;
                    noButton.Click += buttonClick;
                    newWindow.flowLayoutPanel1.Controls.Add(noButton);
                    newWindow.flowLayoutPanel1.Controls.SetChildIndex(noButton, 0);
                    break;
            }

            //pick the correct image for the icon
            switch (icon)
            {
                // Same mapping as in the first overload; keep the two switches in step.
                case MessageBoxIcon.Information:
                    newWindow.pictureBox1.Image = Properties.Resources.Info;
                    break;
                case MessageBoxIcon.Error:
                    newWindow.pictureBox1.Image = Properties.Resources.Error_large;
                    break;
                case MessageBoxIcon.Question:
                    newWindow.pictureBox1.Image = Properties.Resources.Help_and_Support;
                    break;
                case MessageBoxIcon.ConectionSuccessful:
                    newWindow.pictureBox1.Image = Properties.Resources.Database_connected;
                    break;
                case MessageBoxIcon.ConnectionError:
                    newWindow.pictureBox1.Image = Properties.Resources.Database_error;
                    break;
                default:
                    newWindow.pictureBox1.Image = Properties.Resources.Error_large;
                    break;
            }

            //display the form. Closing it by the close box, without a button, gives Cancel.
            ReturnValue = DialogResult.Cancel;
            Image image = newWindow.pictureBox1.Image;
            newWindow.ShowDialog();
            newWindow.Dispose();
            image.Dispose();
            return ReturnValue;
        }

        private static void buttonClick(object sender, EventArgs e)
        {
            // Only GlassButtons subscribe to this handler, so the cast holds. The button's
            // DialogResult becomes the value ShowBox returns.
            ReturnValue = ((GlassButton)sender).DialogResult;
        }

        /// <summary>
        /// Sets an absolute height, so clicking View Error again changes nothing further.
        /// </summary>
        private static void ViewError(object sender, EventArgs e)
        {
            // flowLayoutPanel1 is anchored to the bottom, so it moves down as far as the window
            // grows. That clears the space Label2 needs, which runs from y 61 to 156 in client
            // coordinates.
            newWindow.Height = 245;
            newWindow.Label2.Visible = true;
        }

        /// <summary>
        /// Inside this class this enum hides System.Windows.Forms.MessageBoxIcon, so both ShowBox
        /// overloads take this type and outside callers name it MessageWindow.MessageBoxIcon.
        /// Aliases share values: Error, Hand and Stop are all 0x10, Warning equals Exclamation and
        /// Asterisk equals Information. ConnectionError is 0x40 + 4 = 0x44 and ConectionSuccessful
        /// is 0x45, which keeps them clear of the other values.
        /// </summary>
        public enum MessageBoxIcon
        {
            /// <summary>
            ///     The message box contains no symbols.
            /// </summary>
            None = 0,

            /// <summary>
            ///     The message box contains a symbol consisting of a white X in a circle with a red background.
            /// </summary>
            Error = Hand,

            /// <summary>
            ///     The message box contains a symbol consisting of white X in a circle with a red background.
            /// </summary>
            Hand = 0x10,

            /// <summary>
            ///     The message box contains a symbol consisting of white X in a circle with a red background.
            /// </summary>
            Stop = 0x10,

            /// <summary>
            ///     The message box contains a symbol consisting of a question mark in a circle.
            /// </summary>
            Question = 0x20,

            /// <summary>
            ///     The message box contains a symbol consisting of an exclamation point in a triangle with a yellow background.
            /// </summary>
            Exclamation = 0x30,

            /// <summary>
            ///     The message box contains a symbol consisting of an exclamation point in a triangle with a yellow background.
            /// </summary>
            Warning = Exclamation,

            /// <summary>
            ///     The message box contains a symbol consisting of a lowercase letter i in a circle.
            /// </summary>
            Information = 0x40,

            /// <summary>
            ///     The message box contains a symbol consisting of a lowercase letter i in a circle.
            /// </summary>
            Asterisk = Information,

            /// <summary>
            ///     The message box icon shows a Database connection error.
            /// </summary>
            ConnectionError = Asterisk + 4,

            /// <summary>
            ///     The message box icon shows a successful Database connection.
            /// </summary>
            ConectionSuccessful = Asterisk + 5,
        }

        
    }
}
