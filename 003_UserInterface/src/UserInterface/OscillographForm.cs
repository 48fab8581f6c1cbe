/*
 * Reads timestamped Input Voltage, Output Voltage, Frequency and Battery Capacious rows for one
 * machine from an Access database through OLE DB, and plots them as coloured line charts on a
 * bitmap shown in pictureBox1. Form load, the OK button, a comboBox10 change and the refresh timer
 * all call LoadDBToArray. It works out the time window, with PastTime storing the window start in
 * StartTime and thePastTime, then runs the query and copies the rows into arrays before calling
 * paint. paint converts timestamps to seconds from that start with dtToTotalSeconds, so PastTime
 * must run before it. It then maps seconds to pixels with the tables indexed by INDEX and draws
 * the matching legend through ChooseLegend.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace UserInterface
{
    public partial class OscillographForm : Form
    {
        /// <summary>
        /// Holds the HH:mm text put into textBox1 at load; button32_Click writes it back when the
        /// entered time is shorter than four characters.
        /// </summary>
        private String OpenFormTime;
        //陣列為控制每個選擇項目其時距分別為0~9
        private int[] TimeRangeIndex = new int[] { 60, 600, 1200, 1800, 3600, 7200, 14400, 21600, 43200, 86400 };
        /// <summary>
        /// Seconds between vertical grid lines for each range; TimeRangeIndex / Block gives the
        /// tick count, for example 7200 / 300 = 24 ticks for index 5.
        /// </summary>
        private int[] Block = new int[] { 10,30,60,60,120,300,600,900,1800,3600};
        /// <summary>
        /// Unit caption printed under the time axis; it is the unit in which the matching Mul entry
        /// is written.
        /// </summary>
        private string[] TimeScale = new string[] { "(Sec)","(Sec)","(Sec)","(Min)", "(Min)","(Min)", "(Min)","(Min)", "(Min)","(Hour)"};
        /// <summary>
        /// Copy of comboBox1.SelectedIndex taken at the start of each LoadDBToArray; PastTime and
        /// paint read it instead of the combo box, so every table lookup in one redraw uses the
        /// same index.
        /// </summary>
        private int INDEX = 0;//取得按下選單選項後的index+
        /// <summary>
        /// Set so that the first comboBox10 SelectedIndexChanged, raised when defaultSet selects
        /// index 0 during load, does not start a load before comboBox1 and textBox1 are ready.
        /// </summary>
        private bool firstTimeOpen = true;

        //分基本縮放尺寸與高解析度時的縮放尺寸
        private int[] boardLength = new int[] { 600, 1200, 1800 };
        /// <summary>
        /// Tick label step in the unit of TimeScale, equal to Block converted to that unit: index 4
        /// has Block 120 s, which is 2 minutes, so its ticks read 0, 2, 4 (Min).
        /// </summary>
        private int[] Mul = new int[] { 10, 30, 60, 1, 2, 5, 10, 15, 30, 1 };

        //先準備好兩個陣列
        private double[] TotalSeconds;
        private int[] TotalSecondsBlank;

        /// <summary>
        /// Day of month, hour, minute and second of the window start, stored by PastTime;
        /// dtToTotalSeconds subtracts it from each sample. It is a zero TimeSpan until PastTime has
        /// run once.
        /// </summary>
        private TimeSpan StartTime;
        /// <summary>
        /// Full start DateTime from PastTime; dtToTotalSeconds uses its month and year to detect
        /// samples that fall in the following month.
        /// </summary>
        private DateTime thePastTime = DateTime.Now;

        public OscillographForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sizes the chart, sets the picker to today and applies texts and lists through
        /// defaultSet. It then selects the two-hour range and puts the current time in textBox1 as
        /// the window end before the first load, because LoadDBToArray reads all of these.
        /// </summary>
        private void OscillographForm_Load(object sender, EventArgs e)
        {
            //畫面的初始化
            pictureBox1.Width = 1800;
            pictureBox1.Height = 350;
            // Provisional width only; LoadDBToArray resets this.Width from the selected range.
            Width = 1905;
            //picturebox顯示區塊的大小
            dateTimePicker3.Value = DateTime.Now;

            //設定語系
            defaultSet();
            // Index 5 selects the 7200 s range, which uses the 1200-pixel board since 5 / 4 = 1.
            comboBox1.SelectedIndex = 5;
            // Current time as zero-padded HH:mm, for example 9:05 becomes "09:05", so it passes
            // the four-character and split checks in button32_Click.
            textBox1.Text = DateTime.Now.Hour.ToString("00") + ":" + DateTime.Now.Minute.ToString("00");

            // Taken after textBox1 is filled so it holds a valid fallback time.
            OpenFormTime = textBox1.Text;

            // Draws the chart once on opening with the defaults chosen above.
            LoadDBToArray();
        }

        /// <summary>
        /// Reapplies fonts by newGeneralForm.LanguageInd, Arial 9 pt for 11, a 14 pt font for 12
        /// and 9 pt otherwise. Texts and list items from Form1.words are reloaded only when
        /// changLan is true.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            if (newGeneralForm.LanguageInd == 11)
            {


                label92.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label92.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                label92.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
            }
            // The list orders below must match defaultSet, because paint and the legends read
            // positions, not texts.
            if (changLan){
                this.Text = Form1.words[45];
                label92.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
                label91.Text = Form1.words[96] + ":";
                button32.Text = Form1.words[121];
                label93.Text = Form1.words[122] + ":";
                label55.Text = Form1.words[123] + ":";

                // Items.Clear leaves comboBox22 with no selection, and this method only reselects
                // comboBox1.
                comboBox22.Items.Clear();
                comboBox22.Items.Add(Form1.words[66]);
                comboBox22.Items.Add(Form1.words[49]);
                comboBox22.Items.Add(Form1.words[50]);
                comboBox22.Items.Add(Form1.words[51]);
                comboBox22.Items.Add(Form1.words[53]);


                // Ten entries, one per slot of TimeRangeIndex, Block, TimeScale and Mul; adding or
                // removing one needs those arrays changed with it.
                comboBox1.Items.Clear();
                comboBox1.Items.Add(Form1.words[276]);
                comboBox1.Items.Add(Form1.words[277]);
                comboBox1.Items.Add(Form1.words[278]);
                comboBox1.Items.Add(Form1.words[279]);
                comboBox1.Items.Add(Form1.words[280]);
                comboBox1.Items.Add(Form1.words[281]);
                comboBox1.Items.Add(Form1.words[282]);
                comboBox1.Items.Add(Form1.words[283]);
                comboBox1.Items.Add(Form1.words[284]);
                comboBox1.Items.Add(Form1.words[285]);
                // Reselects the two-hour range after clearing; comboBox1 has no change handler, so
                // this does not reload the chart.
                comboBox1.SelectedIndex = 5;

                label1.Text = Form1.words[49];
                label2.Text = Form1.words[50];
                label3.Text = Form1.words[51];
                label4.Text = Form1.words[53];
                label5.Text = Form1.words[(int)Form1.wordName.NoDataToExport] + "!";
                label6.Text = Form1.words[246];  
            }
        }


        /// <summary>
        /// Load-time setup. It applies the same fonts and texts as ChangeLanguage, fills the
        /// machine list and selects the first entry of comboBox21, comboBox22 and comboBox10.
        /// </summary>
        private void defaultSet()
        {
            if (newGeneralForm.LanguageInd == 11)
            {


                label92.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label92.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("新細明體", 14F, System.Drawing.FontStyle.Regular);
            }
            else
            {
                label92.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label91.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                button32.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label93.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label55.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                comboBox22.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
                label4.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular);
            }
            this.Text = Form1.words[45];
            label92.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
            label91.Text = Form1.words[96] + ":";
            button32.Text = Form1.words[121];
            label93.Text = Form1.words[122] + ":";
            label55.Text = Form1.words[123] + ":";

            comboBox22.Items.Clear();
            // Position 0 means all series; positions 1 to 4 match label1 to label4 and the data
            // columns in query order, and paint uses this index as DataNameIndex.
            comboBox22.Items.Add(Form1.words[66]);
            comboBox22.Items.Add(Form1.words[49]);
            comboBox22.Items.Add(Form1.words[50]);
            comboBox22.Items.Add(Form1.words[51]);
            comboBox22.Items.Add(Form1.words[53]);


            comboBox1.Items.Clear();
            comboBox1.Items.Add(Form1.words[276]);
            comboBox1.Items.Add(Form1.words[277]);
            comboBox1.Items.Add(Form1.words[278]);
            comboBox1.Items.Add(Form1.words[279]);
            comboBox1.Items.Add(Form1.words[280]);
            comboBox1.Items.Add(Form1.words[281]);
            comboBox1.Items.Add(Form1.words[282]);
            comboBox1.Items.Add(Form1.words[283]);
            comboBox1.Items.Add(Form1.words[284]);
            comboBox1.Items.Add(Form1.words[285]);
            // Display format only; LoadDBToArray builds its query strings from Value, not from
            // this text.
            dateTimePicker3.Format = DateTimePickerFormat.Custom;
            dateTimePicker3.CustomFormat = "yyyy/MM/dd";

            // Adds Form1.MachineName entries up to the count in the string Form1.MachineCount,
            // from "1" to "4"; other values add none.
            if (Form1.MachineCount == "1"){
                comboBox21.Items.Add(Form1.MachineName[0]);
            }
            else if (Form1.MachineCount == "2") 
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
            }
            else if (Form1.MachineCount == "3")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
                comboBox21.Items.Add(Form1.MachineName[2]);
            }
            else if (Form1.MachineCount == "4")
            {
                comboBox21.Items.Add(Form1.MachineName[0]);
                comboBox21.Items.Add(Form1.MachineName[1]);
                comboBox21.Items.Add(Form1.MachineName[2]);
                comboBox21.Items.Add(Form1.MachineName[3]);
            }
            // Needs at least one machine in the list. The index chosen here becomes the table
            // suffix in LoadDBToArray, so index 2 reads Machine2.
            comboBox21.SelectedIndex = 0;
            comboBox22.SelectedIndex = 0;
            // Raises comboBox10_SelectedIndexChanged, which firstTimeOpen absorbs.
            comboBox10.SelectedIndex = 0;

            // Legend captions use the same word indexes as comboBox22 entries 1 to 4.
            label1.Text = Form1.words[49];
            label2.Text = Form1.words[50];
            label3.Text = Form1.words[51];
            label4.Text = Form1.words[53];
            label5.Text = Form1.words[(int)Form1.wordName.NoDataToExport] + "!";
            label6.Text = Form1.words[246];  
        }

        /// <summary>
        /// Validates the HH:mm end time in textBox1 and reloads. The selectors and the button are
        /// disabled for the whole run and re-enabled on each error path here or inside
        /// LoadDBToArray.
        /// </summary>
        private void button32_Click(object sender, EventArgs e)
        {
            comboBox21.Enabled = false;
            comboBox22.Enabled = false;
            comboBox10.Enabled = false;
            button32.Enabled = false;

            //checkime format
            String CTime = textBox1.Text;
            // Catches text too short to be HH:mm, for example "9:5". The last good opening time is
            // restored and nothing is loaded.
            if (CTime.Length < 4)
            {
                textBox1.Text = OpenFormTime;
                MessageBox.Show(Form1.words[(int)Form1.wordName.Time] + ":" + Form1.words[124] + " 00:00~23:59");
                textBox1.Focus();
                comboBox21.Enabled = true;
                comboBox22.Enabled = true;
                comboBox10.Enabled = true;
                button32.Enabled = true;
            }
            else
            {
                // A text without a colon, such as "0930", makes split1[1] throw, which the catch
                // below reports. Extra parts are ignored, so "12:30:45" reads as 12 and 30.
                String[] split1 = CTime.Split(':');
                int hh = -1;
                int mm = -1;
                try
                {
                    // Convert.ToInt16 throws on non-numeric text such as "ab", and every parse
                    // failure ends in the same message.
                    hh = Convert.ToInt16(split1[0]);
                    mm = Convert.ToInt16(split1[1]);
                }
                catch
                {
                    MessageBox.Show(Form1.words[(int)Form1.wordName.Time] + ":" + Form1.words[124] + " 00:00~23:59");
                    textBox1.Focus();
                    comboBox21.Enabled = true;
                    comboBox22.Enabled = true;
                    comboBox10.Enabled = true;
                    button32.Enabled = true;
                    return;
                }

                // Accepts only hours 0 to 23 and minutes 0 to 59, so "24:00" or "10:60" is
                // rejected here rather than failing when the DateTime is built.
                if ((hh > 23) || (hh < 0) || (mm < 0) || (mm >= 60))
                {
                    MessageBox.Show(Form1.words[(int)Form1.wordName.Time] + ":" + Form1.words[124] + " 00:00~23:59");
                    textBox1.Focus();
                    comboBox21.Enabled = true;
                    comboBox22.Enabled = true;
                    comboBox10.Enabled = true;
                    button32.Enabled = true;
                    return;
                }
                else
                {
                    // The controls are re-enabled inside LoadDBToArray once the query succeeds.
                    LoadDBToArray();
                }
            }
        }

        //此函數為按下OK時的動作包含，Data的匯入與圖片的繪製
        private void LoadDBToArray()
        {
            // Queries the selected machine for the chosen window, merging rows from a monthly file
            // when the window starts in an earlier month. It converts the rows into HumanArray and
            // LimitedDT, then hands them to paint. A database failure closes the form.
            bool OneDay;
            String start, end;
            DateTime[] LimitedDT = null;
            double[,] HumanArray = null;

            // comboBox21 index 0 to 3 selects table Machine0 to Machine3 in
            // CreateCommandForDifferentMachines.
            string dataSheetName = "Machine" + comboBox21.SelectedIndex.ToString();
            // Fixed here for the rest of this load, including PastTime and paint.
            INDEX = comboBox1.SelectedIndex;

            String tempDate = dateTimePicker3.Value.ToString("yyyy/MM/dd");
            // 0 draws all four series; 1 to 4 draw a single column.
            int DataNameIndex = comboBox22.SelectedIndex;

            //背景顏色
            SolidBrush sb = new SolidBrush(Color.Gray);
            // A plain gray image is shown while the query runs; paint replaces it with the final
            // chart.
            Bitmap bm = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.LightGray, 1);

            // Integer division groups the ten ranges: indexes 0 to 3 use 600 px, 4 to 7 use 1200
            // px, and 8 and 9 use 1800 px.
            int boardWidth = boardLength[(INDEX / 4)];  //根據INDEX來選擇不同長度模式的調整
            this.Width = boardWidth + 105;               //調整視窗顯示大小，設置右邊間隔為5
            pictureBox1.Width = boardWidth + 100;         //調整picturebox大小，設置左邊間隔為40
            // The 600-pixel board would give a 705-pixel window, so the window is kept at 1000 px
            // wide.
            if (boardWidth < 961)
            {
                this.Width = 1000;
            }
            // The 1800-pixel board fills the primary screen's working width, with a picture 1900
            // px wide.
            if (boardWidth > 1700)
            {
                this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                pictureBox1.Width = 1900;
            }

            // Gray fill starting 40 px in, the same left edge that paint's yellow background uses.
            Rectangle rec = new Rectangle(40, 0, boardWidth + 100, 360);
            bg.FillRectangle(sb, rec);
            pictureBox1.Image = bm;

            // With no hour selected the window is the whole day; otherwise it ends at the textBox1
            // time on the picked date and reaches back by the selected range.
            if (comboBox10.SelectedIndex == -1)     //顯示為該天的顯示範圍
            {
                start = "00:00";
                end = "23:59";
                OneDay = true;
            }
            else       //○月○日○時○分的向前推○○時間範圍
            {
                // Hour and minute from textBox1 are combined with the picker's date to give the
                // window end.
                int[] GetHourMinTime = new int[2];
                string[] FormHourMin = new string[2];
                FormHourMin = textBox1.Text.Split(':');
                // textBox1 may have been edited since button32 checked it (the timer and comboBox10
                // reload without that check): a bad value reports the format, as button32 does, and
                // gives the controls back without a reload.
                DateTime dt;
                try
                {
                    GetHourMinTime[0] = Convert.ToInt16(FormHourMin[0]);//HOUR
                    GetHourMinTime[1] = Convert.ToInt16(FormHourMin[1]);//MIN

                    // The DateTime constructor throws for hour 24 or minute 60, and that is
                    // reported like a parse failure.
                    dt = new DateTime(dateTimePicker3.Value.Year, dateTimePicker3.Value.Month, dateTimePicker3.Value.Day, GetHourMinTime[0], GetHourMinTime[1], 0);
                }
                catch
                {
                    MessageBox.Show(Form1.words[(int)Form1.wordName.Time] + ":" + Form1.words[124] + " 00:00~23:59");
                    comboBox21.Enabled = true;
                    comboBox22.Enabled = true;
                    comboBox10.Enabled = true;
                    button32.Enabled = true;
                    return;
                }
                // Both bounds use the same yyyy/MM/dd HH:mm:ss pattern as the query's Format(date,
                // ...), so the Between test is a text comparison. For example, end 01:00 with
                // INDEX 5 gives a start at 23:00 on the previous day.
                end = dt.ToString("yyyy/MM/dd HH:mm:ss");
                start = PastTime(dt).ToString("yyyy/MM/dd HH:mm:ss");
                OneDay = false;
            }

            try
            {
                // This connection uses the default connection string from
                // DataConnection.AccessDataConnection.
                OleDbConnection conn = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString);
                conn.Open();

                using (OleDbCommand cmd = CreateCommandForDifferentMachines(dataSheetName, conn))
                {
                    // OLE DB binds these by position, so the start must be added before the end to
                    // match the order in the Between clause.
                    cmd.Parameters.Add(new OleDbParameter("@TimeRangeStart", OleDbType.VarChar)).Value = start;
                    cmd.Parameters.Add(new OleDbParameter("@TimeRangeEnd", OleDbType.VarChar)).Value = end;

                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                    DataSet ds = new DataSet();

                    da.Fill(ds, dataSheetName);

                    // Only a window that starts outside the current month also reads a monthly
                    // file, the one for the start's month.
                    if (!(Convert.ToDateTime(start).Year == DateTime.Now.Year && Convert.ToDateTime(start).Month == DateTime.Now.Month))
                    {
                        // A missing monthly file is not an error; only the rows from the first
                        // connection are used then.
                        if (DataConnection.AccessDataConnection.CheckAccessFileExists(Convert.ToDateTime(start)))
                        {
                            using (OleDbConnection conn2 = new OleDbConnection(DataConnection.AccessDataConnection.CreateAccessConnectionStringForMonth(Convert.ToDateTime(start))))
                            {
                                conn2.Open();

                                using (OleDbCommand cmd2 = CreateCommandForDifferentMachines(dataSheetName, conn2))
                                {
                                    cmd2.Parameters.Add(new OleDbParameter("@TimeRangeStart", OleDbType.VarChar)).Value = start;
                                    cmd2.Parameters.Add(new OleDbParameter("@TimeRangeEnd", OleDbType.VarChar)).Value = end;
                                    OleDbDataAdapter da2 = new OleDbDataAdapter(cmd2);
                                    DataSet ds2 = new DataSet();
                                    da2.Fill(ds2, dataSheetName);
                                    // With no primary key defined, merged rows are appended to the
                                    // same-named table; the view below puts them in time order.
                                    ds.Merge(ds2);
                                    // The grid binds through the table's DefaultView, so this sort
                                    // decides the row order read back below.
                                    ds.Tables[dataSheetName].DefaultView.Sort = "[Time]";
                                }
                            }
                        }
                    }

                    // The hidden grid serves only as the route from the DataTable to the arrays;
                    // column 0 is the formatted Time text.
                    dataGridView1.DataSource = ds.Tables[dataSheetName];
                    int rowCounter = dataGridView1.RowCount;
                    int columnCounter = dataGridView1.ColumnCount;
                    // One timestamp per grid row; paint receives its length as the sample count.
                    LimitedDT = new DateTime[rowCounter];

                    short[] SHORTARRAY = new short[rowCounter];
                    short[] SHORTARRAY2 = new short[rowCounter];
                    short[] SHORTARRAY3 = new short[rowCounter];
                    short[] SHORTARRAY4 = new short[rowCounter];

                    // One column fewer than the grid because the Time column goes to LimitedDT;
                    // HumanArray[i, 0] to [i, 3] follow the query's column order.
                    HumanArray = new double[rowCounter, columnCounter - 1];
                    for (int i = 0; i < rowCounter; i++)
                    {
                        for (int j = 1; j < columnCounter; j++)
                            HumanArray[i, j - 1] = Convert.ToDouble(dataGridView1[j, i].Value);
                        LimitedDT[i] = Convert.ToDateTime(dataGridView1[0, i].Value);
                    }

                    // The normal path returns control to the user here, before drawing.
                    comboBox21.Enabled = true;
                    comboBox22.Enabled = true;
                    comboBox10.Enabled = true;
                    button32.Enabled = true;

                    // Fewer than two rows gives a message; paint still draws the empty grid but no
                    // lines.
                    if (!(LimitedDT.Length > 1)) MessageBox.Show(Form1.words[(int)Form1.wordName.NoData] + "!");
                }
                conn.Close();
            }
            catch//若access檔案沒有時判斷為丟出警告訊息關閉視窗
            {
                // Any exception in the query block lands here: the form closes before the message
                // appears, and paint is skipped.
                Close();
                MessageBox.Show(Form1.words[120] + "!");//"無法找到指定資料檔，在換置文件時有誤!"
                return;
            }
            // OneDay decides between the fixed 24-hour axis and the range-based axis.
            paint(OneDay, HumanArray, LimitedDT, DataNameIndex);
        }

        /// <summary>
        /// Builds the SELECT for table Machine0 to Machine3 by name, and any other name falls back
        /// to Machine0. The caller adds the two parameters and disposes the command.
        /// </summary>
        private static OleDbCommand CreateCommandForDifferentMachines(string MachineName, OleDbConnection conn)
        {
            switch (MachineName)
            {
                case "Machine0":

                    // Column order here fixes the array layout in LoadDBToArray and the series
                    // mapping in paint: Time, Input Voltage, Output Voltage, Frequency, Battery
                    // Capacious.
                    return new OleDbCommand(@"Select Format(date, 'yyyy/MM/dd HH:mm:ss') AS [Time], 
                    [InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage],  
                    [Frequency], [BatteryCapacious] AS [Battery Capacious] 
                    From Machine0
                    Where Format(date, 'yyyy/MM/dd HH:mm:ss')
                    Between @TimeRangeStart and @TimeRangeEnd
                    Order By[date]", conn);
                case "Machine1":
                    return new OleDbCommand(@"Select Format(date, 'yyyy/MM/dd HH:mm:ss') AS [Time], 
                    [InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage],  
                    [Frequency], [BatteryCapacious] AS [Battery Capacious] 
                    From Machine1
                    Where Format(date, 'yyyy/MM/dd HH:mm:ss')
                    Between @TimeRangeStart and @TimeRangeEnd
                    Order By[date]", conn);
                case "Machine2":
                    return new OleDbCommand(@"Select Format(date, 'yyyy/MM/dd HH:mm:ss') AS [Time], 
                    [InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage],  
                    [Frequency], [BatteryCapacious] AS [Battery Capacious] 
                    From Machine2
                    Where Format(date, 'yyyy/MM/dd HH:mm:ss')
                    Between @TimeRangeStart and @TimeRangeEnd
                    Order By[date]", conn);
                case "Machine3":
                    return new OleDbCommand(@"Select Format(date, 'yyyy/MM/dd HH:mm:ss') AS [Time], 
                    [InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage],  
                    [Frequency], [BatteryCapacious] AS [Battery Capacious] 
                    From Machine3
                    Where Format(date, 'yyyy/MM/dd HH:mm:ss')
                    Between @TimeRangeStart and @TimeRangeEnd
                    Order By[date]", conn);
                // Any unmatched name reads Machine0.
                default:
                    return new OleDbCommand(@"Select Format(date, 'yyyy/MM/dd HH:mm:ss') AS [Time], 
                    [InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage],  
                    [Frequency], [BatteryCapacious] AS [Battery Capacious] 
                    From Machine0
                    Where Format(date, 'yyyy/MM/dd HH:mm:ss')
                    Between @TimeRangeStart and @TimeRangeEnd
                    Order By[date]", conn);
            }
        }

        /// <summary>
        /// Moves the end time back by TimeRangeIndex[INDEX] seconds and stores the result both as
        /// StartTime and as thePastTime for dtToTotalSeconds.
        /// </summary>
        private DateTime PastTime(DateTime Time0)           //增加對應生成StartTime的切換，使得設定不同時間長度也會有不同間距
        {
            DateTime time= Time0;

            // Each case equals Time0.AddSeconds(-TimeRangeIndex[INDEX]); an INDEX outside 0 to 9
            // leaves the start equal to the end.
            switch (INDEX)
            {
                case 0:
                    time = Time0.AddSeconds(-TimeRangeIndex[0]);
                    break;
                case 1:
                    time = Time0.AddSeconds(-TimeRangeIndex[1]);
                    break;
                case 2:
                    time = Time0.AddSeconds(-TimeRangeIndex[2]);
                    break;
                case 3:
                    time = Time0.AddSeconds(-TimeRangeIndex[3]);
                    break;
                case 4:
                    time = Time0.AddSeconds(-TimeRangeIndex[4]);
                    break;
                case 5:
                    time = Time0.AddSeconds(-TimeRangeIndex[5]);
                    break;
                case 6:
                    time = Time0.AddSeconds(-TimeRangeIndex[6]);
                    break;
                case 7:
                    time = Time0.AddSeconds(-TimeRangeIndex[7]);
                    break;
                case 8:
                    time = Time0.AddSeconds(-TimeRangeIndex[8]);
                    break;
                case 9:
                    time = Time0.AddSeconds(-TimeRangeIndex[9]);
                    break;
                default:
                    break;
            }
            // The day of month is part of the span, so a sample on a later day of the same month
            // gets a larger offset. The month itself is dropped and handled in dtToTotalSeconds.
            StartTime = new TimeSpan(time.Day, time.Hour, time.Minute, time.Second);
            thePastTime = time;
            return time;
        }

        //此函數為繪製圖片
        private void paint(bool RangeOneDay, double[,] DBArray, DateTime[] dt, int DataNameIndex)
        {
            // Draws the background, axes and tick labels, then the data lines and legend, onto a
            // new bitmap sized to pictureBox1. Values are plotted one pixel per unit above the
            // baseline at y 305, so the scale runs from 0 to 300.
            Bitmap bm = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.LightGray, 1);
            SolidBrush sb = new SolidBrush(Color.LightYellow);

            //大圖範圍固定
            if (RangeOneDay)
            {
                // The one-day layout is fixed at 24 hours times 75 px, which is 1800 px of plot
                // starting at x 90.
                Rectangle rec = new Rectangle(40, 0, 1860, 360);
                bg.FillRectangle(sb, rec);
                // Horizontal lines at y 55 to 305, 50 px apart, labelled 250 down to 0; the line
                // drawn after the loop at y 5 stands for 300.
                for (int i = 1; i < 7; i++)
                {
                    bg.DrawLine(p, 90, 5 + 50 * i, 1890, 5 + 50 * i);
                    bg.DrawString(Convert.ToString(50 * (6 - i)), new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.Black), 60, 47 + (50 * (i - 1)));
                }
                bg.DrawLine(p, 90, 5, 1890, 5);

                //Y軸(橫線)間隔75
                int NumSep = 75;
                // One vertical line per hour, 75 px apart, labelled 0 to 23; 75 px per 3600 s is
                // the same 48 seconds per pixel used for the data below.
                for (int t = 0; t < 24; t++)
                {
                    bg.DrawLine(p, 90 + NumSep * t, 5, 90 + NumSep * t, 305);
                    bg.DrawString(Convert.ToString(t), new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.Black), 85 + NumSep * t, 310);    //數字標示
                }
                // Closing line at x 1890, the end of hour 23.
                bg.DrawLine(p, 90 + NumSep * 24, 5, 90 + NumSep * 24, 305);
                bg.DrawString("(Hour)", new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.Black), 950, 330);    //數字標示
            }
            else
            {
                // Repeats LoadDBToArray's sizing so the picture width matches the board for this
                // INDEX.
                int boardWidth = boardLength[(INDEX / 4)];
                this.Width = boardWidth + 105;               //調整視窗顯示大小，設置右邊間隔為5
                pictureBox1.Width = boardWidth + 100;         //調整picturebox大小，設置左邊間隔為40
                if (boardWidth < 961)
                {
                    this.Width = 1000;
                }
                if (boardWidth > 1700)
                {
                    this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
                    pictureBox1.Width = 1900;
                }

                Rectangle rec = new Rectangle(40, 0, boardWidth + 100, 360);
                bg.FillRectangle(sb, rec);
                // Same value grid as the one-day layout, but cut at the board's right edge.
                for (int i = 1; i < 7; i++)
                {
                    bg.DrawLine(p, 90, 5 + 50 * i, boardWidth + 90, 5 + 50 * i);
                    bg.DrawString(Convert.ToString(50 * (6 - i)), new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.Black), 60, 47 + (50 * (i - 1)));
                }
                bg.DrawLine(p, 90, 5, boardWidth + 90, 5);

                // Number of ticks across the board, for example 7200 / 300 = 24.
                int NumOfTimeScale = TimeRangeIndex[INDEX] / Block[INDEX];
                // Pixels per tick, with integer division: 1200 / 24 = 50 px for index 5.
                int pint = boardWidth / NumOfTimeScale;

                for (int t = 0; t < NumOfTimeScale; t++)
                {
                    // Ticks run from the right edge, the end time, leftwards, so labels count time
                    // back from the end: for index 5 tick 1 is at x 1240 and reads 5 (Min).
                    bg.DrawLine(p, 90 + boardWidth - pint * t, 5, 90 + boardWidth - pint * t, 305);
                    bg.DrawString(Convert.ToString(t * Mul[INDEX]), new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.RosyBrown), 85 + boardWidth - pint * t, 310);    //數字標示
                }
                // Left border at x 90, the window start.
                bg.DrawLine(p, 90, 5, 90, 305);
                bg.DrawString(TimeScale[INDEX], new Font("Times New Roman", 10), new SolidBrush(System.Drawing.Color.Black), boardWidth / 2 + 50, 330);    //數字標示
            }
            // With fewer than two timestamps only the grid is shown and the legend is left as it
            // was.
            if (!(dt.Length > 1)) { pictureBox1.Image = bm; return; }
            if (dt.Length > 1)
            {
                // label5 is shown until a load returns at least two rows.
                label5.Visible = false;
                // Both arrays hold one entry fewer than dt, and dtToTotalSeconds fills exactly
                // that many, so the last row of dt is not plotted.
                TotalSeconds = new double[dt.Length - 1];
                TotalSecondsBlank = new int[dt.Length - 1];
                // Passing false makes every offset relative to StartTime from the last PastTime
                // call, in the one-day layout too.
                dtToTotalSeconds(dt, false);

                int loc_count = 0;

                int[,] LocArray;
                //選顯示一天
                if (RangeOneDay)
                {
                    // First pass counts the kept samples so LocArray can be sized; the second pass
                    // fills it with the same test.
                    for (int q = 0; q < TotalSeconds.Length; q++)
                    {
                        if (TotalSeconds[q] != 0)
                        {
                            // Keeps samples whose offset is a multiple of 48 s or one second past
                            // it, which gives at most one sample per pixel at 48 s per pixel.
                            if ((TotalSeconds[q] % 48 == 0) || (TotalSeconds[q] % 48 == 1))
                            {
                                loc_count++;
                            }
                        }
                    }
                    LocArray = new int[loc_count, 5];
                    int i = 0;
                    for (int q = 0; q < TotalSeconds.Length; q++)
                    {
                        if (TotalSeconds[q] != 0)
                        {
                            if (((TotalSeconds[q] % 48 == 0) || (TotalSeconds[q] % 48 == 1)))//要完成這個判段箱式圖才會正常
                            {
                                // Pixel x as offset / 48 by integer division; 48600 s becomes
                                // 1012, drawn at x 1102.
                                LocArray[i, 0] = Convert.ToInt32(TotalSeconds[q]) / 48;
                                // The loop copies the four values, in column order, into LocArray
                                // columns 1 to 4.
                                for (int index = 0; index < 4; index++)        //設法增加一件數值判斷
                                {
                                    if (index == 0)
                                    {
                                        LocArray[i, 1] = Convert.ToInt16(DBArray[q, 0]);
                                    }
                                    else if (index == 1)
                                    {
                                        LocArray[i, 2] = Convert.ToInt16(DBArray[q, 1]);
                                    }
                                    else if (index == 2)
                                    {
                                        LocArray[i, 3] = Convert.ToInt16(DBArray[q, 2]);
                                    }
                                    else
                                    {
                                        LocArray[i, 4] = Convert.ToInt16(DBArray[q, 3]);
                                    }
                                }
                                i++;
                            }
                        }
                    }
                    // Each segment joins a kept sample to the next one; with fewer than two kept
                    // samples nothing is drawn.
                    for (int j = 0; j < LocArray.GetLength(0) - 1; j++)
                    {
                        Pen P2; Point P3; Point P4;
                        // DataNameIndex 0 draws all four series, blue, red, green and purple; 1 to
                        // 4 draw one series in the same colour as its legend.
                        if (DataNameIndex == 0)
                        {
                            // Points less than 2 px apart, under 96 s at 48 s per pixel, are
                            // joined; wider gaps stay blank.
                            if ((LocArray[j + 1, 0] - LocArray[j, 0] < 2))
                            {
                                P2 = new Pen(Color.Blue, 2);
                                // Y is 305 minus the value, so a value of 220 is plotted at y 85.
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                bg.DrawLine(P2, P3, P4);

                                P2 = new Pen(Color.Red, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                bg.DrawLine(P2, P3, P4);

                                P2 = new Pen(Color.Green, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                bg.DrawLine(P2, P3, P4);

                                P2 = new Pen(Color.Purple, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                bg.DrawLine(P2, P3, P4);
                            }
                        }
                        else if (DataNameIndex == 1)
                        {
                            if ((LocArray[j + 1, 0] - LocArray[j, 0] < 2))
                            {
                                P2 = new Pen(Color.Blue, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                bg.DrawLine(P2, P3, P4);
                            }
                        }
                        else if (DataNameIndex == 2)
                        {
                            if ((LocArray[j + 1, 0] - LocArray[j, 0] < 2))
                            {
                                P2 = new Pen(Color.Red, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                bg.DrawLine(P2, P3, P4);
                            }
                        }
                        else if (DataNameIndex == 3)
                        {
                            if ((LocArray[j + 1, 0] - LocArray[j, 0] < 2))
                            {
                                P2 = new Pen(Color.Green, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                bg.DrawLine(P2, P3, P4);
                            }
                        }
                        else
                        {
                            if ((LocArray[j + 1, 0] - LocArray[j, 0] < 2))
                            {
                                P2 = new Pen(Color.Purple, 2);
                                P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                bg.DrawLine(P2, P3, P4);
                            }
                        }
                    }
                }
                else
                {
                    //室長說的轉換
                    double wtf = Convert.ToDouble(TimeRangeIndex[INDEX]) / Convert.ToDouble(boardLength[(INDEX / 4)]);
                    // wtf is seconds per pixel; only index 0, with 60 s over 600 px, gives less
                    // than 1, and it is handled by stretching instead of dividing.
                    if (wtf < 1)
                    {
                        // Pixels per second, 10 for index 0, so a sample 30 s after the start
                        // lands 300 px in, at x 390.
                        double wtf2 = Convert.ToDouble(boardLength[(INDEX / 4)]) / Convert.ToDouble(TimeRangeIndex[INDEX]);
                        // Every converted sample is kept here, including one with offset 0.
                        LocArray = new int[TotalSeconds.Length, 5];
                        for (int i = 0; i < TotalSeconds.Length; i++)
                        {
                            LocArray[i, 0] = Convert.ToInt32(TotalSeconds[i] * wtf2);
                            LocArray[i, 1] = Convert.ToInt16(DBArray[i, 0]);
                            LocArray[i, 2] = Convert.ToInt16(DBArray[i, 1]);
                            LocArray[i, 3] = Convert.ToInt16(DBArray[i, 2]);
                            LocArray[i, 4] = Convert.ToInt16(DBArray[i, 3]);
                        }

                        for (int j = 0; j < LocArray.GetLength(0) - 1; j++)
                        {
                            Pen P2; Point P3; Point P4;
                            if (DataNameIndex == 0)
                            {

                                // Points up to 150 px apart, 15 s at 10 px per second, are joined.
                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 150)
                                {
                                    P2 = new Pen(Color.Blue, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Red, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Green, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Purple, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 1)
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 150)
                                {
                                    P2 = new Pen(Color.Blue, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 2)
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 150)
                                {
                                    P2 = new Pen(Color.Red, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 3)
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 150)
                                {
                                    P2 = new Pen(Color.Green, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 150)
                                {
                                    P2 = new Pen(Color.Purple, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Samples with an offset of exactly 0, at the window start, are left out
                        // of this layout.
                        for (int q = 0; q < TotalSeconds.Length; q++)
                        {
                            if (TotalSeconds[q] != 0)
                            {
                                loc_count++;
                            }
                        }
                        LocArray = new int[loc_count, 5];

                        int i = 0;
                        for (int q = 0; q < TotalSeconds.Length; q++)
                        {
                            if (TotalSeconds[q] != 0)
                            {
                                // Offset divided by seconds per pixel; for index 5 with 6 s per
                                // pixel, 3600 s maps to 600 px, the middle of the 1200-pixel
                                // board.
                                LocArray[i, 0] = Convert.ToInt32(TotalSeconds[q] / wtf);
                                for (int index = 0; index < 4; index++)        //設法增加一件數值判斷
                                {
                                    if (index == 0)
                                    {
                                        LocArray[i, 1] = Convert.ToInt16(DBArray[q, 0]);
                                    }
                                    else if (index == 1)
                                    {
                                        LocArray[i, 2] = Convert.ToInt16(DBArray[q, 1]);
                                    }
                                    else if (index == 2)
                                    {
                                        LocArray[i, 3] = Convert.ToInt16(DBArray[q, 2]);
                                    }
                                    else
                                    {
                                        LocArray[i, 4] = Convert.ToInt16(DBArray[q, 3]);
                                    }
                                }
                                i++;
                            }
                        }

                        for (int j = 0; j < LocArray.GetLength(0) - 1; j++)
                        {
                            Pen P2; Point P3; Point P4;
                            if (DataNameIndex == 0)
                            {
                                // Points up to 30 px apart are joined, which is 180 s at index 5's
                                // 6 s per pixel.
                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 30)
                                {
                                    P2 = new Pen(Color.Blue, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Red, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Green, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                    bg.DrawLine(P2, P3, P4);

                                    P2 = new Pen(Color.Purple, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 1)
                            {
                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 30)
                                {
                                    P2 = new Pen(Color.Blue, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 1]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 1]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 2) 
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 30)
                                {
                                    P2 = new Pen(Color.Red, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 2]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 2]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else if (DataNameIndex == 3)
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 30)
                                {
                                    P2 = new Pen(Color.Green, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 3]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 3]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                            else 
                            {

                                if (LocArray[j + 1, 0] - LocArray[j, 0] <= 30)
                                {
                                    P2 = new Pen(Color.Purple, 2);
                                    P3 = new Point(LocArray[j, 0] + 90, 305 - LocArray[j, 4]); P4 = new Point(LocArray[j + 1, 0] + 90, 305 - LocArray[j + 1, 4]);
                                    bg.DrawLine(P2, P3, P4);
                                }
                            }
                        }
                    }
                }
            }

            // Legend choice is DataNameIndex + 1, so 0 shows all four keys and 1 to 4 show one
            // each.
            if (DataNameIndex == 0)
            {
                ChooseLegend(1);
            }
            else if (DataNameIndex == 1)
            {
                ChooseLegend(2);
            }
            else if (DataNameIndex == 2)
            {
                ChooseLegend(3);
            }
            else if (DataNameIndex == 3)
            {
                ChooseLegend(4);
            }
            else if (DataNameIndex == 4)
            {
                ChooseLegend(5);
            }

            // The chart appears only after all drawing is done on the off-screen bitmap.
            pictureBox1.Image = bm;
        }

        //將時間(DATETIME)轉換成從00：00開始 的Second總數
        private void dtToTotalSeconds(DateTime[] tempdt, bool RangeOneDay)
        {
            //條件若為一天，則會轉換成TotalSeconds的時間為從00開始計算的秒數總合
            if (RangeOneDay)
            {
                // Fills one entry per dt element except the last, matching the arrays' length;
                // this branch gives seconds since midnight.
                for (int i = 0; i < tempdt.Length - 1; i++)
                {
                    int hour = Convert.ToInt16(tempdt[i].Hour);
                    int min = Convert.ToInt16(tempdt[i].Minute);
                    int sec = Convert.ToInt16(tempdt[i].Second);
                    TimeSpan time = new TimeSpan(hour, min, sec);
                    TotalSeconds[i] = time.TotalSeconds;
                }
            }
            else
            {
                // Window start as seconds counted from day 0 of its month.
                double startSeconds = StartTime.TotalSeconds;
                for (int i = 0; i < tempdt.Length - 1; i++)
                {
                    int day = Convert.ToInt16(tempdt[i].Day);
                    // A sample in a later month or year than the start has its day moved past the
                    // end of the start's month. With a start on the 31st at 23:00, a sample at
                    // 00:00 on the 1st gets day 32, an offset of 3600 s.
                    if (tempdt[i].Month > thePastTime.Month||tempdt[i].Year>thePastTime.Year)
                        day += DateTime.DaysInMonth(thePastTime.Year, thePastTime.Month);
                    int hour = Convert.ToInt16(tempdt[i].Hour);
                    int min = Convert.ToInt16(tempdt[i].Minute);
                    int sec = Convert.ToInt16(tempdt[i].Second);
                    // The TimeSpan adds day, hour, minute and second, so the subtraction below
                    // gives seconds from the window start.
                    TimeSpan time = new TimeSpan(day, hour, min, sec);

                    // Samples inside the window give offsets from 0 up to TimeRangeIndex[INDEX].
                    TotalSeconds[i] = time.TotalSeconds - startSeconds;
                }
            }
        }
        
        //圖示變更
        private void ChooseLegend(int i)
        {
            // 1 shows all four legend keys; 2 to 5 show only the key for that series; other values
            // change nothing.
            switch (i)
            {
                case 1:
                    Legend1();
                    Legend2();
                    Legend3();
                    Legend4();
                    break;
                case 2:
                    Legend1();
                    break;
                case 3:
                    Legend2();
                    break;
                case 4:
                    Legend3();
                    break;
                case 5:
                    Legend4();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Shows the blue key and its caption; each LegendN draws a 3 px line in its series colour
        /// into its own picture box.
        /// </summary>
        private void Legend1()
        {
            label1.Visible = true;
            pictureBox2.Visible = true;
            // Scales the key's coordinates by the screen's DPI over 96. At 120 DPI the factor is
            // 1.25, so the line runs from x 1 to x 25 at y 10.
            float dpiX = this.CreateGraphics().DpiX;
            float HI = Convert.ToSingle(dpiX / 96.0);

            label1.Text = Form1.words[49];
            Bitmap bm = new Bitmap(pictureBox2.Width, pictureBox2.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.Blue, 3);

            bg.DrawLine(p, Convert.ToInt16(1 * HI), Convert.ToInt16(8 * HI), Convert.ToInt16(20 * HI), Convert.ToInt16(8 * HI));
            pictureBox2.Image = bm;
        }
        /// <summary>
        /// Red key for the second series.
        /// </summary>
        private void Legend2()
        {
            label2.Visible = true;
            pictureBox3.Visible = true;
            float dpiX = this.CreateGraphics().DpiX;
            float HI = Convert.ToSingle(dpiX / 96.0);
            
            label2.Text = Form1.words[50];
            Bitmap bm = new Bitmap(pictureBox3.Width, pictureBox3.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.Red, 3);
            bg.DrawLine(p, Convert.ToInt16(1 * HI), Convert.ToInt16(8 * HI), Convert.ToInt16(20 * HI), Convert.ToInt16(8 * HI));
            pictureBox3.Image = bm;
        }
        /// <summary>
        /// Green key for the third series.
        /// </summary>
        private void Legend3()
        {
            label3.Visible = true;
            pictureBox4.Visible = true;
            float dpiX = this.CreateGraphics().DpiX;
            float HI = Convert.ToSingle(dpiX / 96.0);
            label3.Text = Form1.words[51];

            Bitmap bm = new Bitmap(pictureBox4.Width, pictureBox4.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.Green, 3);
            bg.DrawLine(p, Convert.ToInt16(1 * HI), Convert.ToInt16(8 * HI), Convert.ToInt16(20 * HI), Convert.ToInt16(8 * HI));
            pictureBox4.Image = bm;
        }
        /// <summary>
        /// Purple key for the fourth series.
        /// </summary>
        private void Legend4()
        {
            label4.Visible = true;
            pictureBox5.Visible = true;
            float dpiX = this.CreateGraphics().DpiX;
            float HI = Convert.ToSingle(dpiX / 96.0);
        
            label4.Text = Form1.words[53];
            Bitmap bm = new Bitmap(pictureBox5.Width, pictureBox5.Height);
            Graphics bg = Graphics.FromImage(bm);
            Pen p = new Pen(Color.Purple, 3);
            bg.DrawLine(p, Convert.ToInt16(1 * HI), Convert.ToInt16(8 * HI), Convert.ToInt16(20 * HI), Convert.ToInt16(8 * HI));
            pictureBox5.Image = bm;
        }

        private void OscillographForm_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the scrolling panel 30 px narrower than the form as the form is resized.
            panel1.Width = Width - 30;
        }

        /// <summary>
        /// Reloads at once when the hour choice changes, locking the selectors while it runs; the
        /// first change, made during load, is skipped.
        /// </summary>
        private void comboBox10_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!firstTimeOpen)
            {
                comboBox21.Enabled = false;
                comboBox22.Enabled = false;
                comboBox10.Enabled = false;
                button32.Enabled = false;

                LoadDBToArray();
            }
            else
            {
                firstTimeOpen = false;
            }
        }

        /// <summary>
        /// Every 10 s while enabled, the timer reloads with the current selections.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)              //增加timer當作每10秒自動重新整理
        {
            // Stopping the timer during the reload keeps a tick from re-entering while a message
            // box from LoadDBToArray is open.
            timerRefresh.Enabled = false;

            LoadDBToArray();

            timerRefresh.Enabled = true;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)       //增加自動重新整理的checkbox
        {
            // The check box state alone starts or stops the timer.
            timerRefresh.Enabled = checkBox1.Checked;
        }
    }
}
