using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using System.IO;
using System.IO.Ports;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Management;
using System.Data.SqlClient;
using System.Security.Principal;
using System.ServiceProcess;
using System.Security.Cryptography;

using DataOBJ;
using DataConnection;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        #region WM Function

        public static void LogError(Exception ex, String row)
        {

            // One file per calendar day; every call appends to that day's file, so entries from
            // one run and later runs accumulate in order.
            string filename = "ErrorLog_"+ DateTime.Now.ToString("yyyyMMdd") + ".txt";


            // Combine the current directory with the filename to get the full path
            string directoryPath = AppDomain.CurrentDomain.BaseDirectory;
            string fullPath = Path.Combine(directoryPath, filename);
            // The append flag keeps earlier entries; the file is created on first use and closed
            // after each entry, so no handle stays open between errors.
            using (StreamWriter writer = new StreamWriter(fullPath, true))
            {
                // The row argument is a free-text location tag such as a method name, not a
                // numeric line.
                writer.WriteLine("程式碼所在行數: "+row);
                writer.WriteLine("時間: " + DateTime.Now.ToString());
                writer.WriteLine("錯誤訊息: " + ex.Message);
                writer.WriteLine("堆疊追蹤: " + ex.StackTrace);
                writer.WriteLine(new string('-', 50));
            }
        }

        /// <summary>
        /// Archives every month except the current one: copy into the monthly file, then delete
        /// from the main database only if the copy reported success.
        /// </summary>
        private void DatabaseSchedule()
        {
            try
            {
                //取得主資料庫中非本月的所有月份
                List<DateTime> DateTimes = DataConnection.AccessDataBase.MonthGroup();

                // Each month is handled on its own; a failed copy leaves that month's rows in the
                // main database so a later run can retry it.
                foreach (DateTime a in DateTimes)
                {
                    //檢查檔案是否存在 
                    if (!DataConnection.AccessDataConnection.CheckAccessFileExists(a))
                    {
                        //建立新的ACcess檔案
                        DataConnection.AccessDataBase.CreateAccessDataBase(a);
                    }
                    //檢查是否正常異動
                    if (DataConnection.AccessDataBase.DataMove(a))
                    {
                        // Deleting only after a committed copy means a crash between the two steps
                        // leaves duplicates rather than lost data.
                        DataConnection.AccessDataBase.DataDelete(a);
                    }
                }
                //刪除超過保留月數的月份檔案

                if(AllSettingData[40] != null)
                DataConnection.AccessDataBase.DeleteFilesOlderThanMonths(Convert.ToInt32(AllSettingData[40]));
                //初始化為真

                IsOnceThreads = true;
            }
            catch (Exception ex)
            {
                // Any exception aborts the remaining months and leaves IsOnceThreads unchanged, so
                // the flag is set only after a complete pass.
                LogError(ex, "DatabaseSchedule");
            }
        }
        #endregion

    }
    /// <summary>
    /// Wraps the Win32 calls that enable the shutdown privilege on this process's token and then
    /// shut down, restart or log off Windows.
    /// </summary>
    class Shutdown
    {
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        //Restart this machine
        // 关闭WINDOWS系统
        internal const int EWX_LOGOFF = 0x00000000;
        /// <summary>
        /// EWX values are bit flags and may be combined, e.g. EWX_REBOOT | EWX_FORCE gives 0x6.
        /// </summary>
        internal const int EWX_SHUTDOWN = 0x00000001;
        internal const int EWX_REBOOT = 0x00000002;
        internal const int EWX_FORCE = 0x00000004;
        internal const int EWX_POWEROFF = 0x00000008;
        internal const int EWX_FORCEIFHUNG = 0x00000010;
        //privilege count, LUID and attributes for the token

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid
        {
            /// <summary>
            /// Pack = 1 gives a 16-byte layout (4 + 8 + 4) matching a single-entry TOKEN_PRIVILEGES
            /// with the LUID laid out inline.
            /// </summary>
            public int Count;
            public long Luid;
            public int Attr;
        }
        //gets the current process handle

        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();
        //opens the process token

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);
        // "OpenProcessToken" -> The access token that associates a process with an access token. 
        // h = process handle 
        // acc = access rights for the token 
        // out phtok = receives the handle for the token
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);
        // Looks up the system name of a local privilege in the security database 
        // " LookupPrivilegeValue retrieves the locally unique identifier (LUID) used on local systems to    represent the localized specified privileges (only system rights)."

        //string host = 'defines the system name on which the privilege name is looked' = can be null
        //string name = 'the privilege value, which determines the local system name for the privilege.'=use pre-determined microsoft privilege name
        //ref long pluid= 'pointer to a variable that receives the LUID by which the privilege is known on the system specified by the lpSystemName parameter'
        //gets priviledges for custom token

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);


        // Adjusts the privileges of a specified access token.
        // Enables or disables privileges in a specified access token. Enabling or disabling privileges in an access token requires the TOKEN_ADJUST_PRIVILEGES access right.
        /*
        >>https://msdn.microsoft.com/en-us/library/windows/desktop/aa375202(v=vs.85).aspx <<
        */

        //Restarts / closes WINDOWS
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int flg, int rea);


        //shut down
        public void DoExitWin(int flg)
        {
            bool ok;
            TokPriv1Luid tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok = IntPtr.Zero;
            // The token needs TOKEN_ADJUST_PRIVILEGES to enable a privilege; TOKEN_QUERY is
            // requested along with it.
            ok = OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok);
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            // The shutdown privilege must be enabled on the token before ExitWindowsEx, or Windows
            // refuses the shutdown and restart requests.
            ok = LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
            ok = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            // Each call's result overwrites ok and nothing reads it, so a failure at any step is
            // silent and later steps still run.
            ok = ExitWindowsEx(flg, 0);
        }
    }
}
