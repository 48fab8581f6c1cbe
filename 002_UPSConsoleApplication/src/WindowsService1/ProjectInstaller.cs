/*
 * Service installer that also sets up the firewall as soon as it is constructed. It adds the
 * executing assembly to the firewall's authorized applications for all scopes through the HNetCfg
 * COM manager. On Windows 7 (NT 6.1) or later it also starts a hidden cmd.exe that runs a netsh
 * command setting that rule's profiles to private and public. Any exception is written to the
 * event log, so firewall setup never fails the install.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.Reflection;
using NetFwTypeLib;

namespace WindowsService1
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();

            // Runs in the constructor, so the firewall is changed whenever the installer is
            // created, before any install step is run.
            SetupWindowsFirewall();
        }

        private void SetupWindowsFirewall()
        {
            try
            {
                // 先取得防火牆設定
                Type tNetFwMgr = Type.GetTypeFromProgID("HNetCfg.FwMgr");
                INetFwMgr objNetFwMgr =
                    (INetFwMgr)Activator.CreateInstance(tNetFwMgr);

                // 建立授權應用程式的實體
                Type tNetFwAuthApp = Type.GetTypeFromProgID(
                    "HNetCfg.FwAuthorizedApplication");
                INetFwAuthorizedApplication objNetFwAuthApp =
                    (INetFwAuthorizedApplication)Activator.CreateInstance(
                    tNetFwAuthApp);

                //設定授權應用程之相關資料
                objNetFwAuthApp.Name = serviceInstaller1.ServiceName;
                objNetFwAuthApp.Enabled = true;
                // Path of the executing assembly, which is the service executable that hosts this
                // installer.
                objNetFwAuthApp.ProcessImageFileName = Assembly.GetExecutingAssembly().Location;

                //設定允許使用連接埠的範圍
                //NetFwOpenPort NET_FW_SCOPE_ALL Specifies that all computers. 
                //NetFwOpenPort NET_FW_SCOPE_LOCAL_SUBNET Specifies only local subnet computers.
                //NetFwOpenPort NET_FW_SCOPE_MAX Specifies the maximum of scope values.
                objNetFwAuthApp.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;

                // 相關設定屬性修改完畢，將授權應用程式加入防火牆中
                objNetFwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(objNetFwAuthApp);

                // 如果OS早於Windows 7，則不需進一步處理
                if (Environment.OSVersion.Version < new Version(6, 1)) {
                }
                else
                {
                    Process p = new Process();

                    p.StartInfo.FileName = "cmd.exe";

                    p.StartInfo.UseShellExecute = false;

                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;

                    p.StartInfo.Verb = "runas"; //是否要以系統管理者執行

                    // Commands are typed into the shell's redirected standard input instead of
                    // being passed as arguments.
                    p.Start();
                    p.StandardInput.WriteLine("netsh advfirewall firewall set rule name = RalteTix new profile=private,public");
                    // Ends the shell after the single command; the installer neither waits for it
                    // nor reads its output.
                    p.StandardInput.WriteLine("exit");
                }
            }
            catch (Exception ex)
            {
                // Logged under the "Service1Installer" source, and installation goes on without
                // firewall changes.
                EventLog.WriteEntry("Service1Installer", ex.ToString());
            }
        }
    }
}
