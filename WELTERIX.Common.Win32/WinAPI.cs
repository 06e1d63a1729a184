/*
 * Declarations for calling shell32 from managed code, and a helper that opens a file's Properties
 * dialog. The helper fills a SHELLEXECUTEINFO and passes it to ShellExecuteEx with the
 * "properties" verb.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTERIX.Common.Win32
{
    /// <summary>
    /// Windows shell functions (shell32).
    /// </summary>
    public static class WinAPI
    {
        public const int SW_SHOW = 5;
        /// <summary>
        /// This mask makes ShellExecuteEx run the verb through the item's shortcut-menu handler,
        /// which the "properties" verb needs.
        /// </summary>
        public const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

        /// <summary>
        /// Sequential layout keeps the fields in the order of the native SHELLEXECUTEINFO. Unicode
        /// marshals the strings as wide characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHELLEXECUTEINFO
        {
            /// <summary>
            /// The caller must set this to the struct's native size before the call.
            /// </summary>
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        /// <summary>
        /// Tells the shell of a change, such as a new file association.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// SetLastError keeps the Win32 error, so after a false result Marshal.GetLastWin32Error
        /// can read it.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
    }

    public static class WinAPIUtils
    {
        /// <summary>
        /// Opens the shell's Properties dialog of a file.
        /// </summary>
        public static bool ShowPropertyDialog(string path)
        {
            var info = new WinAPI.SHELLEXECUTEINFO();
            // Marshal.SizeOf gives the native size, which differs between 32-bit and 64-bit
            // processes.
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = path;
            info.nShow = WinAPI.SW_SHOW;
            info.fMask = WinAPI.SEE_MASK_INVOKEIDLIST;
            // Returns false when the shell could not run the verb.
            return WinAPI.ShellExecuteEx(ref info);
        }
    }
}
