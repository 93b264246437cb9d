/*
 * Holds one shared set of mail fields in static properties, which callers fill before calling
 * SendMail. SendMail builds a single message and sends it through SmtpClient. The server, username
 * and password for the send come from application settings. Because the fields are static, values
 * set for one send remain for the next unless they are overwritten.
 */
using System.Timers;
using System.Net;
using System.Net.Mail;

namespace VMRClient_V2.classes
{
    /// <summary>
    /// It is abstract and has only static members, so it is used through the type and never
    /// instantiated.
    /// </summary>
    public abstract class SMTP
    {
        //VARIABLES+PROPERTIES
        private static string msSMTPServer;
        private static string msSenderAddress;
        private static string msRecipAddress;
        private static string msSubject;
        private static string msBody;
        /// <summary>
        /// Held by reference and reused; SendMail rewinds its stream before each send.
        /// </summary>
        private static System.Net.Mail.Attachment msAttachment;

        public static string SMTPServer
        {
            set { msSMTPServer = value; }
            get { return msSMTPServer; }
        }

        public static string SenderAddress
        {
            set { msSenderAddress = value; }
            get { return msSenderAddress; }
        }

        public static string RecipAddress
        {
            set { msRecipAddress = value; }
            get { return msRecipAddress; }
        }

        public static string Subject
        {
            set { msSubject = value; }
            get { return msSubject; }
        }

        public static string Body
        {
            set { msBody = value; }
            get { return msBody; }
        }

        public static System.Net.Mail.Attachment Attachment
        {
            set { msAttachment = value; }
            get { return msAttachment; }
        }

        public static void SendMail()
        {
            System.Net.Mail.SmtpClient sc = new System.Net.Mail.SmtpClient(VMRClient_V2.Properties.Settings.Default.SMTPServer);
            System.Net.NetworkCredential cred = new NetworkCredential(VMRClient_V2.Properties.Settings.Default.SMTPUsername, VMRClient_V2.Properties.Settings.Default.SMTPPassword);
            // Turned off so that the username and password from settings are sent instead of the
            // current Windows account's credentials.
            sc.UseDefaultCredentials = false;
            sc.Credentials = cred;

            // The MailMessage constructor throws if either address is null, empty or not a valid
            // mail address.
            MailMessage mail = new MailMessage(SenderAddress, RecipAddress);

            // Asks the server for a delivery notice when delivery succeeds.
            mail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
            mail.Subject = Subject;
            mail.Body = Body;
            // The attachment is added only when set. Without one, the message is sent with body
            // text only. It is read from the start, so a second send carries it whole; the
            // caller that made it disposes it.
            if (Attachment != null)
            {
                Attachment.ContentStream.Position = 0;
                mail.Attachments.Add(Attachment);
            }

            // Disposes the client once Send returns or throws.
            using (sc)
            {
                sc.Send(mail);
            }
        }

        public static void ShowDialog()
        {
            var em = new VMRClient_V2.classes.EmailProcess();
            em.ShowDialog();
        }
    }
}
