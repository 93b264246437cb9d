/*
 * Builds a Simple MAPI message from a subject, a body and the public Recipients and Files lists.
 * It calls MAPISendMail with the dialog and logon flags, so the user sees the mail client's
 * compose window. ShowDialog runs Send on a new STA thread and blocks until it ends, then rethrows
 * any failure on the caller's thread. Send copies recipients and files into unmanaged arrays and
 * frees them in a finally block, whether the call returns or throws. The lists must be filled
 * before ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using MAPI;

namespace VMRClient_V2.classes
{
    /// <summary>
    /// A message handed to the mail client through Simple MAPI, which shows its compose dialog.
    /// </summary>
    public class MapiMailMessage
    {
        public List<string> Recipients = new List<string>();
        public List<string> Files = new List<string>();
        private string subject;
        private string body;

        public MapiMailMessage(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        /// <summary>
        /// Sends on an STA thread, as MAPI requires, and waits for it. A MAPI error other than the
        /// user cancelling is thrown, as is an exception of the sending thread.
        /// </summary>
        public void ShowDialog()
        {
            int result = 0;
            Exception error = null;
            // The exception is captured rather than left to escape, because an unhandled exception
            // on a thread ends the process instead of reaching the caller.
            Thread t = new Thread(() => { try { result = Send(); } catch (Exception ex) { error = ex; } });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Blocks the calling thread until the compose dialog is closed.
            t.Join();
            if (error != null)
                throw error;
            // 0 and 1 both pass. For example, the user closing the compose window returns 1 and
            // raises nothing.
            if (result != Mapi32.SUCCESS_SUCCESS && result != Mapi32.MAPI_USER_ABORT)
                throw new InvalidOperationException("MAPISendMail failed with error " + result);
        }

        private int Send()
        {
            MapiMessage msg = new MapiMessage { lpszSubject = subject, lpszNoteText = body };
            msg.nRecipCount = Recipients.Count;
            // Each address serves as the display name and, prefixed, as the address: "a@b" becomes
            // "SMTP:a@b".
            msg.lpRecips = ToArray(Recipients, a => new MapiRecipDesc { ulRecipClass = Mapi32.MAPI_TO, lpszName = a, lpszAddress = "SMTP:" + a });
            msg.nFileCount = Files.Count;
            // nPosition -1 leaves attachment placement to the client. Only the file name, without
            // its directory, is shown.
            msg.lpFiles = ToArray(Files, f => new MapiFileDesc { nPosition = -1, lpszPathName = f, lpszFileName = Path.GetFileName(f) });
            try
            {
                return Mapi32.MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, Mapi32.MAPI_DIALOG | Mapi32.MAPI_LOGON_UI, 0);
            }
            finally
            {
                Free<MapiRecipDesc>(msg.lpRecips, Recipients.Count);
                Free<MapiFileDesc>(msg.lpFiles, Files.Count);
            }
        }

        private static IntPtr ToArray<T>(List<string> items, Func<string, T> make)
        {
            // An empty list gives a null pointer with count 0, and Free then skips it.
            if (items.Count == 0)
                return IntPtr.Zero;
            // Elements are laid out back to back at block + i * size, so three items allocate 3 *
            // size bytes.
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++)
                Marshal.StructureToPtr(make(items[i]), block + i * size, false);
            return block;
        }

        private static void Free<T>(IntPtr block, int count)
        {
            if (block == IntPtr.Zero)
                return;
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
                Marshal.DestroyStructure(block + i * size, typeof(T));
            Marshal.FreeHGlobal(block);
        }
    }
}
