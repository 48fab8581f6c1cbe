/*
 * Adds or edits one schedule row through a fixed dialog with six labelled fields stacked in rows,
 * plus Save and Exit buttons. The constructor builds the layout and fills the lists. EditSetting
 * can then preload an existing row, and usenet hands in the NetClient used for notification. Save
 * writes an Insert or an Update, depending on whether an ID was loaded, with positional OleDb
 * parameters. It then sends "Schedule Change" when a client was set, flags an owning TaskQueue to
 * refresh, and closes.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace UserInterface
{
    /// <summary>
    /// Adds or edits one Schedule row in the columns TaskQueue and the service read: Machine (the
    /// unit), Frequency (Once/Daily/Weekly/Monthly), Item ("code,text"), Date ("yyyy/MM/dd HH:mm"),
    /// Week (the English weekday; "start,restore" for code 7), Time ("HH:mm", or the restore moment
    /// for code 7), Note. Saving tells the service "Schedule Change" and refreshes TaskQueue.
    /// </summary>
    public class TaskForm : Form
    {
        /// <summary>The items: the text's first word tells TaskQueue and the service a UPS test from a shutdown.</summary>
        private static readonly string[] Items = { "1,UPS Self Test", "2,UPS Test to battery low", "5,Shutdown Computer", "7,Shutdown Computer - Restart UPS" };
        /// <summary>
        /// Order matters: EditSetting uses RepeatType directly as an index here (Once 0 to Monthly
        /// 3), and the selected text itself is what Save stores.
        /// </summary>
        private static readonly string[] Frequencies = { "Once", "Daily", "Weekly", "Monthly" };

        /// <summary>
        /// Set only through usenet; while null, Save skips the service notification.
        /// </summary>
        private NetClient mynet;
        /// <summary>
        /// Empty means Save inserts a new row; otherwise Save updates the row whose Number equals
        /// it, passed as the eighth parameter.
        /// </summary>
        private string IDvalue = "";
        private ComboBox comboBoxMachine = new ComboBox { Name = "comboBoxMachine", DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBox comboBoxItem = new ComboBox { Name = "comboBoxItem", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        private ComboBox comboBoxFrequency = new ComboBox { Name = "comboBoxFrequency", DropDownStyle = ComboBoxStyle.DropDownList };
        private DateTimePicker dateTimePickerStart = new DateTimePicker { Name = "dateTimePickerStart", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd HH:mm", Width = 160 };
        private DateTimePicker dateTimePickerRestart = new DateTimePicker { Name = "dateTimePickerRestart", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd HH:mm", Width = 160 };
        private TextBox textBoxNote = new TextBox { Name = "textBoxNote", Width = 260 };
        private Button buttonSave = new Button { Name = "buttonSave" };
        private Button buttonExit = new Button { Name = "buttonExit" };
        /// <summary>
        /// Parallel to the fields array built in the constructor, six entries each; ChangeLanguage
        /// sets their texts by the same index.
        /// </summary>
        private Label[] labels = new Label[6];

        public TaskForm()
        {
            ClientSize = new Size(420, 270);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Control[] fields = { comboBoxMachine, comboBoxItem, comboBoxFrequency, dateTimePickerStart, dateTimePickerRestart, textBoxNote };
            // Row i puts its field at y = 10 + 32i and its label 4 pixels lower, so the sixth row
            // (note) sits at 170/174, clear of the buttons at 220.
            for (int i = 0; i < fields.Length; i++)
            {
                labels[i] = new Label { Location = new Point(10, 14 + i * 32), AutoSize = true };
                fields[i].Location = new Point(140, 10 + i * 32);
                Controls.Add(labels[i]);
                Controls.Add(fields[i]);
            }
            buttonSave.Location = new Point(140, 220);
            buttonExit.Location = new Point(240, 220);
            Controls.Add(buttonSave);
            Controls.Add(buttonExit);
            // Combo index i maps to machine number i + 1 when saved.
            for (int i = 0; i < Convert.ToInt32(Form1.MachineCount); i++) comboBoxMachine.Items.Add(Form1.MachineName[i]);
            // Substring(2) drops the one-digit code and comma, so "7,Shutdown Computer - Restart
            // UPS" displays as "Shutdown Computer - Restart UPS" and display indexes match Items
            // indexes.
            comboBoxItem.Items.AddRange(Items.Select(item => item.Substring(2)).ToArray());
            comboBoxFrequency.Items.AddRange(Frequencies);
            comboBoxMachine.SelectedIndex = comboBoxItem.SelectedIndex = comboBoxFrequency.SelectedIndex = 0;
            dateTimePickerStart.Value = dateTimePickerRestart.Value = DateTime.Now.AddMinutes(1);
            comboBoxItem.SelectedIndexChanged += (s, e) => dateTimePickerRestart.Enabled = Items[comboBoxItem.SelectedIndex].StartsWith("7");
            dateTimePickerRestart.Enabled = false;
            buttonSave.Click += buttonSave_Click;
            buttonExit.Click += (s, e) => Close();
            ChangeLanguage(true);
        }

        public void ChangeLanguage(bool changLan)
        {
            if (!changLan) return;
            Text = Form1.words[44];
            int[] texts = { 144, 146, 145, 96, 259, 112 };
            for (int i = 0; i < labels.Length; i++) labels[i].Text = Form1.words[texts[i]];
            buttonSave.Text = Form1.words[252];
            buttonExit.Text = Form1.words[256];
        }

        public void usenet(object o)
        {
            mynet = (NetClient)o;
        }

        /// <summary>Loads a row to edit (TaskQueue's Edit): RepeatType Once 0, Daily 1, Weekly 2, Monthly 3; save 1 updates the row IDvalue.</summary>
        public void EditSetting(string Time, string Date, int optionCode, int RepeatType, int save, string IDvalue, string Memory)
        {
            // Any save value other than 1 clears the ID, so the loaded row is saved as a new
            // inserted row.
            this.IDvalue = save == 1 ? IDvalue : "";
            // Matches the code prefix: 5 looks for "5,", giving index 2; this selection fires the
            // handler that enables the restart picker for code 7.
            comboBoxItem.SelectedIndex = Array.FindIndex(Items, item => item.StartsWith(optionCode + ","));
            comboBoxFrequency.SelectedIndex = RepeatType;
            dateTimePickerStart.Value = Convert.ToDateTime(Date);
            // For code 7 the Time column holds the full restore date and time, not just "HH:mm".
            if (optionCode == 7) dateTimePickerRestart.Value = Convert.ToDateTime(Time);
            textBoxNote.Text = Memory;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            DateTime start = dateTimePickerStart.Value, restart = dateTimePickerRestart.Value;
            bool restore = Items[comboBoxItem.SelectedIndex].StartsWith("7");
            string sql = IDvalue == ""
                ? "Insert Into Schedule ([Machine],[Frequency],[Item],[Date],[Week],[Time],[Note]) Values(@Machine,@Frequency,@Item,@Date,@Week,@Time,@Note)"
                : "Update Schedule Set [Machine]=@Machine,[Frequency]=@Frequency,[Item]=@Item,[Date]=@Date,[Week]=@Week,[Time]=@Time,[Note]=@Note Where [Number]=@Number";
            // Order must match the names array. With start Monday 08:30 and restore Tuesday, code
            // 7 stores Week "Monday,Tuesday" and Time as the restore date-time; other codes store
            // Week "Monday" and Time "08:30". Invariant culture keeps the slashes literal in any
            // locale.
            string[] values = {
                (comboBoxMachine.SelectedIndex + 1).ToString(), comboBoxFrequency.Text, Items[comboBoxItem.SelectedIndex],
                start.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture),
                restore ? start.DayOfWeek + "," + restart.DayOfWeek : start.DayOfWeek.ToString(),
                restore ? restart.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture) : start.ToString("HH:mm", CultureInfo.InvariantCulture),
                textBoxNote.Text, IDvalue };
            using (OleDbConnection myCon = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString))
            {
                myCon.Open();
                OleDbCommand cmd = new OleDbCommand(sql, myCon);
                string[] names = { "@Machine", "@Frequency", "@Item", "@Date", "@Week", "@Time", "@Note", "@Number" };
                // OleDb binds parameters by position, so they are added in placeholder order; the
                // Update adds @Number last to match its Where clause.
                for (int i = 0; i < (IDvalue == "" ? 7 : 8); i++)
                    cmd.Parameters.Add(new OleDbParameter(names[i], OleDbType.VarChar)).Value = values[i];
                cmd.ExecuteNonQuery();
            }
            // Sent only after the write has run, so the service rereads the saved row.
            if (mynet != null) mynet.ClientSendCommand("Schedule Change");
            if (Owner is TaskQueue) ((TaskQueue)Owner).refreshsign = true;
            Close();
        }
    }
}
