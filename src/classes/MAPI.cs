/*
 * Declares the Simple MAPI message, recipient and file structures and the MAPISendMail entry point
 * for platform invoke, together with the constants MapiMailMessage uses. Sequential layout keeps
 * the fields in declaration order. CharSet.Ansi marshals each string as an ANSI char pointer.
 * Because these are classes, MAPISendMail receives the message by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace MAPI
{
    /// <summary>
    /// Simple MAPI declarations (mapi32.dll). ULONG fields are 32-bit, pointers native size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiMessage
    {
        public int ulReserved;
        public string lpszSubject;
        public string lpszNoteText;
        public string lpszMessageType;
        public string lpszDateReceived;
        public string lpszConversationID;
        public int flFlags;
        /// <summary>
        /// Points to an unmanaged block of nRecipCount MapiRecipDesc records built by
        /// MapiMailMessage.
        /// </summary>
        public IntPtr lpOriginator;
        public int nRecipCount;
        public IntPtr lpRecips;
        public int nFileCount;
        /// <summary>
        /// Likewise, a block of nFileCount MapiFileDesc records, or zero when there are none.
        /// </summary>
        public IntPtr lpFiles;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiRecipDesc
    {
        public int ulReserved;
        public int ulRecipClass;
        public string lpszName;
        public string lpszAddress;
        public int ulEIDSize;
        public IntPtr lpEntryID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiFileDesc
    {
        public int ulReserved;
        public int flFlags;
        public int nPosition;
        public string lpszPathName;
        public string lpszFileName;
        public IntPtr lpFileType;
    }

    public static class Mapi32
    {
        public const int SUCCESS_SUCCESS = 0;
        /// <summary>
        /// ShowDialog treats this return value like success, so cancelling the compose window is
        /// not an error.
        /// </summary>
        public const int MAPI_USER_ABORT = 1;
        /// <summary>
        /// These flags combine bitwise: MAPI_DIALOG | MAPI_LOGON_UI gives 0x9.
        /// </summary>
        public const int MAPI_LOGON_UI = 0x1;
        public const int MAPI_DIALOG = 0x8;
        public const int MAPI_TO = 1;

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        public static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);
    }
}
