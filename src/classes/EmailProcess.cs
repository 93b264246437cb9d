/*
 * Copies the static SMTP fields into editable boxes when opened. Send writes the edited values
 * back to those fields and calls SMTP.SendMail. A failed send shows the exception message, plus
 * the inner one if present, and keeps the form open so the user can correct it and retry. A
 * successful send reports the recipient and closes the form. Closing by any route disposes
 * SMTP.Attachment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMRClient_V2.classes
{
    /// <summary>
    /// Shows the message the SMTP class holds, lets the user edit it and sends it with
    /// SMTP.SendMail.
    /// </summary>
    public class EmailProcess : Form
    {
        private TextBox txtTo;
        private TextBox txtFrom;
        private TextBox txtSubject;
        private TextBox txtBody;
        private Label lblAttachment;
        private Button btnSend;
        private Button btnCancel;

        public EmailProcess()
        {
            InitializeComponent();
            txtTo.Text = SMTP.RecipAddress;
            txtFrom.Text = SMTP.SenderAddress;
            txtSubject.Text = SMTP.Subject;
            txtBody.Text = SMTP.Body;
            // Shows "(none)" when there is no attachment, otherwise the attachment's Name.
            lblAttachment.Text = SMTP.Attachment == null ? "(none)" : SMTP.Attachment.Name;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // The static fields are overwritten before sending, so the edits stay in SMTP even
            // when the send fails.
            SMTP.RecipAddress = txtTo.Text;
            SMTP.SenderAddress = txtFrom.Text;
            SMTP.Subject = txtSubject.Text;
            SMTP.Body = txtBody.Text;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SMTP.SendMail();
            }
            catch (Exception ex)
            {
                // The cursor is reset before the error box appears. Returning here keeps the form
                // open for another try.
                Cursor.Current = Cursors.Default;
                MessageWindow.ShowBox("The email could not be sent.", ex.Message + (ex.InnerException == null ? "" : " " + ex.InnerException.Message), "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Error);
                return;
            }
            Cursor.Current = Cursors.Default;
            MessageWindow.ShowBox("The email was sent to " + SMTP.RecipAddress + ".", "", MessageBoxButtons.OK, MessageWindow.MessageBoxIcon.Information);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs after a successful send, Cancel, Escape (the CancelButton) or closing the window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The attachment holds its file open; the next export rewrites that file.
            if (SMTP.Attachment != null)
                SMTP.Attachment.Dispose();
            base.OnFormClosed(e);
        }

        private static Label AddLabel(Control parent, string text, int y)
        {
            // The 3-pixel offset lines the label text up with a text box placed at the same y.
            Label label = new Label { AutoSize = true, Location = new Point(12, y + 3), Text = text };
            parent.Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            this.txtTo = new TextBox();
            this.txtFrom = new TextBox();
            this.txtSubject = new TextBox();
            this.txtBody = new TextBox();
            this.lblAttachment = new Label();
            this.btnSend = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            AddLabel(this, "To:", 12);
            AddLabel(this, "From:", 40);
            AddLabel(this, "Subject:", 68);
            AddLabel(this, "Attachment:", 96);
            this.txtTo.Location = new Point(90, 12);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new Size(380, 20);
            this.txtTo.TabIndex = 0;
            this.txtFrom.Location = new Point(90, 40);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new Size(380, 20);
            this.txtFrom.TabIndex = 1;
            this.txtSubject.Location = new Point(90, 68);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new Size(380, 20);
            this.txtSubject.TabIndex = 2;
            this.lblAttachment.AutoEllipsis = true;
            this.lblAttachment.Location = new Point(90, 99);
            this.lblAttachment.Name = "lblAttachment";
            this.lblAttachment.Size = new Size(380, 18);
            this.txtBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBody.Location = new Point(12, 124);
            this.txtBody.Multiline = true;
            this.txtBody.Name = "txtBody";
            this.txtBody.ScrollBars = ScrollBars.Vertical;
            this.txtBody.Size = new Size(458, 180);
            this.txtBody.TabIndex = 3;
            this.btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSend.Location = new Point(314, 314);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(75, 23);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(395, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(482, 349);
            this.Controls.Add(this.txtTo);
            this.Controls.Add(this.txtFrom);
            this.Controls.Add(this.txtSubject);
            this.Controls.Add(this.lblAttachment);
            this.Controls.Add(this.txtBody);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "EmailProcess";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Send Email";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
