// Stand-in for the maker's VMRMAPI library (VMRMAPIMessage: GetProfile, SendMail). Instead of handing the
// message to a mail client it writes it, with a copy of the attachment, to a new folder under the outbox
// folder named by the MAPI_OUTBOX environment variable (default: "outbox" under the current directory).
using System;
using System.IO;

namespace VMRMAPI
{
    public class VMRMAPIMessage
    {
        /// <summary>The mail profile to send with: the user's name, else "Default".</summary>
        public string GetProfile()
        {
            string user = Environment.UserName;
            return string.IsNullOrEmpty(user) ? "Default" : user;
        }

        /// <summary>
        /// Writes message.txt (Profile, To, Subject, Attachment and Interactive lines, a blank line, then
        /// the body) and a copy of file into outbox/yyyyMMdd-HHmmss-fff-xxxxxxxx/. Throws
        /// FileNotFoundException when file is given but missing. Returns the folder.
        /// </summary>
        public string SendMail(string profile, string to, string subject, string body, string file, bool interactive)
        {
            if (!string.IsNullOrEmpty(file) && !File.Exists(file))
                throw new FileNotFoundException("Attachment not found", file);
            string outbox = Environment.GetEnvironmentVariable("MAPI_OUTBOX");
            if (string.IsNullOrEmpty(outbox))
                outbox = Path.Combine(Environment.CurrentDirectory, "outbox");
            string dir = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            string name = string.IsNullOrEmpty(file) ? "" : Path.GetFileName(file);
            File.WriteAllText(Path.Combine(dir, "message.txt"),
                "Profile: " + profile + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nAttachment: " + name +
                "\r\nInteractive: " + interactive + "\r\n\r\n" + body + "\r\n");
            if (name != "")
                File.Copy(file, Path.Combine(dir, name), true);
            return dir;
        }
    }
}
