/*
 * Shows the rows of an Access table named Schedule as a formatted list, lets the user add, edit or
 * delete rows, and shows the next shutdown, UPS test and restart times. LoadData binds the table
 * to a grid, LoadListView copies each grid row into parallel T_ arrays and a ListView item at the
 * same index, and NextTimeShow turns those arrays into the next future time for each row. The Add
 * and Edit buttons open a TaskForm, and Delete removes the row in the database and sends "Schedule
 * Change" over the NetClient. A timer calls NextTimeShow on every tick and runs a full reload when
 * refreshsign has been set. mynet must be supplied through usenet before Delete or a TaskForm can
 * use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.OleDb;
namespace UserInterface
{
    /// <summary>
    /// List item i, grid row i and index i of each T_ array all describe the same schedule row, and
    /// Delete and Edit rely on that alignment when they map the focused list item to its stored
    /// values.
    /// </summary>
    public class TaskQueue : Form
    {
        //材料讀取與檢查
        private int[] optionCode;
        private string[] TaskList;
        /// <summary>
        /// One slot per grid row, filled by LoadListView from grid cells 0 to 7 and read by
        /// NextTimeShow, button2_Click and button3_Click.
        /// </summary>
        private string[] T_Id, T_Time, T_Date, T_Item, T_Week, T_Frequency, T_Machine, T_Note;
        //控制項
        public TaskForm Task;
        /// <summary>
        /// Set only through usenet; Delete sends its change notice through it, and each new
        /// TaskForm receives it.
        /// </summary>
        private NetClient mynet;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private Button button1;
        private Button button2;
        private Button button3;
        private DataGridView dataGridView1;
        private Button button4;
        private Timer timer1;
        private ListView listView1;
        /// <summary>
        /// Public so that code outside this form can ask for a reload; the next timer tick calls
        /// dataAddRefresh and clears the flag.
        /// </summary>
        public bool refreshsign = false;
        private IContainer components = null;
        public TaskQueue()
        {
            InitializeComponent();
        }
        //"列管表"打開時的初設定
        private void TaskQueue_Load(object sender, EventArgs e)
        {
            // Every caption is looked up by index in Form1.words, so the visible text follows
            // whatever language table Form1 has loaded.
            this.Text = Form1.words[44];
            label2.Text = Form1.words[257];
            label1.Text = Form1.words[258];
            label3.Text = Form1.words[259];
            button1.Text = Form1.words[253];
            button3.Text = Form1.words[254];
            button2.Text = Form1.words[255];
            button4.Text = Form1.words[256];
            // Order matters: LoadData fills the grid, LoadListView builds the arrays from it, and
            // NextTimeShow reads those arrays.
            LoadData();
            LoadListView();
            NextTimeShow();
            // Set after the data load, so the form is not kept above other windows once it is
            // open.
            TopMost = false;
        }
        /// <summary>
        /// Does nothing when passed false; when passed true it reapplies the same word indexes as
        /// TaskQueue_Load and forwards the switch to Task, but only if a TaskForm exists and has
        /// not been disposed.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            if (changLan)
            {
                this.Text = Form1.words[44];
                label2.Text = Form1.words[257];
                label1.Text = Form1.words[258];
                label3.Text = Form1.words[259];
                button1.Text = Form1.words[253];
                button3.Text = Form1.words[254];
                button2.Text = Form1.words[255];
                button4.Text = Form1.words[256];
                if (Task != null)
                {
                    if (!Task.IsDisposed)
                       Task.ChangeLanguage(true);
                }
            }
        }
        public void usenet(Object o)
        {

            // The cast throws InvalidCastException if the object passed in is not a NetClient.
            mynet = (NetClient)o;
        }

        /// <summary>
        /// Rebuilds the list and the parallel arrays from the grid's current rows, so LoadData must
        /// run first; NextTimeShow and the button handlers read what this method leaves behind.
        /// </summary>
        private void LoadListView()
        {

            int iRow = dataGridView1.RowCount;
           
            // A RowCount of 1 or less is treated as empty: only the items are cleared and the old
            // columns and arrays are left as they were.
            if (iRow > 1)  //空列表不load
            {    
                // ListView.Clear removes the columns as well as the items, which is why the six
                // columns are added again on every rebuild.
                listView1.Clear();
                listView1.View = View.Details;
                listView1.FullRowSelect = true;
                listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;

                // Six untitled columns: machine, first date and time, item text, second date and
                // time or frequency, a second item field, and frequency for option 7 rows.
                listView1.Columns.Add("", 71, HorizontalAlignment.Left);
                listView1.Columns.Add("", 160, HorizontalAlignment.Left);
                listView1.Columns.Add("", 112, HorizontalAlignment.Left);
                listView1.Columns.Add("", 160, HorizontalAlignment.Left);
               
                listView1.Columns.Add("", 82, HorizontalAlignment.Left);
                listView1.Columns.Add("", 62, HorizontalAlignment.Left);
               


                // The arrays get RowCount slots, but the loop below fills only RowCount - 1 of
                // them, so the last grid row never gets an entry.
                optionCode = new int[iRow];
                TaskList = new string[iRow];
                T_Id = new string[iRow];
                T_Time = new string[iRow];
                T_Date = new string[iRow];
                T_Item = new string[iRow];
                T_Week = new string[iRow];
                T_Frequency = new string[iRow];
                T_Machine = new string[iRow];
                T_Note = new string[iRow];


                // Any cell that is null, or any value that fails to convert, throws here; this
                // method has no catch, so the exception reaches whichever caller started the
                // reload.
                for (int i = 0; i < iRow - 1; i++)
                {
                    T_Id[i] = dataGridView1.Rows[i].Cells[0].Value.ToString();
                    T_Machine[i] = dataGridView1.Rows[i].Cells[1].Value.ToString();
                    T_Frequency[i] = dataGridView1.Rows[i].Cells[2].Value.ToString();
                    // Cell 3 holds "code,text": the number before the first comma becomes the
                    // option code, and the text after it, if there is any, becomes T_Item.
                    string[] TaskItem = dataGridView1.Rows[i].Cells[3].Value.ToString().Split(',');
                    optionCode[i] = Convert.ToInt16(TaskItem[0]);
                    if (TaskItem.Length >= 2)
                        T_Item[i] = TaskItem[1];
                    DateTime T_calc = Convert.ToDateTime(dataGridView1.Rows[i].Cells[4].Value.ToString());
                    T_Date[i] = dataGridView1.Rows[i].Cells[4].Value.ToString();
                    T_Week[i] = dataGridView1.Rows[i].Cells[5].Value.ToString();
                    T_Time[i] = dataGridView1.Rows[i].Cells[6].Value.ToString();
                    T_Note[i] = dataGridView1.Rows[i].Cells[7].Value.ToString();
                    //排版測試
                    string col1 = "";
                    string col1_2 = "";
                    string col2 = "";
                    string col3 = "";
                    string col3_2 = "";
                    string col4 = "";
                    string col4_2 = "";
                    string col5 = "";

                    // Option 7 rows carry two full date-time strings, with the first time in cell
                    // 4 and the second in cell 6. Characters 0 to 9 are taken as the date,
                    // characters 11 to 15 as HH:mm, and cell 5 holds two weekday names separated
                    // by a comma.
                    if (optionCode[i] == 7)
                    {
                        if (TaskItem.Length >= 2)
                        {
                            // Fixed offsets: the item text must be at least 31 characters long, or
                            // Substring throws.
                            col1 = TaskItem[1].Substring(0, 17);
                            col5 = TaskItem[1].Substring(20, 11);
                        }

                        col2 = T_Date[i].Substring(11, 5);
                        col4 = T_Time[i].Substring(11, 5);
                        //date&week為拿來比較日期的字串
                        col1_2 = T_Date[i].Substring(0, 10);
                        col3_2 = T_Time[i].Substring(0, 10);

                        // A week value without a comma leaves week[1] out of range and throws.
                        string[] week = T_Week[i].Split(',');
                        col3 = week[0];
                        col4_2 = week[1];
                    }
                    else
                    {
                        // For all other codes there is only one time; it comes from the date cell
                        // for option 5 and is taken whole from cell 6 otherwise.
                        col1 = T_Item[i];
                        col5 = "";


                        if (optionCode[i] == 5)
                        {
                            col2 = T_Date[i].Substring(11, 5);
                        }
                        else
                        {
                            col2 = T_Time[i];
                        }

                        col4 = "";
                        //date&week為拿來比較日期的字串
                        col1_2 = T_Date[i].Substring(0, 10);
                        col3_2 = "";
                        col3 = T_Week[i];
                        col4_2 = "";
                    }

                    // col3_2 is only non-empty for option 7 rows, so only their second date and
                    // time get the two-space separators.
                    if (col3_2 != "")
                    {
                        col3_2 = col3_2 + "  ";
                        col4 = col4 + "  " + col4_2;
                    }



                    ListViewItem mylist = new ListViewItem();
                    // The machine name shows in brackets, followed by the first date, time and
                    // weekday in one column, then the item text.
                    mylist.Text = "["+T_Machine[i]+"]";
                    mylist.SubItems.Add(col1_2 + "  " + col2 + "  " + col3);
                    mylist.SubItems.Add(col1);
                    // The frequency lands in the fifth column for option 7 rows and in the fourth
                    // column for all others, so the two layouts do not line up column for column.
                    if (optionCode[i] == 7)
                    {
                        mylist.SubItems.Add(col3_2 + col4);
                        mylist.SubItems.Add(col5);
                        mylist.SubItems.Add(T_Frequency[i]);
                    }
                    else
                    {
                        mylist.SubItems.Add(T_Frequency[i]);
                        mylist.SubItems.Add("");
                        mylist.SubItems.Add("");
                    }

                    // Inserting at i keeps the list index equal to the array index, which Delete
                    // and Edit use to find T_Id and the other values.
                    listView1.Items.Insert(i, mylist);

                    ListViewItem item = listView1.Items[i];
                    item.UseItemStyleForSubItems = false;//只要部分文字顏色不同，所加的程式碼……
                    //部分文字顏色不同
                    item.SubItems[2].ForeColor = Color.Blue;
                    item.SubItems[4].ForeColor = Color.Blue;

                    //将列的间距变为“自动”调整
                    item.ListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                }

            }
            else
                listView1.Items.Clear();
        }

        /// <summary>
        /// Opens a blank TaskForm as a modal dialog, and also turns the timer back on so the
        /// refresh polling keeps running.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)  //新增 
        {
            timer1.Enabled = true;
            Task = new TaskForm();
            Task.Owner = this;
            Task.usenet(mynet);
            Task.ShowDialog();
        }

        /// <summary>
        /// Deletes the database record behind the focused list item, tells the server, and then
        /// reloads the grid and the list from the table.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)  //刪除列表
        {
            ListViewItem mylist = new ListViewItem();
            // With no focused item the click does nothing and shows no message.
            if (listView1.FocusedItem == null)
            {
            }
            else
            {
                mylist = listView1.FocusedItem;
                if (mylist.Index == -1)//未選取任何項目
                {
                    return;
                }

                //sql宣告
                OleDbConnection myCon = null;
                OleDbDataAdapter TaskDa = null;
                DataSet mydataset = null;
                //抓取紀錄ID
                string myId = "0";
                try
                {
                    // An index beyond T_Id, or an array that was never built, throws here; the
                    // catch shows the no-data message and deletes nothing.
                    myId = T_Id[mylist.Index];
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!");
                    return;
                }


                try
                {
                    myCon = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString);
                    myCon.Open();
                    // OleDb binds parameters by position, so the single value added below fills
                    // the one placeholder whatever its name.
                    OleDbCommand Query1 = new OleDbCommand("Delete From Schedule Where Number= @SN", myCon);
                    Query1.Parameters.Add(new OleDbParameter("@SN", OleDbType.VarChar)).Value = myId;
                    TaskDa = new OleDbDataAdapter(Query1);
                    mydataset = new DataSet();
                    // Fill runs the DELETE statement; the statement returns no rows, so the
                    // DataSet stays empty.
                    TaskDa.Fill(mydataset, "Schedule");
                    //傳資訊給Server端，提示頁面更新資料
                    mynet.ClientSendCommand("Schedule Change");
                }
                catch
                {
                    // The same message appears whether the delete failed or only the notice to the
                    // server failed, for example when usenet was never called.
                    System.Windows.Forms.MessageBox.Show(Form1.words[120] + "!");
                }
                finally
                {
                    if (myCon != null)
                        myCon.Close();
                    if (TaskDa != null)
                        TaskDa.Dispose();
                    if (mydataset != null)
                        mydataset.Dispose();
                    // Running in finally means the grid and the list are reloaded from the table
                    // even when the delete or the notice threw.
                    dataAddRefresh();
                }
                listView1.Items.Remove(mylist);
                listView1.Refresh();
            }
        }

        /// <summary>
        /// Copies the focused row's stored values into a new TaskForm for editing, or shows the
        /// no-data message when nothing is focused.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            //給值用
            string Time = "";
            string Date = "";
            string IDvalue = "";
            int optionCode = 0;
            int RepeatType = 0;
            // Passed to EditSetting as 1 every time this handler runs.
            int save = 1;
            string Memory = "";
          
            ListViewItem mylist = new ListViewItem();
            mylist = listView1.FocusedItem;
            if (mylist == null)
            {
                System.Windows.Forms.MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!");
                return;
            }
            else
            {
                // The list index doubles as the array index, following the alignment that
                // LoadListView sets up.
                int selectedIndex = mylist.Index;

               

                Time = T_Time[selectedIndex];
                Date = T_Date[selectedIndex];
                IDvalue = T_Id[selectedIndex];
                optionCode = this.optionCode[selectedIndex];
                Memory = T_Note[selectedIndex];
                // Turns the frequency text into the 0 to 3 code that EditSetting receives, or -1
                // when the text is not recognised.
                RepeatType = CheckRepeatType(selectedIndex);

                timer1.Enabled = true;
                //子視窗編輯設定
                Task = new TaskForm();
                Task.Owner = this;
                Task.usenet(mynet);
                // The form is shown modelessly before EditSetting fills it, so this handler
                // returns while the edit is still open.
                Task.Show();
                Task.EditSetting(Time, Date, optionCode, RepeatType, save, IDvalue, Memory);
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "Once" gives 0, "Daily" 1, "Weekly" 2,
        /// "Monthly" 3, and any other text gives -1.
        /// </summary>
        private int CheckRepeatType(int Index)
        {
            if (T_Frequency[Index] == "Once")
                return 0;
            else if (T_Frequency[Index] == "Daily")
                return 1;
            else if (T_Frequency[Index] == "Weekly")
                return 2;
            else if (T_Frequency[Index] == "Monthly")
                return 3;
            else
                return -1;
        }
        /// <summary>
        /// Trims the grid by removing row 1 again and again until only two rows are left; five
        /// rows, for example, take three removals. It then runs the same three-step load as form
        /// load.
        /// </summary>
        public void dataAddRefresh()
        {
            //保留第一列
            while (dataGridView1.Rows.Count - 1 > 1)
                dataGridView1.Rows.Remove(dataGridView1.Rows[1]);
            // Binding a fresh table replaces the trimmed rows, and the list and the next-time
            // boxes are then rebuilt from the new data.
            LoadData();
            LoadListView();
            NextTimeShow();
        }

        //設定dataGridView中的參數
        private void LoadData()
        {
            //設定sql參數
            OleDbConnection myCon = null;
            // Replaces the grid's data source with a fresh copy of the whole Schedule table. Any
            // failure, including an empty table that has no row 0 to select, shows the generic
            // error text and leaves the rest of the setup unfinished.
            OleDbDataAdapter TaskDa = null;
            DataSet mydataset = null;
            try
            {
                // The Schedule table needs at least seven columns here, or the indexing below
                // throws into the catch, which only shows the message. LoadListView reads eight cells
                // per row.
                string QueryString = "select * from Schedule";
                myCon = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString);
                myCon.Open();
                TaskDa = new OleDbDataAdapter(QueryString, myCon);
                mydataset = new DataSet();
                // The table name "Schedule" passed to Fill is the key used on the next line to
                // bind the grid.
                TaskDa.Fill(mydataset, "Schedule");
                //連線
                dataGridView1.DataSource = mydataset.Tables["Schedule"];
                //設定dataGridView欄寬大小
                dataGridView1.Columns[0].Width = 60;
                dataGridView1.Columns[1].Width = 70;
                dataGridView1.Columns[2].Width = 65;
                dataGridView1.Columns[3].Width = 163;
                dataGridView1.Columns[4].Width = 90;
                dataGridView1.Columns[5].Width = 70;
                dataGridView1.Columns[6].Width = 60;
                //重新選取第一列
                dataGridView1.Rows[0].Selected = true;
                //設定dataGridView中所有的標頭文字
                dataGridView1.Columns[0].HeaderText = Form1.words[143];
                dataGridView1.Columns[1].HeaderText = Form1.words[144];
                dataGridView1.Columns[2].HeaderText = Form1.words[145];
                dataGridView1.Columns[3].HeaderText = Form1.words[146];
                dataGridView1.Columns[4].HeaderText = Form1.words[96];
                dataGridView1.Columns[5].HeaderText = Form1.words[147];
                dataGridView1.Columns[6].HeaderText = Form1.words[(int)Form1.wordName.Time];
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Form1.words[120] + "!");
            }
            finally
            {
                // The grid stays bound to the table filled above even after the adapter and the
                // DataSet are disposed here.
                if (myCon != null)
                    myCon.Close();
                if (TaskDa != null)
                    TaskDa.Dispose();
                if (mydataset != null)
                    mydataset.Dispose();
            }
        }

        //離開 
        private void button4_Click(object sender, EventArgs e)
        {
            // Closing the form ends the timer polling, since the timer lives in this form's
            // components container.
            Close();
        }

        //計時器的時間間隔
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping the timer while the handler runs keeps a tick that arrives during a
            // reload's message box from starting a second, overlapping reload.
            timer1.Enabled = false;
            // A reload happens only after refreshsign has been set; an ordinary tick just
            // recomputes the three next times.
            if (refreshsign)
            {
                dataAddRefresh();
                dataGridView1.Refresh();
                listView1.Refresh();
                refreshsign = false;
            }
            // Runs on every tick, so the three boxes move on to the following occurrence once the
            // one shown has passed.
            NextTimeShow();
            timer1.Enabled = true;
        }
        /// <summary>
        /// Works out the next future time for each row and shows the earliest shutdown, UPS test
        /// and restart times. Any exception, such as a bad date string or a missing config file, is
        /// swallowed by the empty catch, and the boxes keep whatever text they already had.
        /// </summary>
        private void NextTimeShow()
        {
            try
            {
                int rowCount = dataGridView1.RowCount;
                // A RowCount of 1 or less means no data rows, so all three boxes are cleared.
                if (rowCount <= 1)
                {
                    textBox1.Text = "";
                    textBox2.Text = "";
                    textBox3.Text = "";
                    return;
                }
                // Each list is filled from index 0 up to its counter, and only that filled part is
                // sorted and read.
                DateTime[] ShutdownList = new DateTime[rowCount];
                DateTime[] TestList = new DateTime[rowCount];
                DateTime[] RestartList = new DateTime[rowCount];
                string[] Text = new string[rowCount];
                int TCount = 0, TCount2 = 0, TCount3 = 0;
                DateTime taskNow = DateTime.Today;
                DateTime taskNow2 = DateTime.Today;

                for (int i = 0; i < rowCount - 1; i++)
                {
                    string daytask = "";
                    string daytask2 = "";
                    string timetask = "";
                    string timetask2 = "";
                    bool AlreadyToday = false;
                    // DateTime.Today is midnight, which is never later than Now, so for rows that
                    // are not option 7 taskNow2 never passes the future check and never adds a
                    // restart time.
                    taskNow2 = DateTime.Today;

                    // For option 7 rows, AlreadyToday is set from the second date and time and is
                    // then used for the first time as well.
                    if (optionCode[i] == 7)
                    {
                        daytask = T_Date[i].Substring(0, 10);
                        daytask2 = T_Time[i].Substring(0, 10);
                        timetask = T_Date[i].Substring(11, 5);
                        timetask2 = T_Time[i].Substring(11, 5);
                        if (DateTime.Now > DateTime.Parse(daytask2 + " " + timetask2))
                        {
                            AlreadyToday = true;
                        }
                        else
                        {
                            AlreadyToday = false;
                        }
                    }
                    else
                    {
                        // Same sources as in LoadListView: option 5 rows take HH:mm from the date
                        // cell, and other rows take the whole time cell.
                        daytask = T_Date[i].Substring(0, 10);
                            daytask2 = "";
                            if (optionCode[i] == 5)
                            {
                                timetask = T_Date[i].Substring(11, 5);
                            }
                            else
                            {
                                timetask = T_Time[i];
                            }
                            timetask2 = "";
                        if (DateTime.Now > DateTime.Parse(daytask + " " + timetask))
                        {
                            AlreadyToday = true;
                        }
                        else
                        {
                            AlreadyToday = false;
                        }
                    }



                    // A Once time is used exactly as stored; if it has already passed, the future
                    // checks below leave it out.
                    if (T_Frequency[i] == "Once")
                    {
                        if (optionCode[i] == 7)
                        {
                            taskNow2 = DateTime.Parse(daytask2 + " " + timetask2);
                        }
                        taskNow = Convert.ToDateTime(daytask + " " + timetask);

                    }
                    else if (T_Frequency[i] == "Daily")
                    {
                        // The first and second times use the same rule: if the stored moment has
                        // passed, use today at its HH:mm, and if that has also passed, move to
                        // tomorrow.
                        if (optionCode[i] == 7)
                        {
                            string[] retry2 = timetask2.Split(':');
                            string[] daytask22 = daytask2.Split('/');
                            string[] daytask222 = daytask.Split('/');
                            if (AlreadyToday)
                            {
                                taskNow2 = DateTime.Today;
                                taskNow2=taskNow2.AddHours(Convert.ToInt16(retry2[0]));
                                taskNow2=taskNow2.AddMinutes(Convert.ToInt16(retry2[1]));
                            }
                            else
                            {
                                taskNow2 = DateTime.Parse(daytask2 + " " + timetask2);
                            }
                            if ((taskNow2 - DateTime.Now).TotalSeconds < 0)
                            {

                                taskNow2 = taskNow2.AddDays(1);
                            }
                        }



                        string[] retry = timetask.Split(':');
                        if (AlreadyToday)
                        {
                            taskNow = DateTime.Today;
                            taskNow = taskNow.AddHours(Convert.ToInt16(retry[0]));
                            taskNow = taskNow.AddMinutes(Convert.ToInt16(retry[1]));
                        }
                        else
                        {
                            taskNow = DateTime.Parse(daytask + " " + timetask);
                        }
                        // Example: a task at 09:30 whose stored moment has passed, with the clock
                        // at 14:00, becomes today at 09:30; that is still in the past, so it moves
                        // to tomorrow at 09:30.
                        TimeSpan calcTime = taskNow - DateTime.Now;
                        if (calcTime.TotalSeconds < 0)
                        {

                            taskNow = taskNow.AddDays(1);
                        }
                    }
                    else if (T_Frequency[i] == "Weekly")
                    {
                        // Index 0 holds the weekday for the first time and index 1 the weekday for
                        // the second, as in the list layout.
                        string[] checkweek = T_Week[i].Split(',');
                        if (optionCode[i] == 7)
                        {
                            string[] retry2 = timetask2.Split(':');
                            if (AlreadyToday)
                            {
                                taskNow2 = DateTime.Today;
                                taskNow2 = taskNow2.AddHours(Convert.ToInt16(retry2[0]));
                                taskNow2 = taskNow2.AddMinutes(Convert.ToInt16(retry2[1]));
                            }
                            else
                            {
                                taskNow2 = DateTime.Parse(daytask2 + " " + timetask2);
                            }
                            int todaytask = (int)taskNow2.DayOfWeek;

                            // If the start day is already the wanted weekday but the time has
                            // passed, the task moves a full week ahead; for example, a Monday at
                            // 09:30 seen on Monday at 10:00 becomes the next Monday.
                            if (todaytask == WeekdayToEnum(checkweek[1]))
                            {
                                if ((taskNow2 - DateTime.Now).TotalSeconds < 0)
                                {
                                    taskNow2 = taskNow2.AddDays(7);
                                }
                            }
                            else
                            {
                                // Days forward to the wanted weekday, wrapped into 0..6. For
                                // example, wanting Monday (1) from Friday (5) gives (1 - 5 + 7) %
                                // 7 = 3. This offset counts from taskNow2's own weekday, as the
                                // first time below counts from taskNow's.
                                taskNow2 = taskNow2.AddDays(
                                (WeekdayToEnum(checkweek[1]) - todaytask + 7) % 7);
                            }
                            // Rebuilding from the date with the stored HH:mm and zero seconds
                            // drops the time of day that came from the base value.
                            taskNow2 = new DateTime(taskNow2.Year, taskNow2.Month, taskNow2.Day, Convert.ToInt16(retry2[0]), Convert.ToInt16(retry2[1]), 0);
                        }


                        string[] retry = timetask.Split(':');
                        if (AlreadyToday)
                        {
                            taskNow = DateTime.Today;
                            taskNow = taskNow.AddHours(Convert.ToInt16(retry[0]));
                            taskNow = taskNow.AddMinutes(Convert.ToInt16(retry[1]));
                        }
                        else
                        {
                            taskNow = DateTime.Parse(daytask + " " + timetask);
                        }


                        // This is the same weekday rule as for the second time, applied to the
                        // first weekday name.
                        if ((int)taskNow.DayOfWeek == WeekdayToEnum(checkweek[0]))
                        {

                            if ((taskNow - DateTime.Now).TotalSeconds < 0)
                            {

                                taskNow = taskNow.AddDays(7);
                            }
                        }
                        else
                        {
                            // Same wrap as for the second time, measured from taskNow's own
                            // weekday. Wanting Sunday (0) on a Wednesday (3) gives (0 - 3 + 7) % 7
                            // = 4 days.
                            taskNow = taskNow.AddDays(
                                (WeekdayToEnum(checkweek[0]) - (int)taskNow.DayOfWeek + 7) % 7);

                        }
                        taskNow = new DateTime(taskNow.Year, taskNow.Month, taskNow.Day, Convert.ToInt16(retry[0]), Convert.ToInt16(retry[1]), 0);
                    }
                    else if (T_Frequency[i] == "Monthly")
                    {

                        // The monthly rule keeps the stored day of the month and moves forward one
                        // month once that day has passed. A stored 31 becomes the last day of the
                        // month in use, and a stored day above 28 is cut to the last day of
                        // February when the month is February.
                        if (optionCode[i] == 7)
                        {
                            // Once the stored moment has passed, the base becomes midnight today,
                            // so only its year and month carry into the rebuilt date.
                            if (AlreadyToday)
                            {
                                taskNow2 = DateTime.Today;
                            }
                            else
                            {
                                taskNow2 = DateTime.Parse(daytask2 + " " + timetask2);
                            }

                            //該月幾月幾號部分等等另外設定
                            string[] retry2 = timetask2.Split(':');
                            string[] daytask22 = daytask2.Split('/');
                            // The day is taken as the third part of the date split on '/', so the
                            // stored date must be in year/month/day order.
                            int thisday2 = Convert.ToInt32(daytask22[2]);
                            bool next1 = false;
                            // Example: a stored 31 in a 30-day month gives 30; after a step into a
                            // 31-day month it is worked out again and gives 31.
                            if (daytask22[2] == "31")
                            {
                                thisday2 = MonthToDay(taskNow2.Year, taskNow2.Month);
                            }
                            else if (Convert.ToInt16(daytask22[2]) > 28
                                && taskNow2.Month == 2)
                            {
                                thisday2 = MonthToDay(taskNow2.Year, taskNow2.Month);
                            }

                            // Only February and a stored 31 are clamped, so a stored 29 or 30 in a
                            // shorter month other than February reaches the DateTime constructor
                            // unchanged.
                            taskNow2 = new DateTime(taskNow2.Year, taskNow2.Month,
                                thisday2, Convert.ToInt16(retry2[0]),
                                Convert.ToInt16(retry2[1]), 0);

                            // After one month is added, next1 makes the day be worked out again
                            // for the new month before the date is rebuilt.
                            if ((taskNow2 - DateTime.Now).TotalSeconds < 0)
                            {

                                taskNow2 = taskNow2.AddMonths(1);
                                next1 = true;
                            }
                            if (next1)
                            {
                                if (daytask22[2] == "31")
                                {
                                    thisday2 = MonthToDay(taskNow2.Year, taskNow2.Month);
                                }
                                else if (Convert.ToInt16(daytask22[2]) > 28
                                    && taskNow2.Month == 2)
                                {
                                    thisday2 = MonthToDay(taskNow2.Year, taskNow2.Month);
                                }
                                else
                                {
                                    thisday2 = Convert.ToInt32(daytask22[2]);
                                }
                            }

                            taskNow2 = new DateTime(taskNow2.Year, taskNow2.Month,
                              thisday2, Convert.ToInt16(retry2[0]),
                              Convert.ToInt16(retry2[1]), 0);

                        }


                            // The first time follows the same monthly rule as the second, using
                            // the row's own stored date.
                            if (AlreadyToday)
                            {
                                taskNow = DateTime.Today;
                            }
                            else
                            {
                                taskNow = DateTime.Parse(daytask + " " + timetask);
                            }

                        //該月幾月幾號部分等等另外設定
                        string[] retry = timetask.Split(':');
                        string[] dayParts = daytask.Split('/');
                        int thisday = Convert.ToInt32(dayParts[2]);
                        bool next = false;
                        // Example: a stored 30 while the base month is February gives 28, or 29 in
                        // a leap year.
                        if (dayParts[2] == "31")
                        {
                            thisday = MonthToDay(taskNow.Year, taskNow.Month);
                        }
                        else if (Convert.ToInt16(dayParts[2]) > 28 &&
                            taskNow.Month == 2)
                        {
                            thisday = MonthToDay(taskNow.Year, taskNow.Month);
                        }

                        // The passed check below uses the stored day, clamped in thisday, in
                        // taskNow's month; after a month step the final build clamps it again.
                        taskNow = new DateTime(taskNow.Year, taskNow.Month,
                            thisday, Convert.ToInt16(retry[0]),
                            Convert.ToInt16(retry[1]), 0);
                        // A negative span means this month's occurrence has already passed, so the
                        // task moves one month forward.
                        TimeSpan spendTime = taskNow - DateTime.Now;
                        if (spendTime.TotalSeconds < 0)
                        {

                            taskNow = taskNow.AddMonths(1);
                            next = true;
                        }
                        if (next)
                        {
                            if (dayParts[2] == "31")
                            {
                                thisday = MonthToDay(taskNow.Year, taskNow.Month);

                            }
                            else if (Convert.ToInt16(dayParts[2]) > 28 &&
                                taskNow.Month == 2)
                            {
                                thisday = MonthToDay(taskNow.Year, taskNow.Month);
                            }
                            else
                            {
                                thisday = Convert.ToInt32(dayParts[2]);
                            }
                        }
                        // The final build uses the month reached after any step and the day worked
                        // out for that month.
                        taskNow = new DateTime(taskNow.Year, taskNow.Month,
                          thisday, Convert.ToInt16(retry[0]),
                          Convert.ToInt16(retry[1]), 0);
                    }
                    // Only the first space-separated word of the item text matters: "Shutdown"
                    // rows feed the shutdown and restart lists, and "UPS" rows feed the test list.
                    string[] itemlist = T_Item[i].Split(' ');



                    string pathfalse = "\\config.co";

                    // The config file is read and decrypted again for each row; if it is missing
                    // or cannot be decrypted, the exception ends the whole method through the
                    // empty catch.
                    string[] temp_aes1 = System.IO.File.ReadAllLines(System.Windows.Forms.Application.StartupPath + pathfalse);
                    temp_aes1 = Encryption.AES.DecryptStringArray(temp_aes1, Encryption.AES.EncryptionKey.UPSmonitoring);

                    // The second comma-separated field of that decrypted line is padded to two
                    // digits and is later read as a count of minutes.
                    string[] temp_str = temp_aes1[56].Split(',');
                    string temp_delay = temp_str[1].PadLeft(2, '0');
                        
                        
                   
                    // Only times still in the future are listed, so a Once time that has passed
                    // drops out of the candidates.
                    if (taskNow.CompareTo(DateTime.Now) > 0)
                    {

                        if (itemlist[0] == "Shutdown")
                        {
                            ShutdownList[TCount] = taskNow;
                            TCount++;
                        }

                        if (itemlist[0] == "UPS")
                        {
                            TestList[TCount2] = taskNow;
                            TCount2++;
                        }

                    }
                    if (taskNow2.CompareTo(DateTime.Now) > 0)
                    {
                        // The span between a row's time cell and date cell, in minutes, minus the
                        // delay, is tested against 9999; for example, 10100 minutes with a delay
                        // of "05" gives 10095, and that restart time gets the "out of range"
                        // suffix.
                        if (itemlist[0] == "Shutdown")
                        {
                            //大於9999，為不合理時間
                            if((Convert.ToDateTime(T_Time[i])- Convert.ToDateTime(T_Date[i])).TotalMinutes-Convert.ToDouble(temp_delay)>9999)
                                Text[TCount3] = "   (out of range)";
                            else
                                Text[TCount3] = "";
                            RestartList[TCount3] = taskNow2;
                            TCount3++;
                        }
                    }
                }
                if (TCount2 > 1)
                    Array.Sort(TestList, 0, TCount2);
                // Sorting the suffix array by the restart times keeps each suffix next to its own
                // time, so the suffix shown belongs to the earliest restart.
                if (TCount3 > 1)
                    Array.Sort(RestartList, Text, 0, TCount3);
                if (TCount > 1)
                    Array.Sort(ShutdownList, 0, TCount);
                // After the sorts, element 0 of each list is the earliest future time; a list with
                // no entries leaves its box empty.
                if (TCount != 0)
                    textBox1.Text = ShutdownList[0].ToString();
                else
                    textBox1.Text = "";
                if (TCount2 != 0)
                    textBox2.Text = TestList[0].ToString();
                else
                    textBox2.Text = "";
                
                if (TCount3 != 0)
                    textBox3.Text = RestartList[0].ToString()+Text[0];
                else
                    textBox3.Text = "";
                TCount2 = 0;
                TCount3 = 0;
                TCount = 0;
                GC.Collect();
            }
            catch
            {

            }
        }
        /// <summary>
        /// The numbers match DayOfWeek, where Sunday is 0 and Saturday is 6. Any other text gives
        /// -1, which the weekly wrap formula still turns into a shift of some days.
        /// </summary>
        private int WeekdayToEnum(string week)
        {
            switch (week)
            {
                case "Monday":
                    return 1;
                case "Tuesday":
                    return 2;
                case "Wednesday":
                    return 3;
                case "Thursday":
                    return 4;
                case "Friday":
                    return 5;
                case "Saturday":
                    return 6;
                case "Sunday":
                    return 0;
                default:
                return -1;
            }
        }
        /// <summary>
        /// Returns the number of days in the month, or -1 for a month outside 1 to 12.
        /// </summary>
        private int MonthToDay(int year,int month)
        {
            switch (month)
            {
                case 1:
                    return 31;
                case 2:
                    // && binds tighter than ||, so this reads as divisible by 4 but not by 100, or
                    // divisible by 400; a year divisible by 100 but not by 400 therefore gets 28.
                    if (((year % 4) == 0)
                        && ((year % 100) != 0)
                         || ((year % 400) == 0))
                    {
                        return 29;
                    }
                    return 28;
                case 3:
                    return 31;
                case 4:
                    return 30;
                case 5:
                    return 31;
                case 6:
                    return 30;
                case 7:
                    return 31;
                case 8:
                    return 31;
                case 9:
                    return 30;
                case 10:
                    return 31;
                case 11:
                    return 30;
                case 12:
                    return 31;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Keeps the grid's selection in step with the list by selecting the grid row at the same
        /// index.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewItem myrow = new ListViewItem();

            myrow = listView1.FocusedItem;
            try
            {
                // A null FocusedItem or an index with no grid row throws, and the catch then
                // ignores the click.
                dataGridView1.Rows[myrow.Index].Selected = true;
            }
            catch
            {
                return;
            }



        }

        /// <summary>
        /// Any change to a column's width is cancelled, so a user cannot drag the columns to a new
        /// width.
        /// </summary>
        private void listView1_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            e.Cancel = true;
            e.NewWidth = listView1.Columns[e.ColumnIndex].Width;
        }

        /// <summary>
        /// Disposes the designer container, which holds the timer, before the base Form cleanup.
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
        /// The timer is enabled here with no Interval set, so it ticks at the WinForms default of
        /// 100 ms. The grid sits at x 696, past the 684-pixel client width, so the list view is
        /// what the user sees, and the grid only holds the rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskQueue));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.button4 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(152, 256);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Next Shutdown Time";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(152, 208);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Next Test Time";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(152, 304);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Next Restart Time";
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBox1.Location = new System.Drawing.Point(152, 275);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(210, 22);
            this.textBox1.TabIndex = 3;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.Color.White;
            this.textBox2.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBox2.Location = new System.Drawing.Point(152, 227);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(210, 22);
            this.textBox2.TabIndex = 4;
            // 
            // textBox3
            // 
            this.textBox3.BackColor = System.Drawing.Color.White;
            this.textBox3.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBox3.Location = new System.Drawing.Point(152, 323);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new System.Drawing.Size(210, 22);
            this.textBox3.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(501, 208);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "Add";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button2.Location = new System.Drawing.Point(501, 282);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 8;
            this.button2.Text = "Edit";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button3.Location = new System.Drawing.Point(501, 245);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 9;
            this.button3.Text = "Delete";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(696, 32);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.Size = new System.Drawing.Size(668, 172);
            this.dataGridView1.TabIndex = 10;
            // 
            // button4
            // 
            this.button4.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button4.Location = new System.Drawing.Point(501, 319);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 11;
            this.button4.Text = "Exit";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // listView1
            // 
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(660, 187);
            this.listView1.TabIndex = 25;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listView1_ColumnWidthChanging);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // TaskQueue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 358);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(700, 397);
            this.Name = "TaskQueue";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Schedule";
            this.Load += new System.EventHandler(this.TaskQueue_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
