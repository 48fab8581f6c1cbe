/*
 * Declares the Win32 functions, structures and constants that managed code needs to log off, shut
 * down or reboot Windows. The usual sequence is to open the current process token with query and
 * adjust rights, look up the LUID of SeShutdownPrivilege, enable it through AdjustTokenPrivileges,
 * then call ExitWindowsEx with EWX_ flags. This class only declares these members and calls none
 * of them.
 */
using System;
using System.Runtime.InteropServices;

namespace ShutDownAPI
{
    class WindowActive
    {
        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        public static extern int GetLastError();

        [DllImport("kernel32.dll", EntryPoint = "GetVersion")]
        public static extern int GetVersion();

        [DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        public static extern int SetLastError(IntPtr dwErrCode);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        public static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern Boolean OpenProcessToken(IntPtr ProcessHandle, Int32 DesiredAccess, ref IntPtr TokenHandle);

        /// <summary>
        /// Pack = 1 puts TheLuid at offset 4, right after the count, matching the native layout
        /// where a LUID is two 4-byte halves; default packing would move the long to offset 8. It
        /// holds exactly one privilege, so PrivilegeCount should be 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            /// <summary>
            /// Receives the 64-bit value that LookupPrivilegeValue writes into its ref Int64.
            /// </summary>
            public long TheLuid;
            /// <summary>
            /// Set to SE_PRIVILEGE_ENABLED to turn the privilege on.
            /// </summary>
            public int Attributes;
        }
        public struct LUID_AND_ATTRIBUTES
        {
            public long TheLuid;
            public int Attributes;
        }

        public struct LUID
        {
            public int UsedPart;
            public int IgnoredForNowHigh32BitPart;
        };

        /// <summary>
        /// A null system name looks the privilege up on the local machine; lpName takes a privilege
        /// name such as SE_SHUTDOWN_NAME.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern Boolean LookupPrivilegeValue(String lpSystemName, String lpName, ref Int64 lpLuid);

        /// <summary>
        /// PreviousState and ReturnLength may be IntPtr.Zero with BufferLength 0 when the old state
        /// is not needed; with SetLastError, failures can be read through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern Boolean AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, Int32 BufferLength, IntPtr PreviousState, IntPtr ReturnLength);

        /// <summary>
        /// dwOptions combines the EWX_ values below, and dwReserved is a reason code that may be 0.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, ExactSpelling = true)]
        //建立API連結，並命名為：ExitWindowsEx，dwOptions型別為 int，dwReserved型別為 int，傳回 true 或 false
        public static extern Boolean ExitWindowsEx(int dwOptions, int dwReserved);

        //宣告作業系統識別常數，分別為 [Win 95] 與 [Win NT]
        public const int mlngWindows95 = 0;
        public const int mlngWindowsNT = 1;

        //設定識別字串常數值，[SE_SHUTDOWN_NAME] 用於關機時使用
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

        //設定作業系統中止方式常數值
        public const int EWX_LogOff = 0;
        /// <summary>
        /// Flags combine with OR: EWX_SHUTDOWN | EWX_FORCE is 0x05, and EWX_REBOOT |
        /// EWX_FORCEIFHUNG is 0x12.
        /// </summary>
        public const int EWX_SHUTDOWN = 0x01;
        public const int EWX_REBOOT = 0x02;
        public const int EWX_FORCE = 0x04;
        public const int EWX_POWEROFF = 0x08;
        internal const int EWX_FORCEIFHUNG = 0x10;

        //設定執行權限常數
        internal const int SE_PRIVILEGE_ENABLED = 0x02;
        //設定作業系統登入代號常數
        internal const int TOKEN_QUERY = 0x0008;
        //設定作業系統權限常數
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x0020;
    }
}
