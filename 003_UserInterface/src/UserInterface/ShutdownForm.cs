using System;
using System.Drawing;
using System.Windows.Forms;
using ShutDownAPI;

namespace UserInterface
{
    /// <summary>
    /// The OS-shutdown countdown. Started by hand from ControlForm (ControlSwitch true) it shuts
    /// Windows down itself at the end, as the service's shoutdown class does; showing the service's
    /// own countdown it only counts, since the service shuts down.
    /// </summary>
    public class ShutdownForm : Form
    {
        public bool ControlSwitch = false;
        private Label labelTime = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Arial", 20) };
        private Timer timerCount = new Timer { Interval = 1000 };
        private int remaining;

        public ShutdownForm()
        {
            Text = Form1.words[(int)Form1.wordName.ShutdownOS];
            ClientSize = new Size(300, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TopMost = true;
            Controls.Add(labelTime);
            timerCount.Tick += timerCount_Tick;
        }

        public void ShutdownStart(int seconds)
        {
            remaining = seconds;
            ShowTime();
            timerCount.Enabled = true;
        }

        public void ShutdownStop()
        {
            timerCount.Enabled = false;
            Close();
        }

        private void ShowTime()
        {
            labelTime.Text = (remaining / 60).ToString("00") + ":" + (remaining % 60).ToString("00");
        }

        private void timerCount_Tick(object sender, EventArgs e)
        {
            remaining--;
            ShowTime();
            if (remaining > 0) return;
            timerCount.Enabled = false;
            if (ControlSwitch) ShutdownWindows();
            Close();
        }

        //取得關機權限後關機 (EWX_SHUTDOWN | EWX_POWEROFF | EWX_FORCE)
        private static void ShutdownWindows()
        {
            IntPtr token = IntPtr.Zero;
            WindowActive.OpenProcessToken(WindowActive.GetCurrentProcess(), WindowActive.TOKEN_ADJUST_PRIVILEGES | WindowActive.TOKEN_QUERY, ref token);
            WindowActive.TOKEN_PRIVILEGES privileges = new WindowActive.TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = WindowActive.SE_PRIVILEGE_ENABLED };
            WindowActive.LookupPrivilegeValue(null, WindowActive.SE_SHUTDOWN_NAME, ref privileges.TheLuid);
            WindowActive.AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero);
            WindowActive.ExitWindowsEx(WindowActive.EWX_SHUTDOWN | WindowActive.EWX_POWEROFF | WindowActive.EWX_FORCE, 0);
        }
    }

    /// <summary>The UPS-shutdown countdown: a display only, the UPS gets its command from ControlForm.</summary>
    public class ShutdownUPSForm : ShutdownForm
    {
        public ShutdownUPSForm()
        {
            Text = Form1.words[91];
        }
    }
}
