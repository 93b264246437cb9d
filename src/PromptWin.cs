/*
 * Shows a small modal dialog that asks for one line of text and returns whether OK was chosen,
 * together with the text. Show fills in the prompt, title and default text and shows the dialog
 * over the active form. Afterwards it waits briefly for that form to become active again. An
 * optional validator, called on OK, can keep the dialog open with a message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2
{
    public class InputBoxResult
    {
        public bool OK;
        public string Text;
    }

    public class InputBoxValidatingArgs : EventArgs
    {
        public string Text;
        /// <summary>
        /// The validator sets this to true to refuse the text; Message is then shown under the
        /// input box.
        /// </summary>
        public bool Cancel;
        public string Message;
    }

    public delegate void InputBoxValidatingHandler(object sender, InputBoxValidatingArgs e);

    /// <summary>
    /// Asks for one line of text. The validator runs on OK; when it sets Cancel the dialog stays
    /// open and shows its Message in red.
    /// </summary>
    public class PromptWin : Form
    {
        private Label lblPrompt;
        private TextBox txtInput;
        private Label lblMessage;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// When this is null, any text is accepted on OK.
        /// </summary>
        private InputBoxValidatingHandler validator;

        public PromptWin()
        {
            InitializeComponent();
        }

        public static InputBoxResult Show(string prompt, string title, string defaultText, InputBoxValidatingHandler validator)
        {
            using (PromptWin win = new PromptWin())
            {
                win.Text = title;
                win.lblPrompt.Text = prompt;
                win.txtInput.Text = defaultText;
                win.validator = validator;
                Form owner = Form.ActiveForm;
                // This is false for the Cancel button, the Escape key or closing the window.
                bool ok = win.ShowDialog(owner) == DialogResult.OK;
                // Callers use Form.ActiveForm next; Mono sets it only once the window manager
                // has activated the owner again.
                if (owner != null)
                {
                    owner.Activate();
                    // Waits at most 100 rounds of 10 ms each, about one second plus event
                    // handling, and stops as soon as the owner is active.
                    for (int i = 0; i < 100 && Form.ActiveForm != owner; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }
                // Cancelled input is returned as an empty string, not as the typed text.
                return new InputBoxResult { OK = ok, Text = ok ? win.txtInput.Text : "" };
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            InputBoxValidatingArgs args = new InputBoxValidatingArgs { Text = txtInput.Text };
            if (validator != null)
                validator(this, args);
            if (args.Cancel)
            {
                lblMessage.Text = args.Message;
                lblMessage.Visible = true;
                txtInput.Focus();
                return;
            }
            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.txtInput = new TextBox();
            this.lblMessage = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(340, 56);
            this.txtInput.Location = new Point(12, 70);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new Size(340, 20);
            this.txtInput.TabIndex = 0;
            this.lblMessage.ForeColor = Color.Red;
            this.lblMessage.Location = new Point(12, 95);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(340, 18);
            this.lblMessage.Visible = false;
            this.btnOK.Location = new Point(196, 118);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(277, 118);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(364, 152);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptWin";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
