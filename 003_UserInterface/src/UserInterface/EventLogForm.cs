/*
 * Shows one month of stored event records in a grid, filtered by machine and event type, and saves
 * the shown rows to an Excel workbook or a tab-separated text file. On load the form reads and
 * decrypts the settings file to list machine display names, fills the code-to-text table and
 * queries the current month. Each query goes through SelectOledbCommand, whose SQL and parameters
 * depend on the machine choice and on whether any filter box is checked. For a past month, rows
 * from that month's own Access file are merged in, and DataTodataGridView turns machine keys and
 * event codes into display text. Export runs ExportData on a new thread that reads the grid
 * through fields set just before it starts, and hands UI work back through OnUIThread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using Encryption;
using Microsoft.Win32;
using System.Threading;
using System.Data.OleDb;
using System.Globalization;

namespace UserInterface
{
    /// <summary>
    /// Form that owns the query, filter, navigation and export steps. The settings lines, the combo
    /// box order, the Machine1 to Machine4 keys and the IndexToEvent slots must stay aligned, or
    /// names and event texts show up blank or wrong.
    /// </summary>
    public class EventLogForm : System.Windows.Forms.Form
    {
        #region Member Variables

        /// <summary>
        /// Setting file data
        /// </summary>
        string[] AllSettingData;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.DataGridView datagrid;
        /// <summary>
        /// Target path for ExportData. button27_Click sets it from the save dialog before the
        /// export thread starts, and ExportData picks the output format from its extension.
        /// </summary>
        private string fileName;
        private System.Windows.Forms.Button button23;
        private System.Windows.Forms.ComboBox comboBox14;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Button button24;
        private System.Windows.Forms.Button button25;
        private System.Windows.Forms.Button button27;
        /// <summary>
        /// Result grid. LoadData binds it twice: first to the raw query table so DataTodataGridView
        /// can read cells, then to the translated table the user sees.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button button30;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.Button button28;
        private System.Windows.Forms.Button button29;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1;
        /// <summary>
        /// excel另存視窗
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Maps a stored EventIndex to its display text, filled by IndexToEventdefault.
        /// DataTodataGridView indexes it directly with the code read from the database, so a code
        /// of 20 or more throws, and LoadData's catch reports the error.
        /// </summary>
        private string[] IndexToEvent = new string[20];
        /// <summary>
        /// 進度條
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Initialization an form close process

        /// <summary>
        /// Only builds the controls. Fonts, texts, settings and the first query are applied later,
        /// in EventLogForm_Load.
        /// </summary>
        public EventLogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 語言轉變事件
        /// </summary>
        /// <param name="changLan"></param>
        public void ChangeLanguage(bool changLan)
        {
            // Fonts are reset on every call, whatever changLan says: English gets Arial at 9
            // points, traditional Chinese gets the font named here at 12 points for labels and
            // buttons and 10 points for the check boxes, and any other language gets that font at
            // 9 points.
            if (newGeneralForm.LanguageInd == (int)Form1.LanguageId.English)
            {
                label66.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == (int)Form1.LanguageId.Trad_Chinese)
            {
                label66.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                label66.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
            }

            // Texts are only replaced when changLan is true. The grid's header texts are set on
            // its current columns, which exist because Load always binds a three-column table.
            // Rows already shown keep their old event text; IndexToEventdefault only affects the
            // next LoadData.
            if (changLan)
            {
                this.Text = Form1.words[(int)Form1.wordName.EventLog];
                label66.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
                label77.Text = Form1.words[(int)Form1.wordName.Month_space] + ":";
                button23.Text = Form1.words[(int)Form1.wordName.Select];
                groupBox6.Text = Form1.words[(int)Form1.wordName.Filter];

                checkBox7.Text = Form1.words[(int)Form1.wordName.ConnectUPS];
                checkBox8.Text = Form1.words[(int)Form1.wordName.DisconnectUPS];
                checkBox10.Text = Form1.words[(int)Form1.wordName.PowerFailure];
                checkBox11.Text = Form1.words[(int)Form1.wordName.BatteryLow];
                checkBox1.Text = Form1.words[(int)Form1.wordName.UPSFailed];
                checkBox2.Text = Form1.words[(int)Form1.wordName.TestToBatteryLow];
                checkBox3.Text = Form1.words[(int)Form1.wordName.BatteryCapacityLow];
                checkBox16.Text = Form1.words[(int)Form1.wordName.SelfTest];
                checkBox13.Text = Form1.words[(int)Form1.wordName.ShutdownUPS];
                checkBox14.Text = Form1.words[(int)Form1.wordName.OverLoad];
                checkBox12.Text = Form1.words[(int)Form1.wordName.PowerRestored];
                checkBox9.Text = Form1.words[(int)Form1.wordName.ShutdownOS];
                button30.Text = Form1.words[(int)Form1.wordName.SelectAll];
                button28.Text = Form1.words[(int)Form1.wordName.Clear];
                button29.Text = Form1.words[(int)Form1.wordName.Filter];
                label1.Text = Form1.words[(int)Form1.wordName.WorkProgress];
                button27.Text = Form1.words[(int)Form1.wordName.Export];
                button25.Text = Form1.words[(int)Form1.wordName.First];
                button24.Text = Form1.words[(int)Form1.wordName.Last];

                dataGridView2.Columns[0].HeaderText = Form1.words[(int)Form1.wordName.Time];
                dataGridView2.Columns[1].HeaderText = Form1.words[(int)Form1.wordName.MachineName];
                dataGridView2.Columns[2].HeaderText = Form1.words[(int)Form1.wordName.EventSelectAll];
                IndexToEventdefault();
            }
        }
        #endregion

        #region Operation Process

        /// <summary>
        /// 事件記錄器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventLogForm_Load(object sender, EventArgs e)
        {
            // Same font choice as ChangeLanguage, plus a font for the grid's column headers: 12
            // points in every language.
            if (newGeneralForm.LanguageInd == (int)Form1.LanguageId.English)
            {
                label66.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);

                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(
                    "Arial", 12F, System.Drawing.FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == (int)Form1.LanguageId.Trad_Chinese)
            {
                label66.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 10F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular);

                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(
                    "新細明體", 12F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                label66.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label77.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button23.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                groupBox6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                checkBox7.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox8.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox10.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox11.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox16.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox13.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox14.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox12.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                checkBox9.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button30.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button28.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button29.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button27.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button25.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button24.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);

                this.dataGridView2.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(
                    "新細明體", 12F, System.Drawing.FontStyle.Regular);
            }

            // Texts are always applied on load, unlike ChangeLanguage, where they depend on its
            // flag.
            this.Text = Form1.words[(int)Form1.wordName.EventLog];
            label66.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
            label77.Text = Form1.words[(int)Form1.wordName.Month_space] + ":";
            button23.Text = Form1.words[(int)Form1.wordName.Select];
            groupBox6.Text = Form1.words[(int)Form1.wordName.Filter];

            checkBox7.Text = Form1.words[(int)Form1.wordName.ConnectUPS];
            checkBox8.Text = Form1.words[(int)Form1.wordName.DisconnectUPS];
            checkBox10.Text = Form1.words[(int)Form1.wordName.PowerFailure];
            checkBox11.Text = Form1.words[(int)Form1.wordName.BatteryLow];
            checkBox1.Text = Form1.words[(int)Form1.wordName.UPSFailed];
            checkBox2.Text = Form1.words[(int)Form1.wordName.TestToBatteryLow];
            checkBox3.Text = Form1.words[(int)Form1.wordName.BatteryCapacityLow];
            checkBox16.Text = Form1.words[(int)Form1.wordName.SelfTest];
            checkBox13.Text = Form1.words[(int)Form1.wordName.ShutdownUPS];
            checkBox14.Text = Form1.words[(int)Form1.wordName.OverLoad];
            checkBox12.Text = Form1.words[(int)Form1.wordName.PowerRestored];
            checkBox9.Text = Form1.words[(int)Form1.wordName.ShutdownOS];
            button30.Text = Form1.words[(int)Form1.wordName.SelectAll];
            button28.Text = Form1.words[(int)Form1.wordName.Clear];
            button29.Text = Form1.words[(int)Form1.wordName.Filter];
            label1.Text = Form1.words[(int)Form1.wordName.WorkProgress];
            button27.Text = Form1.words[(int)Form1.wordName.Export];
            button25.Text = Form1.words[(int)Form1.wordName.First];
            button24.Text = Form1.words[(int)Form1.wordName.Last];
            
            // ExportData runs on a separate thread and reads label66, label77, comboBox14 and
            // dateTimePicker2 directly; progressBar1, the buttons and its message boxes it reaches
            // through OnUIThread. This static switch turns off the cross-thread check for every
            // control in the process, not just this form.
            Control.CheckForIllegalCrossThreadCalls = false;

            // Must run before the first query. It fills comboBox14, sets the month picker's format
            // and loads AllSettingData, which DataTodataGridView needs in order to turn Machine1
            // to Machine4 into display names.
            defaultSet();

            // Must precede LoadData as well. DataTodataGridView looks event texts up in
            // IndexToEvent, and before this call those slots are still null.
            IndexToEventdefault();

            // Replaces the designer's fixed date, so the form always opens on the current month.
            dateTimePicker2.Value = DateTime.Now;
            // The picker value is passed as "yyyy/MM" text, the same form the SQL compares against
            // with Format(date, 'yyyy/mm').
            LoadData("All", dateTimePicker2.Value.ToString("yyyy/MM"));
            // The Time column holds text in a fixed-width, year-first layout, so a descending sort
            // of that text lists the newest events first. Only the first load sorts; Select and
            // Filter keep the query's own order.
            dataGridView2.Sort(dataGridView2.Columns[0], ListSortDirection.Descending);
            // Leaves the window as an ordinary, non-topmost form once loading is done.
            TopMost = false;
        }

        /// <summary>
        /// 預設設定
        /// </summary>
        private void defaultSet()
        {
            // Stretches the grid down to 7 pixels above the bottom of the client area. The form's
            // maximize box is off in the designer.
            dataGridView2.Height = ClientSize.Height - dataGridView2.Location.Y - 7;
            dateTimePicker2.Format = DateTimePickerFormat.Custom;
            dateTimePicker2.CustomFormat = "yyyy/MM";
            // The settings file is read from the program's startup folder. A missing file throws
            // here, and Load does not catch it.
            string settingPath = @"\config.co";
            AllSettingData = File.ReadAllLines(Application.StartupPath + settingPath);
            AllSettingData = AES.DecryptStringArray(AllSettingData,AES.EncryptionKey.UPSmonitoring);
            // Entry 0 is always "All", so combo index n (from 1 to 4) lines up with settings line
            // n + 1 and with the key "MachineN".
            comboBox14.Items.Add("All");
            if (AllSettingData[1] == "1")
            {
                string[] temp=AllSettingData[2].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

            }
            if (AllSettingData[1] == "2")
            {
                string[] temp=AllSettingData[2].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[3].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

            }
            if (AllSettingData[1] == "3")
            {
                string[] temp = AllSettingData[2].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[3].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[4].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

            }
            if (AllSettingData[1] == "4")
            {
                string[] temp = AllSettingData[2].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[3].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[4].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);

                temp = AllSettingData[5].Split(new char[] { ',' });
                comboBox14.Items.Add(temp[0]);
            }
            // Selects "All", matching the first query that Load runs.
            comboBox14.SelectedIndex = 0;
        }

        /// <summary>
        /// 根據ComboBox內容顯示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button23_Click(object sender, EventArgs e)
        {
            // Turns the combo index into the machine key stored in the database. Index 0 gives
            // "All", which SelectOledbCommand treats as no machine condition. button29_Click uses
            // the same mapping.
            string machineName = null;
            switch (comboBox14.SelectedIndex)
            {
                case 0:
                    machineName = "All";
                    break;
                case 1:
                    machineName = "Machine1";
                    break;
                case 2:
                    machineName = "Machine2";
                    break;
                case 3:
                    machineName = "Machine3";
                    break;
                case 4:
                    machineName = "Machine4";
                    break;
            }
            LoadData(machineName,dateTimePicker2.Value.ToString("yyyy/MM"));
        }
        
        /// <summary>
        /// 載入資料
        /// </summary>
        private void LoadData(string machineName, string SelectDate)
        {
            // The displayed table is built fresh on each call. Its column names are the current
            // translated words, so two equal words would make Columns.Add throw a duplicate-name
            // error.
            DataTable test = new DataTable("EventList1");
            DataColumn column = new DataColumn(Form1.words[(int)Form1.wordName.Time]);
            column.DataType = System.Type.GetType("System.String");
            DataColumn column1 = new DataColumn(Form1.words[(int)Form1.wordName.MachineName]);
            column1.DataType = System.Type.GetType("System.String");
            DataColumn column2 = new DataColumn(Form1.words[(int)Form1.wordName.EventSelectAll]);
            column2.DataType = System.Type.GetType("System.String");

            test.Columns.Add(column);
            test.Columns.Add(column1);
            test.Columns.Add(column2);
            
            OleDbConnection conn = null;
            OleDbDataAdapter adapter = null;
            DataSet ds = null;

            try
            {
                // Main database, opened for this call and closed in finally.
                conn = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString);

                conn.Open();
                //撈取的SQL
                OleDbCommand cmd = SelectOledbCommand(machineName, SelectDate, conn);
                // The 14 padded filter codes. They are only bound when a box is checked, which is
                // the same test SelectOledbCommand used to choose its SQL.
                List<string> list = SearchCheckBoxAddParameter();
                if (AllCheckBoxState())
                {
                    // This runs under the same test SelectOledbCommand uses to pick the SQL with
                    // @event0 to @event13. Both must agree, or the command gets the wrong number
                    // of parameters. int.Parse only ever sees the numeric strings added by
                    // SearchCheckBoxAddParameter.
                    for (int i = 0; i < 14; i++)
                        cmd.Parameters.Add(new OleDbParameter("@event" + i, OleDbType.Numeric)).Value = int.Parse(list[i]);
                }
                //存入搜尋的log
                adapter = new OleDbDataAdapter(cmd);
                // The raw rows land in table "EventList". Both DataTodataGridView and the history
                // merge look that table up by name.
                ds = new System.Data.DataSet();
                adapter.Fill(ds, "EventList");
                //判斷是否有搜尋歷史資料
                if (!((Convert.ToDateTime(SelectDate).Year == DateTime.Now.Year) &&
                    (Convert.ToDateTime(SelectDate).Month == DateTime.Now.Month)))
                {
                    // No history file for that month means only the main database's rows are
                    // shown.
                    if (DataConnection.AccessDataConnection.CheckAccessFileExists(Convert.ToDateTime(SelectDate)))
                    {
                        using (OleDbConnection historyConn = new OleDbConnection(DataConnection.AccessDataConnection.CreateAccessConnectionStringForMonth(Convert.ToDateTime(SelectDate))))
                        {

                            OleDbCommand historycmd = SelectOledbCommand(machineName, SelectDate, historyConn);

                            List<string> historylist = SearchCheckBoxAddParameter();
                            if (AllCheckBoxState())
                            {
                                for (int i = 0; i < 14; i++)
                                    historycmd.Parameters.Add(new OleDbParameter("@event" + i, OleDbType.Numeric)).Value = int.Parse(historylist[i]);
                            }
                            //存入搜尋的log
                            OleDbDataAdapter historyadapter = new OleDbDataAdapter(historycmd);
                            DataSet historyds = new System.Data.DataSet();

                            historyadapter.Fill(historyds, "EventList");

                            // Neither table has a primary key, so Merge appends the history rows
                            // after the main rows rather than matching them.
                            ds.Tables["EventList"].Merge(historyds.Tables["EventList"]);
                        }
                    }
                }
                //將搜尋的log塞入我的datatable
                DataTodataGridView(test, ds);
            }
            catch (Exception ex)
            {
                // Any failure (connection, SQL, date parsing, a missing event slot) shows its
                // message, and the method goes on to show whatever was added to the table so far.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs whether or not the query succeeded. The temporary history connection is
                // closed by its own using block.
                conn?.Close();
                adapter?.Dispose();
                ds?.Dispose();
            }

            //顯示，並將第一筆選取
            dataGridView2.DataSource = test;
            // Selects the first row of the new binding; button25 and button24 then move that
            // selection.
            dataGridView2.Rows[0].Selected = true;
            
            //設定顯示欄位寬度
            dataGridView2.Columns[0].Width = 155;
            // Fixed widths for the Time, Machine and Event columns, reapplied on every load
            // because rebinding rebuilds the columns.
            dataGridView2.Columns[1].Width = 180;
            dataGridView2.Columns[2].Width = 140;
            //如果datatable無資料則顯示
            if (test.Rows.Count <= 0)
            {
                // The empty-result message comes after the grid is bound, so the grid is already
                // cleared when it appears.
                MessageBox.Show(Form1.words[(int)Form1.wordName.NoData] + "!");
            }
        }

        /// <summary>
        /// 傳回搜尋結果
        /// </summary>
        /// <param name="machineName"></param>
        /// <param name="SelectDate"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        private OleDbCommand SelectOledbCommand(string machineName, string SelectDate, OleDbConnection conn)
        {
            //如果ComboBox選擇為all
            OleDbCommand cmd;
            // "All" leaves out the machine condition. Any other value, including null from an
            // unmapped combo index, goes to the per-machine query.
            if (machineName == "All")
            {
                cmd = new OleDbCommand(@"Select Format(Date, 'yyyy/mm/dd hh:mm:ss') AS [Time], 
                    [MachineName] AS [Machine Name], [EventIndex] AS [Event] 
                    From AllEvent 
                    Where Format(date, 'yyyy/mm') = @SelectDate
                    Order By [date]", conn);
                // OLE DB binds these parameters by position, not by name, so the order of the Add
                // calls has to follow the order of the markers in the SQL.
                cmd.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;
            }
            else
            //如果ComboBox選擇為有台數
            {
                cmd = new OleDbCommand(@"Select Format(Date, 'yyyy/mm/dd hh:mm:ss') AS [Time], 
                    [MachineName] AS [Machine Name], [EventIndex] AS [Event] 
                    From AllEvent 
                    Where Format(date, 'yyyy/mm') = @SelectDate And MachineName = @machineName
                    Order By [date]", conn);
                cmd.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;
                cmd.Parameters.Add(new OleDbParameter("@machineName", OleDbType.VarChar)).Value = machineName;
            }
            //如果有選擇checkbox
            if (AllCheckBoxState())
            {
                // With a filter active, the command built above is replaced. The filtered text
                // compares EventIndex with @event0 to @event13, and LoadData appends those 14
                // values after the parameters added here.
                if (machineName == "All")
                {
                    cmd = new OleDbCommand(@"Select Format(Date, 'yyyy/mm/dd hh:mm:ss') AS [Time], 
                        [MachineName] AS [Machine Name], [EventIndex] AS [Event] 
                        From AllEvent 
                        Where Format(date, 'yyyy/mm') = @SelectDate
                        And (EventIndex = @event0 or EventIndex = @event1 or EventIndex = @event2 or
                        EventIndex = @event3 or EventIndex = @event4 or EventIndex = @event5 or
                        EventIndex = @event6 or EventIndex = @event7 or EventIndex = @event8 or
                        EventIndex = @event9 or EventIndex = @event10 or EventIndex = @event11 or
                        EventIndex = @event12 or EventIndex = @event13)                        
                        Order By [date]", conn);
                    cmd.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;
                }
                else
                {
                    cmd = new OleDbCommand(@"Select Format(Date, 'yyyy/mm/dd hh:mm:ss') AS [Time], 
                        [MachineName] AS [Machine Name], [EventIndex] AS [Event] 
                        From AllEvent 
                        Where Format(date, 'yyyy/mm') = @SelectDate
                        And MachineName = @machineName
                        And (EventIndex = @event0 or EventIndex = @event1 or EventIndex = @event2 or
                        EventIndex = @event3 or EventIndex = @event4 or EventIndex = @event5 or
                        EventIndex = @event6 or EventIndex = @event7 or EventIndex = @event8 or
                        EventIndex = @event9 or EventIndex = @event10 or EventIndex = @event11 or
                        EventIndex = @event12 or EventIndex = @event13)                        
                        Order By [date]", conn);
                    cmd.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;
                    // The name differs from the marker in the SQL, but binding is positional, so
                    // this second value still fills @machineName.
                    cmd.Parameters.Add(new OleDbParameter("@machinenum", OleDbType.VarChar)).Value = machineName;
                }
            }
            // The command is bound to the caller's connection, and LoadData adds any event
            // parameters to it before running it.
            return cmd;
        }

        /// <summary>
        /// 搜尋出來的LOG轉換成字串並塞入dataGridView
        /// </summary>
        /// <param name="table"></param>
        /// <param name="ds"></param>
        private void DataTodataGridView(DataTable table, DataSet ds)
        {
            // Binds the raw result first so each cell can be read through the grid's indexer.
            dataGridView2.DataSource = ds.Tables["EventList"];
            // Copies rows 0 through RowCount - 2. With a RowCount of 5, for example, rows 0 to 3
            // are copied and the last grid row is left out.
            for (int i = 0; i < dataGridView2.RowCount - 1; i++)
            {
                // The time text is copied as it is; only the machine and event columns are
                // translated.
                DataRow row = table.NewRow();
                row[0] = Convert.ToString(dataGridView2[0, i].Value);
                if (Convert.ToString(dataGridView2[1, i].Value) == "Machine1")
                {
                    string[] temp = AllSettingData[2].Split(new char[] { ',' });
                    row[1] = temp[0];
                }
                if (Convert.ToString(dataGridView2[1, i].Value) == "Machine2")
                {
                    string[] temp = AllSettingData[3].Split(new char[] { ',' });
                    row[1] = temp[0];
                }
                if (Convert.ToString(dataGridView2[1, i].Value) == "Machine3")
                {
                    string[] temp = AllSettingData[4].Split(new char[] { ',' });
                    row[1] = temp[0];
                }
                if (Convert.ToString(dataGridView2[1, i].Value) == "Machine4")
                {
                    string[] temp = AllSettingData[5].Split(new char[] { ',' });
                    row[1] = temp[0];
                }
                // The stored code selects the text directly. A code of 9, for example, shows the
                // PowerRestored word, and codes whose slot was never set show as empty.
                row[2] = IndexToEvent[(Convert.ToInt16(dataGridView2[2, i].Value))];
                table.Rows.Add(row);
            }
        }
        /// <summary>
        /// event轉成文字
        /// </summary>
        private void IndexToEventdefault()
        {
            // Indexes here are the EventIndex values stored in the database and used as filter
            // codes in SearchCheckBoxAddParameter. Index 0 and 17 to 19 are never set. Codes 14 and
            // 15 have text but no filter box, so they appear only in unfiltered lists.
            IndexToEvent[1] = Form1.words[(int)Form1.wordName.PowerFailure];
            IndexToEvent[2] = Form1.words[(int)Form1.wordName.BatteryLow];
            // Codes 3 and 5 are set to empty text, so such rows show with a blank event column.
            IndexToEvent[3] = "";
            IndexToEvent[4] = Form1.words[(int)Form1.wordName.UPSFailed];
            IndexToEvent[5] = "";
            IndexToEvent[6] = Form1.words[(int)Form1.wordName.SelfTest];
            IndexToEvent[7] = Form1.words[(int)Form1.wordName.ShutdownUPS];
            IndexToEvent[8] = Form1.words[(int)Form1.wordName.OverLoad];
            IndexToEvent[9] = Form1.words[(int)Form1.wordName.PowerRestored];
            IndexToEvent[10] = Form1.words[(int)Form1.wordName.ConnectUPS];
            IndexToEvent[11] = Form1.words[(int)Form1.wordName.DisconnectUPS];
            IndexToEvent[12] = Form1.words[(int)Form1.wordName.ShutdownOS];
            IndexToEvent[13] = Form1.words[(int)Form1.wordName.TestToBatteryLow];
            IndexToEvent[14] = Form1.words[(int)Form1.wordName.MachineStop];
            IndexToEvent[15] = Form1.words[(int)Form1.wordName.Unchargeable];
            IndexToEvent[16] = Form1.words[(int)Form1.wordName.BatteryCapacityLow];
        }
        /// <summary>
        /// 所以checkbox的狀態
        /// </summary>
        /// <returns></returns>
        private Boolean AllCheckBoxState()
        {
            // True when any of the twelve filter boxes is checked. This decides both which SQL
            // text SelectOledbCommand builds and whether LoadData adds the fourteen event
            // parameters. A new box must be added here, in SearchCheckBoxAddParameter and in the
            // Select All and Clear handlers.
            return checkBox7.Checked || checkBox8.Checked || checkBox10.Checked || checkBox11.Checked
                || checkBox1.Checked || checkBox16.Checked || checkBox13.Checked || checkBox14.Checked || 
                checkBox12.Checked || checkBox9.Checked || checkBox2.Checked || checkBox3.Checked;
        }
        /// <summary>
        /// checkbox有勾選的就加入搜尋條件
        /// </summary>
        /// <returns></returns>
        private List<string> SearchCheckBoxAddParameter()
        {
            // Each checked box adds its EventIndex code as text. LoadData then parses these codes
            // as integers for the @event parameters.
            List<string> list = new List<string>();

            // Box-to-code map: 7→10, 8→11, 10→1, 11→2, 1→4, 16→6, 13→7, 14→8, 12→9, 9→12, 2→13 and
            // 3→16. It must match the slots in IndexToEventdefault.
            if (checkBox7.Checked)
            {
                list.Add("10");
            }
            if (checkBox8.Checked)
            {
                list.Add("11");
            }
            if (checkBox10.Checked)
            {
                list.Add("1");
            }
            if (checkBox11.Checked)
            {
                list.Add("2");
            }
            if (checkBox1.Checked)
            {
                list.Add("4");
            }
            if (checkBox16.Checked)
            {
                list.Add("6");
            }
            if (checkBox13.Checked)
            {
                list.Add("7");
            }
            if (checkBox14.Checked)
            {
                list.Add("8");
            }
            if (checkBox12.Checked)
            {
                list.Add("9");
            }
            if (checkBox9.Checked)
            {
                list.Add("12");
            }
            if (checkBox2.Checked)
            {
                list.Add("13");
            }
            if (checkBox3.Checked)
            {
                list.Add("16");
            }
            // Pads the list to exactly 14 entries with "999", one for each @event marker. With
            // three boxes checked (10, 1 and 2), for example, eleven "999" entries follow. With
            // only 12 boxes, the list can never pass 14.
            if (list.Count < 14)
            {
                int y = list.Count;
                for (int i = 0; i < (14 - y); i++)
                    list.Add("999");
            }
            return list;
        }
        /// <summary>
        /// 全選自動勾選
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button30_Click(object sender, EventArgs e)
        {
            // Checks all twelve filter boxes. The result only changes after Filter or Select is
            // pressed, because checking a box runs no query.
            checkBox1.Checked = true;
            checkBox7.Checked = true;
            checkBox8.Checked = true;
            checkBox9.Checked = true;
            checkBox10.Checked = true;
            checkBox11.Checked = true;
            checkBox12.Checked = true;
            checkBox13.Checked = true;
            checkBox14.Checked = true;
            checkBox16.Checked = true;
            checkBox2.Checked = true;
            checkBox3.Checked = true;
        }

        private void button28_Click(object sender, EventArgs e)
        {
            // Unchecks all twelve boxes. The next query then takes the unfiltered SQL path with no
            // event parameters.
            checkBox1.Checked = false;
            checkBox7.Checked = false;
            checkBox8.Checked = false;
            checkBox9.Checked = false;
            checkBox10.Checked = false;
            checkBox11.Checked = false;
            checkBox12.Checked = false;
            checkBox13.Checked = false;
            checkBox14.Checked = false;
            checkBox16.Checked = false;
            checkBox2.Checked = false;
            checkBox3.Checked = false;
        }

        /// <summary>
        /// filter最後一步驟套用我的filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button29_Click(object sender, EventArgs e)
        {
            // Same mapping as button23_Click. Both buttons rerun LoadData with the current
            // machine, month and check boxes.
            string machineName = null;
            switch (comboBox14.SelectedIndex)
            {
                case 0:
                    machineName = "All";
                    break;
                case 1:
                    machineName = "Machine1";
                    break;
                case 2:
                    machineName = "Machine2";
                    break;
                case 3:
                    machineName = "Machine3";
                    break;
                case 4:
                    machineName = "Machine4";
                    break;
            }
            LoadData(machineName, dateTimePicker2.Value.ToString("yyyy/MM"));
        }
        #endregion

        #region Event navigation

        /// <summary>
        /// reset  為第一筆搜尋
        /// </summary>
        private void button25_Click(object sender, EventArgs e)
        {

            // Moves both the selection and the current cell, so the grid scrolls to the top row.
            dataGridView2.Rows[0].Selected = true;
            dataGridView2.CurrentCell = dataGridView2.Rows[0].Cells[0];

        }
        /// <summary>
        /// last為最後一筆搜尋
        /// </summary>
        private void button24_Click(object sender, EventArgs e)
        {

            try
            {
                // Targets the row at RowCount - 2, the last row that DataTodataGridView copied.
                // With a RowCount of 1 the index is -1 and throws.
                int totalRow = dataGridView2.RowCount;
                dataGridView2.Rows[totalRow - 2].Selected = true;
                dataGridView2.CurrentCell = dataGridView2.Rows[totalRow - 2].Cells[0];

            }
            catch
            {
                // Falls back to the first row when the computed index is out of range.
                dataGridView2.Rows[0].Selected = true;
                dataGridView2.CurrentCell = dataGridView2.Rows[0].Cells[0];
            }

        }

        /// <summary>
        /// 當cell點下去時選取整行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView2_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report a RowIndex of -1, and they are ignored here.
            if (dataGridView2.Rows.Count > 0 && e.RowIndex > -1)
            {
                dataGridView2.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// 將datagridview轉成excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button27_Click(object sender, EventArgs e)
        {
            // Excel counts as installed when HKEY_CLASSES_ROOT has an "excel.application" key.
            // That decides whether the save dialog offers .xlsx along with .txt.
            bool isInstalled = false;
            // The key is opened only to test that it exists, and it is closed right away.
            RegistryKey pRegistryKey = Registry.ClassesRoot.OpenSubKey("excel.application");
            if (pRegistryKey == null)
            {
                isInstalled = false;
            }
            else
            {
                isInstalled = true;
                pRegistryKey.Close();
            }
            if (isInstalled)
            {
                // More than one grid row is required, matching the export loops, which stop one
                // row short of RowCount.
                if (dataGridView2.RowCount > 1)
                {
                    // Call Save File As
                    string filename = dateTimePicker2.Value.ToString("yyyyMM") + "EventLog";
                    // The default name is built from the picker's month plus "EventLog", and the
                    // .xlsx filter is listed first so it starts selected.
                    saveFileDialog1.Filter = "Excel files (*.xlsx)|*.xlsx| Text files (*.txt)|*.txt";
                    saveFileDialog1.FilterIndex = 1;
                    saveFileDialog1.RestoreDirectory = true;
                    saveFileDialog1.FileName = filename + ".xlsx";
                    saveFileDialog1.InitialDirectory = Application.StartupPath;
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // DataGridView Object
                        datagrid = this.dataGridView2;
                        // Ready this file
                        this.fileName = saveFileDialog1.FileName;
                        // Execute Excel
                        Thread t = new Thread(ExportData);
                        // Disables every button that could requery, move the selection or start a
                        // second export while the thread reads the grid. ExportData enables them
                        // again on each of its exits.
                        button27.Enabled = false;
                        button25.Enabled = false;
                        button24.Enabled = false;
                        button23.Enabled = false;
                        button30.Enabled = false;
                        button29.Enabled = false;
                        button28.Enabled = false;
                        t.Start();
                    }
                    else
                    {
                        // A cancelled dialog leaves the form usable.
                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;
                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                    }
                }
                else
                {
                    // The dialog title is the entry at position 119 in Form1.words.
                    MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!",
                        Form1.words[119]);
                }
            }
            else
            {
                // Without Excel, only the text export is offered, through the same thread and
                // field handover.
                if (dataGridView2.RowCount > 1)
                {
                    // Call Save File As
                    string filename = dateTimePicker2.Value.ToString("yyyyMM") + "EventLog";
                    // Only .txt is offered, so ExportData always takes its text branch here.
                    saveFileDialog1.Filter = "Text files (*.txt)|*.txt";
                    saveFileDialog1.FilterIndex = 1;
                    saveFileDialog1.RestoreDirectory = true;
                    saveFileDialog1.FileName = filename + ".txt";
                    saveFileDialog1.InitialDirectory = Application.StartupPath;
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // DataGridView Object
                        datagrid = this.dataGridView2;
                        // Ready this file
                        this.fileName = saveFileDialog1.FileName;
                        // Execute export
                        Thread t = new Thread(ExportData);
                        button27.Enabled = false;
                        button25.Enabled = false;
                        button24.Enabled = false;
                        button23.Enabled = false;
                        button30.Enabled = false;
                        button29.Enabled = false;
                        button28.Enabled = false;
                        t.Start();
                    }
                    else
                    {
                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;
                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!",
                        Form1.words[119]);
                }
            }
        }

        // Runs the action on the UI thread and waits for it. ExportData's own thread reaches the
        // controls and message boxes through this, as Windows Forms paints only from that thread.
        // Its GC.Collect runs there too: forced from the export's thread while the UI thread
        // painted, it ended the program under Mono.
        private void OnUIThread(Action action)
        {
            // Invoke blocks the export thread until the action has finished on the UI thread.
            // Because of that, lambdas that capture the loop counter read its value at the moment
            // of the call.
            Invoke(action);
        }

        /// <summary>
        /// 根據副檔名判定開啟方式
        /// </summary>
        private void ExportData()
        {
            // The format comes only from the text after the last dot in the chosen path, compared
            // without regard to case.
            string fileExtName = fileName.Substring(fileName.LastIndexOf(".") + 1);
            if (fileExtName.Equals("xlsx", StringComparison.CurrentCultureIgnoreCase))
            {
                // Switches the export thread to en-US culture while it drives Excel. Both the
                // success path and the error path restore the saved culture before leaving.
                CultureInfo tempCulture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // Starts a hidden Excel instance for this export. Every path that leaves this
                // branch calls Quit on it.
                Excel.Application excel = new Excel.ApplicationClass();
                if (excel == null)
                {
                    OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.NoExcel]));
                }
                else
                {
                    try
                    {
                        //不顯示確認或錯誤訊息
                        excel.DisplayAlerts = false;
                        //開啟一個新的工作簿
                        excel.Workbooks.Add(true);
                        excel.Visible = false;
                        // Rows 1 and 2 across A to D are merged for the machine and month titles.
                        // A3 to C3 is the header band coloured below.
                        Excel.Range titleRange1 = excel.get_Range("A1", "D1");
                        Excel.Range titleRange2 = excel.get_Range("A2", "D2");
                        Excel.Range stringRange = excel.get_Range("A3", "C3");

                        titleRange1.MergeCells = titleRange2.MergeCells = true;
                        titleRange1.Cells.HorizontalAlignment = titleRange2.Cells.HorizontalAlignment =
                            Excel.XlHAlign.xlHAlignLeft;
                        titleRange1.Cells.Font.Bold = titleRange2.Cells.Font.Bold = true;
                        titleRange1.Cells.Font.Italic = titleRange2.Cells.Font.Italic = true;
                        // Background colour for the header band, given as a palette index.
                        stringRange.Interior.ColorIndex = 36;
                        //A1-A2 一行打出機器、月份
                        excel.Cells[1, 1] = label66.Text +
                            comboBox14.SelectedItem?.ToString();
                        excel.Cells[2, 1] = label77.Text +
                            dateTimePicker2.Value.ToString("yyyy/MM");
                        titleRange1.Cells.HorizontalAlignment = titleRange2.Cells.HorizontalAlignment =
                            Excel.XlHAlign.xlHAlignLeft;
                        //assgin the data in grid view to the column headers of the excell
                        //將DataGridView的資料填入到excell中去
                        //標題
                        for (int i = 0; i < datagrid.Columns.Count; i++)
                        {
                            // Headers go in row 3, one column per grid column and starting at
                            // column A.
                            excel.Cells[3, i + 1] = datagrid.Columns[i].HeaderText;
                        }
                        //計算進度條
                        int progress = (datagrid.Rows.Count / 100);
                        // Data starts at sheet row 4, so grid row i goes to row i + 4. As in the
                        // grid, the last row is not written.
                        for (int i = 0; i < datagrid.Rows.Count - 1; i++)
                        {
                            for (int j = 0; j < datagrid.Columns.Count; j++)
                            {
                                // The date-time format is set on every cell in the row, not only
                                // in the time column, before the value is written.
                                excel.Cells[i + 4, j + 1].NumberFormat = "yyyy/MM/dd HH:mm:ss";
                                excel.Cells[i + 4, j + 1] = datagrid[j, i].Value;
                            }
                            // progress is Rows.Count / 100. Below 100 rows it is 0 and the bar
                            // jumps to 100. With 250 rows it is 2, so the bar is set on every
                            // second row to i / 2, and it is capped at 100.
                            if (progress == 0)
                                OnUIThread(() => progressBar1.Value = 100);
                            else
                            {
                                if (i % progress == 0)
                                {
                                    int userProgress = i / progress;
                                    if (userProgress < 100)
                                        OnUIThread(() => progressBar1.Value = i / progress);
                                    else
                                        OnUIThread(() => progressBar1.Value = 100);
                                }

                            }
                        }
                        // Sizes each column to its contents once all cells are filled.
                        excel.Cells.EntireColumn.AutoFit();
                        // Saves a copy of the first workbook to the chosen path. DisplayAlerts is
                        // off, so Excel raises no confirmation prompts.
                        excel.Workbooks[1].SaveCopyAs(fileName);
                    }
                    catch (Exception ex)
                    {
                        // On failure, the full exception and then a fixed message are shown, Excel
                        // is closed, and the buttons come back. The progress bar is left where it
                        // stopped.
                        OnUIThread(() => MessageBox.Show(ex.ToString()));
                        OnUIThread(() => MessageBox.Show("EXCEL Export Error!"));
                        excel.Quit();
                        OnUIThread(() =>
                        {
                            button27.Enabled = true;
                            button25.Enabled = true;
                            button24.Enabled = true;
                            button23.Enabled = true;
                            button30.Enabled = true;
                            button29.Enabled = true;
                            button28.Enabled = true;
                            GC.Collect();
                        });
                        // Restores the culture before this early return, as the success path does
                        // after its last step.
                        Thread.CurrentThread.CurrentCulture = tempCulture;
                        return;
                    }
                    // The success message shows the saved path before Excel is closed and the
                    // buttons are re-enabled.
                    OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.ExportFinish] + "! \n" +
                        Form1.words[(int)Form1.wordName.FilePath] + ":" + fileName));
                    excel.Quit();
                    OnUIThread(() =>
                    {
                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;
                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                        // Only the success path sets the bar back to zero.
                        progressBar1.Value = 0;
                        GC.Collect();
                    });
                    Thread.CurrentThread.CurrentCulture = tempCulture;
                }
            }
            else if (fileExtName.Equals("txt", StringComparison.CurrentCultureIgnoreCase))
            {
                StreamWriter sw = null;
                try
                {
                    // Creates or overwrites the file with StreamWriter's default encoding.
                    sw = new StreamWriter(fileName);

                    // Two title lines, the same texts as in the workbook, followed by two blank
                    // lines.
                    sw.WriteLine(label66.Text +
                              comboBox14.SelectedItem?.ToString());
                    sw.WriteLine(label77.Text +
                        dateTimePicker2.Value.ToString("yyyy/MM"));
                    sw.WriteLine();
                    sw.WriteLine();

                    for (int i = 0; i < datagrid.Columns.Count; i++)
                    {
                        sw.Write(datagrid.Columns[i].HeaderText);
                        // The first header gets three tabs after it and the others two, so the
                        // headers sit over the wider time column.
                        if (i == 0)
                        {
                            sw.Write("\t\t\t");
                        }
                        else
                        {
                            sw.Write("\t\t");
                        }
                    }
                    sw.WriteLine();
                    int progress = (datagrid.Rows.Count / 100);
                    // Cells in a row are separated by two tabs, and the last cell ends the line.
                    // As elsewhere, the last grid row is not written.
                    for (int i = 0; i < datagrid.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j < datagrid.Columns.Count; j++)
                        {
                            if (j == datagrid.Columns.Count - 1)
                            {
                                sw.WriteLine(datagrid[j, i].Value);
                            }
                            else
                            {
                                sw.Write(datagrid[j, i].Value);
                                sw.Write("\t\t");
                            }
                        }
                        // Same progress scale as the workbook branch: the bar is full at once
                        // below 100 rows, otherwise it moves by row index divided by Rows.Count /
                        // 100.
                        if (progress == 0)
                        {
                            OnUIThread(() => progressBar1.Value = 100);
                        }
                        else
                        {
                            if (i % progress == 0)
                            {
                                int userProgress = i / progress;
                                if (userProgress < 100)
                                    OnUIThread(() => progressBar1.Value = i / progress);
                                else
                                    OnUIThread(() => progressBar1.Value = 100);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The failure path shows the same two messages as the workbook branch. The
                    // writer is disposed, which also flushes and closes the file, before the
                    // buttons return.
                    OnUIThread(() => MessageBox.Show(ex.ToString()));
                    OnUIThread(() => MessageBox.Show("EXCEL Export Error!"));
                    sw?.Dispose();
                    sw?.Close();
                    OnUIThread(() =>
                    {
                        button27.Enabled = true;
                        button25.Enabled = true;
                        button24.Enabled = true;
                        button23.Enabled = true;
                        button30.Enabled = true;
                        button29.Enabled = true;
                        button28.Enabled = true;
                        GC.Collect();
                    });
                    return;
                }
                OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.ExportFinish] + "! \n" +
                        Form1.words[(int)Form1.wordName.FilePath] + ":" + fileName));
                // The writer is disposed only after the success message, so the file is flushed
                // when this line runs, not when the message appears.
                sw.Dispose();
                sw.Close();
                OnUIThread(() =>
                {
                    button27.Enabled = true;
                    button25.Enabled = true;
                    button24.Enabled = true;
                    button23.Enabled = true;
                    button30.Enabled = true;
                    button29.Enabled = true;
                    button28.Enabled = true;
                    // Resets the bar and re-enables the buttons in a single UI-thread call.
                    progressBar1.Value = 0;
                    GC.Collect();
                });
            }
            else
            {
                // Neither format: nothing is written, and the buttons come back.
                OnUIThread(() =>
                {
                    button27.Enabled = true;
                    button25.Enabled = true;
                    button24.Enabled = true;
                    button23.Enabled = true;
                    button30.Enabled = true;
                    button29.Enabled = true;
                    button28.Enabled = true;
                });
            }
        }

        /// <summary>
        /// error file轉換
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <returns></returns>
        private String ErrorCodeString(String ErrorCode)
        {
            // Builds "code, text" from the translated word list. An unknown code gives null.
            String EnglishErrorText = null;


            // Case-sensitive exact match. For example, "Er01" matches but "er01" returns null.
            switch (ErrorCode)
            {
                case "Er01":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er01];
                    break;
                case "Er04":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er04];
                    break;
                case "Er05":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er05];
                    break;
                case "Er06":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er06];
                    break;
                case "Er07":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er07];
                    break;
                case "Er08":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er08];
                    break;
                case "Er09":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er09];
                    break;
                case "Er10":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er10];
                    break;
                case "Er11":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er11];
                    break;
                case "Er12":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er12];
                    break;
                case "Er13":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er13];
                    break;
                case "Er14":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er14];
                    break;
                case "Er18":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er18];
                    break;
                case "Er20":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er20];
                    break;
                case "Er26":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er26];
                    break;
                case "Er28":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er28];
                    break;
                case "Er29":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er29];
                    break;
                case "Er30":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er30];
                    break;
                case "Er38":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er38];
                    break;
                case "Er39":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er39];
                    break;
                case "Er43":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er43];
                    break;
                case "Er44":
                    EnglishErrorText = ErrorCode + ", " + Form1.words[(int)Form1.wordName.Er44];
                    break;
            }
            // Null means the code matched none of the cases.
            return EnglishErrorText;
        }
        #endregion

        /// <summary>
        /// Releases the designer components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the Load, button Click and grid CellClick
        /// handlers. The grid is read-only, and the machine combo is a drop-down list, so its index
        /// always matches one of the names defaultSet adds. The picker's designer format and date
        /// are replaced in defaultSet and Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogForm));
            this.button23 = new System.Windows.Forms.Button();
            this.comboBox14 = new System.Windows.Forms.ComboBox();
            this.label66 = new System.Windows.Forms.Label();
            this.button24 = new System.Windows.Forms.Button();
            this.button25 = new System.Windows.Forms.Button();
            this.button27 = new System.Windows.Forms.Button();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.label77 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button30 = new System.Windows.Forms.Button();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.button28 = new System.Windows.Forms.Button();
            this.button29 = new System.Windows.Forms.Button();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // button23
            // 
            this.button23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button23.Location = new System.Drawing.Point(496, 7);
            this.button23.Name = "button23";
            this.button23.Size = new System.Drawing.Size(75, 23);
            this.button23.TabIndex = 47;
            this.button23.Text = "Select";
            this.button23.UseVisualStyleBackColor = true;
            this.button23.Click += new System.EventHandler(this.button23_Click);
            // 
            // comboBox14
            // 
            this.comboBox14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox14.FormattingEnabled = true;
            this.comboBox14.Location = new System.Drawing.Point(166, 8);
            this.comboBox14.Name = "comboBox14";
            this.comboBox14.Size = new System.Drawing.Size(107, 20);
            this.comboBox14.TabIndex = 46;
            // 
            // label66
            // 
            this.label66.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label66.Location = new System.Drawing.Point(9, 7);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(151, 23);
            this.label66.TabIndex = 45;
            this.label66.Text = "Machine :";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button24
            // 
            this.button24.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button24.Location = new System.Drawing.Point(607, 177);
            this.button24.Name = "button24";
            this.button24.Size = new System.Drawing.Size(75, 23);
            this.button24.TabIndex = 44;
            this.button24.Text = "Last";
            this.button24.UseVisualStyleBackColor = true;
            this.button24.Click += new System.EventHandler(this.button24_Click);
            // 
            // button25
            // 
            this.button25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button25.Location = new System.Drawing.Point(531, 177);
            this.button25.Name = "button25";
            this.button25.Size = new System.Drawing.Size(75, 23);
            this.button25.TabIndex = 43;
            this.button25.Text = "First";
            this.button25.UseVisualStyleBackColor = true;
            this.button25.Click += new System.EventHandler(this.button25_Click);
            // 
            // button27
            // 
            this.button27.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button27.Location = new System.Drawing.Point(440, 177);
            this.button27.Name = "button27";
            this.button27.Size = new System.Drawing.Size(90, 23);
            this.button27.TabIndex = 41;
            this.button27.Text = "Export";
            this.button27.UseVisualStyleBackColor = true;
            this.button27.Click += new System.EventHandler(this.button27_Click);
            // 
            // dataGridView2
            // 
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new System.Drawing.Point(6, 210);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersWidth = 51;
            this.dataGridView2.RowTemplate.Height = 24;
            this.dataGridView2.Size = new System.Drawing.Size(676, 184);
            this.dataGridView2.TabIndex = 40;
            this.dataGridView2.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellClick);
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "yyyy  MM";
            this.dateTimePicker2.Location = new System.Drawing.Point(346, 7);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.ShowUpDown = true;
            this.dateTimePicker2.Size = new System.Drawing.Size(128, 22);
            this.dateTimePicker2.TabIndex = 37;
            this.dateTimePicker2.Value = new System.DateTime(2009, 6, 11, 0, 0, 0, 0);
            // 
            // label77
            // 
            this.label77.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label77.Location = new System.Drawing.Point(279, 6);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(60, 25);
            this.label77.TabIndex = 38;
            this.label77.Text = "Month :";
            this.label77.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.checkBox3);
            this.groupBox6.Controls.Add(this.checkBox2);
            this.groupBox6.Controls.Add(this.checkBox12);
            this.groupBox6.Controls.Add(this.checkBox1);
            this.groupBox6.Controls.Add(this.button30);
            this.groupBox6.Controls.Add(this.checkBox13);
            this.groupBox6.Controls.Add(this.checkBox14);
            this.groupBox6.Controls.Add(this.checkBox16);
            this.groupBox6.Controls.Add(this.checkBox9);
            this.groupBox6.Controls.Add(this.checkBox10);
            this.groupBox6.Controls.Add(this.checkBox11);
            this.groupBox6.Controls.Add(this.button28);
            this.groupBox6.Controls.Add(this.button29);
            this.groupBox6.Controls.Add(this.checkBox7);
            this.groupBox6.Controls.Add(this.checkBox8);
            this.groupBox6.Location = new System.Drawing.Point(6, 34);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(676, 130);
            this.groupBox6.TabIndex = 39;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Filter";
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(312, 97);
            this.checkBox3.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(126, 16);
            this.checkBox3.TabIndex = 40;
            this.checkBox3.Text = "Battery Capacity Low";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(312, 71);
            this.checkBox2.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(110, 16);
            this.checkBox2.TabIndex = 39;
            this.checkBox2.Text = "Test to battery low";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox12
            // 
            this.checkBox12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox12.Location = new System.Drawing.Point(312, 17);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.Size = new System.Drawing.Size(117, 20);
            this.checkBox12.TabIndex = 29;
            this.checkBox12.Text = "Power Restored";
            this.checkBox12.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox1.Location = new System.Drawing.Point(163, 17);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(143, 20);
            this.checkBox1.TabIndex = 38;
            this.checkBox1.Text = "UPS Failed / Battery disconnect";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // button30
            // 
            this.button30.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button30.Location = new System.Drawing.Point(577, 18);
            this.button30.Name = "button30";
            this.button30.Size = new System.Drawing.Size(93, 23);
            this.button30.TabIndex = 37;
            this.button30.Text = "Select All";
            this.button30.UseVisualStyleBackColor = true;
            this.button30.Click += new System.EventHandler(this.button30_Click);
            // 
            // checkBox13
            // 
            this.checkBox13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox13.Location = new System.Drawing.Point(163, 69);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(143, 20);
            this.checkBox13.TabIndex = 36;
            this.checkBox13.Text = "Shutdown UPS";
            this.checkBox13.UseVisualStyleBackColor = true;
            // 
            // checkBox14
            // 
            this.checkBox14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox14.Location = new System.Drawing.Point(163, 95);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new System.Drawing.Size(143, 20);
            this.checkBox14.TabIndex = 35;
            this.checkBox14.Text = "Over Load";
            this.checkBox14.UseVisualStyleBackColor = true;
            // 
            // checkBox16
            // 
            this.checkBox16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox16.Location = new System.Drawing.Point(163, 43);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.Size = new System.Drawing.Size(143, 20);
            this.checkBox16.TabIndex = 33;
            this.checkBox16.Text = "Self Test";
            this.checkBox16.UseVisualStyleBackColor = true;
            // 
            // checkBox9
            // 
            this.checkBox9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox9.Location = new System.Drawing.Point(312, 43);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(117, 20);
            this.checkBox9.TabIndex = 32;
            this.checkBox9.Text = "Shutdown OS";
            this.checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox10
            // 
            this.checkBox10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox10.Location = new System.Drawing.Point(13, 69);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(144, 20);
            this.checkBox10.TabIndex = 31;
            this.checkBox10.Text = "Power Failure";
            this.checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox11
            // 
            this.checkBox11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox11.Location = new System.Drawing.Point(13, 95);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(144, 20);
            this.checkBox11.TabIndex = 30;
            this.checkBox11.Text = "Battery Low";
            this.checkBox11.UseVisualStyleBackColor = true;
            // 
            // button28
            // 
            this.button28.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button28.Location = new System.Drawing.Point(577, 51);
            this.button28.Name = "button28";
            this.button28.Size = new System.Drawing.Size(93, 23);
            this.button28.TabIndex = 28;
            this.button28.Text = "Clear";
            this.button28.UseVisualStyleBackColor = true;
            this.button28.Click += new System.EventHandler(this.button28_Click);
            // 
            // button29
            // 
            this.button29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button29.Location = new System.Drawing.Point(577, 81);
            this.button29.Name = "button29";
            this.button29.Size = new System.Drawing.Size(93, 23);
            this.button29.TabIndex = 27;
            this.button29.Text = "Filter";
            this.button29.UseVisualStyleBackColor = true;
            this.button29.Click += new System.EventHandler(this.button29_Click);
            // 
            // checkBox7
            // 
            this.checkBox7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox7.Location = new System.Drawing.Point(13, 17);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(144, 20);
            this.checkBox7.TabIndex = 12;
            this.checkBox7.Text = "Connect UPS";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox8
            // 
            this.checkBox8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox8.Location = new System.Drawing.Point(13, 43);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(144, 20);
            this.checkBox8.TabIndex = 7;
            this.checkBox8.Text = "Disconnect UPS";
            this.checkBox8.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 177);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 48;
            this.label1.Text = "Work Progress";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(142, 177);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(290, 23);
            this.progressBar1.TabIndex = 50;
            // 
            // EventLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(696, 409);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.button23);
            this.Controls.Add(this.comboBox14);
            this.Controls.Add(this.label66);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.button24);
            this.Controls.Add(this.button25);
            this.Controls.Add(this.dateTimePicker2);
            this.Controls.Add(this.button27);
            this.Controls.Add(this.label77);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "EventLogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Log";
            this.Load += new System.EventHandler(this.EventLogForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
