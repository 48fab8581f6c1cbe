/*
 * Reads the word list and the decrypted settings at start, builds a table with one row per
 * configured UPS and a bar of buttons that open the other windows, then connects to a local
 * service on port 8001. Each block of bytes NetClient raises is decoded as ASCII and passed
 * through BeginInvoke, so ShowReceived runs on the UI thread and can touch the controls.
 * ShowReceived sorts each text by its prefix. Shutdown countdowns open or stop a single reused
 * ShutdownForm. Texts starting with M and a digit update that UPS's row, and StatusText turns its
 * Q1 flags into words.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Encryption;

namespace UserInterface
{
    public delegate void Form1ControlEnabled(bool Enable);
    public delegate void ReceiveDataDelagte(NetClient MySocket, byte[] Data);
    public delegate void SetMainFormTopMostHandle(bool topmost);

    /// <summary>
    /// The main window: the live state of each UPS as the service sends it, and the buttons that
    /// open the other windows.
    /// </summary>
    public class Form1 : Form
    {
        public enum LanguageId { English = 11, Trad_Chinese = 12 }

        /// <summary>Indexes into words of the texts EventLogForm names.</summary>
        public enum wordName
        {
            EventLog = 43, Machine_space = 95, Month_space = 97, Select = 73, Filter = 74, SelectAll = 75, Clear = 76,
            WorkProgress = 98, Export = 99, First = 100, Last = 101, Time = 148, MachineName = 65, EventSelectAll = 81,
            PowerFailure = 70, BatteryLow = 72, UPSFailed = 71, SelfTest = 80, ShutdownUPS = 102, OverLoad = 105,
            PowerRestored = 106, ConnectUPS = 103, DisconnectUPS = 104, ShutdownOS = 107, TestToBatteryLow = 108,
            MachineStop = 77, Unchargeable = 78, BatteryCapacityLow = 79,
            NoData = 290, NoDataToExport = 118, NoExcel = 115, ExportFinish = 116, FilePath = 117,
            /// <summary>
            /// Er04 onward take the values 189, 190 and so on in order, so inserting or removing a
            /// name here shifts every later value.
            /// </summary>
            Er01 = 188, Er04, Er05, Er06, Er07, Er08, Er09, Er10, Er11, Er12, Er13, Er14, Er18, Er20, Er26, Er28, Er29, Er30, Er38, Er39, Er43, Er44
        }

        /// <summary>
        /// Holds one entry per line of English.txt, indexed from zero, so every wordName value and
        /// literal index used below must be below the file's line count.
        /// </summary>
        public static string[] words;
        public static string MachineCount = "1";
        public static string[] MachineName = new string[4];
        public static bool OutputControl;

        private NetClient Net;
        private ShutdownForm Shutdown;
        private ListView Status = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private FlowLayoutPanel Buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };

        public Form1()
        {
            words = File.ReadAllLines(Path.Combine(Application.StartupPath, "English.txt"), Encoding.UTF8);
            // The decrypted lines are used by position: index 1 holds the UPS count, indexes 2 to
            // 5 hold comma-separated entries whose first field is the name, and the first field at
            // index 56 is "T" to turn on OutputControl.
            string[] config = AES.DecryptStringArray(File.ReadAllLines(Path.Combine(Application.StartupPath, "config.co")), AES.EncryptionKey.UPSmonitoring);
            MachineCount = config[1];
            for (int i = 0; i < 4; i++) MachineName[i] = config[2 + i].Split(',')[0];
            OutputControl = config[56].Split(',')[0] == "T";

            Text = "UPS Monitor";
            ClientSize = new Size(1100, 260);
            // Columns whose word index is 109 or more get width 150 and the rest get 90.
            foreach (int column in new[] { 65, 49, 50, 51, 53, 54, 52, 109, 110, 111 }) Status.Columns.Add(words[column], column >= 109 ? 150 : 90);
            // MachineCount must not exceed 4, because each row reads MachineName at the same
            // index.
            for (int i = 0; i < Convert.ToInt32(MachineCount); i++)
                Status.Items.Add(new ListViewItem(new[] { MachineName[i], "", "", "", "", "", "", "", "", "" }));
            // The lambdas read the Net field only when clicked, so they see the client assigned
            // further down. Each click builds a new window.
            AddButton(34, () => { ControlForm form = new ControlForm(); form.UseNet(Net); return form; });
            AddButton(42, () => new DataLogForm());
            AddButton(43, () => new EventLogForm());
            AddButton(45, () => new OscillographForm());
            AddButton(176, () => { SMSSettingForm form = new SMSSettingForm(); form.UseNet(Net); return form; });
            AddButton(44, () => { TaskQueue form = new TaskQueue(); form.usenet(Net); return form; });
            Button exit = new Button { Text = words[23], AutoSize = true };
            exit.Click += (s, e) => Close();
            Buttons.Controls.Add(exit);
            Controls.Add(Status);
            Controls.Add(Buttons);

            Net = new NetClient("127.0.0.1", 8001);
            // The event may be raised off the UI thread, so the text is marshalled to ShowReceived
            // with BeginInvoke instead of being used here.
            Net.ReceiveData += (client, data) => BeginInvoke(new Action<string>(ShowReceived), Encoding.ASCII.GetString(data));
        }

        private void AddButton(int word, Func<Form> open)
        {
            Button button = new Button { Text = words[word], AutoSize = true };
            button.Click += (s, e) => open().Show();
            Buttons.Controls.Add(button);
        }

        /// <summary>Shows one text of the service: a UPS's readings, ratings, information or loss, or a shutdown countdown.</summary>
        private void ShowReceived(string text)
        {
            text = text.TrimEnd('\r');
            string[] countdown = text.Split(':');
            if (countdown.Length == 2 && (countdown[0] == "ShutdownPF" || countdown[0] == "ShutdownBatL" || countdown[0] == "ShutdownBatCL"))
            {
                if (Shutdown == null || Shutdown.IsDisposed) Shutdown = new ShutdownForm();
                Shutdown.Show();
                // The number after the colon is in minutes. For example, "ShutdownPF:5" starts a
                // 300-second countdown.
                Shutdown.ShutdownStart(Convert.ToInt32(countdown[1]) * 60);
            }
            else if (text.StartsWith("Shutdown") && text.EndsWith(" Stop"))
            {
                // A stop that arrives with no live ShutdownForm is ignored.
                if (Shutdown != null && !Shutdown.IsDisposed) Shutdown.ShutdownStop();
            }
            else if (text.Length > 3 && text[0] == 'M' && text[2] == ',')
            {
                // The digit after M picks the row. "M1,..." gives row 0, and digits outside the
                // listed rows drop the text.
                int row = text[1] - '1';
                if (row < 0 || row >= Status.Items.Count) return;
                ListViewItem.ListViewSubItemCollection cells = Status.Items[row].SubItems;
                string body = text.Substring(3);
                if (body.StartsWith("Q1Data,"))
                {
                    // The last 8 characters of a Q1Data text are the flag string that StatusText
                    // reads by position.
                    string flags = body.Substring(body.Length - 8);
                    // The six reading cells are copied from the static NetClient.RealTimeStatus
                    // table for this row, not parsed from the text.
                    for (int i = 0; i < 6; i++) cells[i + 1].Text = NetClient.RealTimeStatus[row, i];
                    cells[7].Text = StatusText(flags);
                }
                else if (body.StartsWith("FData,#"))
                {
                    string[] rating = body.Substring(7).Split(' ');
                    // Voltage and frequency arrive in tenths. For example, "2200 5 240 500" shows
                    // "220V 5A 24V 50Hz".
                    cells[8].Text = Convert.ToDouble(rating[0]) / 10 + "V " + Convert.ToDouble(rating[1]) + "A " + Convert.ToDouble(rating[2]) / 10 + "V " + Convert.ToDouble(rating[3]) / 10 + "Hz";
                }
                else if (body.StartsWith("IData,#"))
                    cells[9].Text = System.Text.RegularExpressions.Regex.Replace(body.Substring(7).Trim(), " +", " ");
                else if (body == "Machine not connect")
                {
                    // Only the reading and status cells change, so the rating and information
                    // columns keep their last values.
                    for (int i = 1; i < 7; i++) cells[i].Text = "";
                    cells[7].Text = words[(int)wordName.DisconnectUPS];
                }
            }
        }

        /// <summary>The status words of the Q1 flags: utility fail, battery low, UPS failed, test, shutdown active, or connected.</summary>
        private static string StatusText(string flags)
        {
            // Only flag positions 0, 1, 3, 5 and 6 are read, and their words are joined with
            // spaces in that order. For example, "11000000" gives the power failure word followed
            // by the battery low word.
            StringBuilder status = new StringBuilder();
            if (flags[0] == '1') status.Append(words[(int)wordName.PowerFailure] + " ");
            if (flags[1] == '1') status.Append(words[(int)wordName.BatteryLow] + " ");
            if (flags[3] == '1') status.Append(words[(int)wordName.UPSFailed] + " ");
            if (flags[5] == '1') status.Append(words[85] + " ");
            if (flags[6] == '1') status.Append(words[91] + " ");
            // When no flag is set, the connected word is returned instead of an empty string.
            return status.Length == 0 ? words[(int)wordName.ConnectUPS] : status.ToString().Trim();
        }
    }
}
