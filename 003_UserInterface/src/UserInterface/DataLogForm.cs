  /*
   * Shows one day of logged readings for a chosen machine in a read-only grid and exports them to
   * an Excel workbook or a tab-separated text file. On load, defaultSet fills the machine list
   * from the decrypted config file and sets fonts and texts. LoadData then queries the Access
   * table named by machinenum for that day, and merges rows from that month's own Access file when
   * the day lies outside the current month. button20_Click reloads for the chosen machine and date
   * and keeps the grid's sort. button16_Click picks a file, stores the grid and path in the
   * datagrid and fileName fields, and starts a worker thread on ExportData. Both click handlers
   * disable the four buttons, which are re-enabled when the load or export ends.
   */
  using System.IO;
  using System.Data;
  using System.Threading;
  using System;
  using System.ComponentModel;
  using System.Data.OleDb;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Data.SqlClient;
  using System.Globalization;
  using System.Drawing.Printing;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;
  using System.ServiceProcess;
  using System.Security;
  using Excel = Microsoft.Office.Interop.Excel;

namespace UserInterface
{
  public class DataLogForm : System.Windows.Forms.Form
  {      
      /// <summary>
      /// Table name for the current load, always one of Machine0 to Machine3: set to Machine0 on
      /// load, then from the combo index in button20_Click.
      /// </summary>
      private string machinenum;
      /// <summary>
      /// Date string of the first load only, in the same yyyy/MM/dd form the query compares
      /// against.
      /// </summary>
      private string SelectDate;
      /// <summary>
      /// Grid handed to ExportData; button16_Click sets it just before starting the export thread.
      /// </summary>
      private System.Windows.Forms.DataGridView datagrid;
      /// <summary>
      /// Path chosen in the save dialog. ExportData picks the output format from its extension.
      /// </summary>
      private string fileName;
      /// <summary>
      /// DataSet rebuilt by each LoadData call; the grid binds to its table named after the
      /// machine.
      /// </summary>
      private DataSet ds = null;
      private System.Windows.Forms.Button button20;
      private System.Windows.Forms.ComboBox comboBox12;
      private System.Windows.Forms.Label label65;
      private System.Windows.Forms.Button button19;
      private System.Windows.Forms.Button button18;
      private System.Windows.Forms.Button button16;
      private DataGridView dataGridView1;
      private DateTimePicker dateTimePicker1;
      private Label label54;
      private SaveFileDialog saveFileDialog1;
      private ProgressBar progressBar1;
      private IContainer components = null;
      private Label label3;

      public DataLogForm()
      {
          // Turned off because ExportData runs on a worker thread and reads the labels, the date
          // and the grid directly. What it sets (the progress bar, the buttons) and its message
          // boxes go through OnUIThread, as does its GC.Collect.
          Control.CheckForIllegalCrossThreadCalls = false;
          InitializeComponent();
      }

      /// <summary>
      /// defaultSet must run before LoadData: it fills the combo, sets the date picker and sets the
      /// texts that LoadData and the export read.
      /// </summary>
      private void DataLogForm_Load(object sender, EventArgs e)
      {
          defaultSet();

          machinenum = "Machine0";
          // Only the date is in the string: the query matches whole days, not times.
          SelectDate = DateTime.Today.ToString("yyyy/MM/dd");
          LoadData(machinenum, SelectDate);
          // The query returns rows oldest first; this shows the newest reading at the top. A
          // failed load leaves no columns to sort.
          if (dataGridView1.ColumnCount > 0)
              dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Descending);

          this.TopMost = false;
      }

      /// <summary>
      /// Reapplies fonts for the current newGeneralForm.LanguageInd. With changLan it also reloads
      /// every text from Form1.words. That includes the headers of grid columns 0 to 6, so it needs
      /// a grid that a successful LoadData has already filled with seven columns.
      /// </summary>
      public  void ChangeLanguage(bool changLan)
      {
          // Scale is the screen DPI over 96. At 120 DPI it is 1.25, so label3 gets height 23 ×
          // 1.25 = 28.75, which becomes 29, at y = 44 × 1.25 = 55.
          float dpiX = this.CreateGraphics().DpiX;
          float scale = Convert.ToSingle(dpiX / 96d);

          label65.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          label54.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button20.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);

          label3.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          // Convert.ToInt16 rounds halves to the even integer. At 144 DPI, 23 × 1.5 = 34.5 becomes
          // 34, not 35.
          label3.Height = Convert.ToInt16(23f * scale);
          label3.Location = new Point(Convert.ToInt16(6f * scale), Convert.ToInt16(44f * scale));
          label3.TextAlign = ContentAlignment.MiddleRight;
          button16.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button18.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button19.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);

          // Value 11 switches to 9-point Arial and makes label3 taller and higher (40 and 36
          // before scaling). Value 12 keeps the first font at 12 points. Any other value leaves
          // the 9-point settings set above.
          if (newGeneralForm.LanguageInd == 11)
          {
              label65.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              label54.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button20.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);

              label3.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              label3.Height = Convert.ToInt16(40f * scale);
              label3.Location = new Point(Convert.ToInt16(6f * scale), Convert.ToInt16(36f * scale));
              label3.TextAlign = ContentAlignment.MiddleRight;
              button16.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button18.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button19.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
          }
          else if (newGeneralForm.LanguageInd == 12)
          {
              label65.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              label54.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button20.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);

              label3.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button16.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button18.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button19.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
          }

          // When false, only fonts and label3's layout change and the texts stay as they are.
          if (changLan)
          {
              this.Text = Form1.words[42];
              label65.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
              label54.Text = Form1.words[96] + ":";
              label3.Text = Form1.words[(int)Form1.wordName.WorkProgress] + ":";
              button16.Text = Form1.words[(int)Form1.wordName.Export];
              button18.Text = Form1.words[(int)Form1.wordName.First];
              button19.Text = Form1.words[(int)Form1.wordName.Last];
              button20.Text = Form1.words[252];

              // Column order follows the query: Time first, then the six reading columns in their
              // SELECT order.
              dataGridView1.Columns[0].HeaderText = Form1.words[(int)Form1.wordName.Time];
              dataGridView1.Columns[1].HeaderText = Form1.words[49];
              dataGridView1.Columns[2].HeaderText = Form1.words[50];
              dataGridView1.Columns[3].HeaderText = Form1.words[54];
              dataGridView1.Columns[4].HeaderText = Form1.words[51];
              dataGridView1.Columns[5].HeaderText = Form1.words[53];
              dataGridView1.Columns[6].HeaderText = Form1.words[52];
          }
      }

      /// <summary>
      /// Same font and label3 layout logic as ChangeLanguage, except that value 12 gives the grid
      /// headers 14 points and value 11 aligns label3 to the left. It then sets the texts, prepares
      /// the date picker and fills the machine combo.
      /// </summary>
      private void defaultSet()
      {
          float dpiX = this.CreateGraphics().DpiX;
          float scale = Convert.ToSingle(dpiX / 96d);

          label65.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          label54.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button20.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);

          label3.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          label3.Height = Convert.ToInt16(23f * scale);
          label3.Location = new Point(Convert.ToInt16(6f * scale), Convert.ToInt16(44f * scale));
          label3.TextAlign = ContentAlignment.MiddleRight;
          button16.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button18.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);
          button19.Font = new Font("新細明體", 9, System.Drawing.FontStyle.Regular);

          if (newGeneralForm.LanguageInd == 11)
          {
              label65.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              label54.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button20.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);

              label3.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              label3.Height = Convert.ToInt16(40f * scale);
              label3.Location = new Point(Convert.ToInt16(6f * scale), Convert.ToInt16(36f * scale));
              label3.TextAlign = ContentAlignment.MiddleLeft;
              button16.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button18.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
              button19.Font = new Font("Arial", 9, System.Drawing.FontStyle.Regular);
          }
          else if (newGeneralForm.LanguageInd == 12)
          {
              label65.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              label54.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button20.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font("新細明體", 14, System.Drawing.FontStyle.Regular);

              label3.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button16.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button18.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
              button19.Font = new Font("新細明體", 12, System.Drawing.FontStyle.Regular);
          }

          label65.Text = Form1.words[(int)Form1.wordName.Machine_space] + ":";
          label54.Text = Form1.words[96] + ":";
          button20.Text = Form1.words[252];

          label3.Text = Form1.words[(int)Form1.wordName.WorkProgress] + ":";
          button16.Text = Form1.words[(int)Form1.wordName.Export];
          button18.Text = Form1.words[(int)Form1.wordName.First];
          button19.Text = Form1.words[(int)Form1.wordName.Last];

          string Config_file = @"\config.co";          
          // The picker shows the same yyyy/MM/dd form that button20_Click passes to the query, and
          // starts on today. This replaces its design-time value.
          dateTimePicker1.Format = DateTimePickerFormat.Custom;
          dateTimePicker1.CustomFormat = "yyyy/MM/dd";
          dateTimePicker1.Value = DateTime.Now;

          // One entry per line of config.co in the startup folder. Each line is decrypted
          // separately by DecryptStringArray.
          string[] str_arrSerialPort = File.ReadAllLines(Application.StartupPath + Config_file);
          str_arrSerialPort = Encryption.AES.DecryptStringArray(str_arrSerialPort, Encryption.AES.EncryptionKey.UPSmonitoring);
          string[] arrDeviceSerialPort;

          if (str_arrSerialPort[1] == "1")
          {
              arrDeviceSerialPort = str_arrSerialPort[2].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);
          }

          if (str_arrSerialPort[1] == "2")
          {
              arrDeviceSerialPort = str_arrSerialPort[2].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[3].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);
          }

          if (str_arrSerialPort[1] == "3")
          {
              arrDeviceSerialPort = str_arrSerialPort[2].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[3].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[4].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);
          }

          if (str_arrSerialPort[1] == "4")
          {
              arrDeviceSerialPort = str_arrSerialPort[2].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[3].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[4].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);

              arrDeviceSerialPort = str_arrSerialPort[5].Split(',');
              comboBox12.Items.Add(arrDeviceSerialPort[0]);
          }

          // With a count outside "1" to "4" the combo stays empty, and selecting index 0 then
          // throws.
          comboBox12.SelectedIndex = 0;
      }

      /// <summary>
      /// The parameters shadow the fields of the same names. The main Access database is read
      /// first, and a month file is added when one applies. Any failure, including in the column
      /// setup below, shows one generic message and leaves whatever the grid was bound to before.
      /// </summary>
      private void LoadData(string machinenum, string SelectDate)
      {
          OleDbConnection connection = null;
          OleDbDataAdapter da = null;
          try
          {
              connection = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString);
              connection.Open();
            
              OleDbCommand cmd = CreateCommandForDifferentMachines(machinenum, connection);
              
              // OleDb binds parameters by position, so this single value fills the one placeholder
              // in the WHERE clause. It is compared with Format(date,'yyyy/mm/dd'), so it must be
              // in that exact form.
              cmd.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;

              da = new OleDbDataAdapter(cmd);
              ds = new DataSet();
              // Naming the table after the machine lets the month file's rows, filled under the
              // same name, merge into the same table.
              da.Fill(ds, machinenum);
          
              // This runs when the chosen day is in a different month, or the same month of a
              // different year, from today. Days in the current month are read from the main
              // database only.
              if (Convert.ToDateTime(SelectDate).Year != DateTime.Now.Year || (Convert.ToDateTime(SelectDate).Month != DateTime.Now.Month))
              {   
                  // The second query runs only when CheckAccessFileExists reports a file for that
                  // month. It uses the same command text and parameter against that file's
                  // connection string.
                  if (DataConnection.AccessDataConnection.CheckAccessFileExists(Convert.ToDateTime(SelectDate)))
                  {                   
                      using (OleDbConnection connection1 = new OleDbConnection(DataConnection.AccessDataConnection.CreateAccessConnectionStringForMonth(Convert.ToDateTime(SelectDate))))
                      {
                          connection1.Open();                      
                          OleDbCommand cmd1 = CreateCommandForDifferentMachines(machinenum, connection1);
                          
                          cmd1.Parameters.Add(new OleDbParameter("@SelectDate", OleDbType.VarChar)).Value = SelectDate;
                          OleDbDataAdapter da1 = new OleDbDataAdapter(cmd1);
                          DataSet ds1 = new DataSet();                         
                          da1.Fill(ds1, machinenum);
                          // Merge adds ds1's rows to ds's table of the same name, so the grid
                          // shows rows from both sources together.
                          ds.Merge(ds1);
                      }                    
                  }
              }
              // Rebinding resets any sort on the grid, which is why button20_Click restores it
              // afterwards.
              dataGridView1.DataSource = ds.Tables[machinenum];
              if (dataGridView1.RowCount > 0)
                  dataGridView1.Rows[0].Selected = true;
              // These fixed widths and the headers below assume the query's seven columns. Fewer
              // columns throw, and the catch then shows the error message.
              dataGridView1.Columns[0].Width = 125;
              dataGridView1.Columns[1].Width = 80;
              dataGridView1.Columns[2].Width = 80;
              dataGridView1.Columns[3].Width = 70;
              dataGridView1.Columns[4].Width = 80;
              dataGridView1.Columns[5].Width = 80;
              dataGridView1.Columns[6].Width = 80;

              dataGridView1.Columns[0].HeaderText = Form1.words[(int)Form1.wordName.Time];
              dataGridView1.Columns[1].HeaderText = Form1.words[49];
              dataGridView1.Columns[2].HeaderText = Form1.words[50];
              dataGridView1.Columns[3].HeaderText = Form1.words[54];
              dataGridView1.Columns[4].HeaderText = Form1.words[51];
              dataGridView1.Columns[5].HeaderText = Form1.words[53];
              dataGridView1.Columns[6].HeaderText = Form1.words[52];

              // An empty result is not an error: the empty grid stays bound and a no-data notice
              // follows.
              if (dataGridView1.RowCount < 1)
                  MessageBox.Show(Form1.words[(int)Form1.wordName.NoData] + "!");

              
          }
          catch
          {
              System.Windows.Forms.MessageBox.Show(Form1.words[120] + "!", Form1.words[119]);
          }
          finally
          {
              if (connection != null)
                  connection.Close();
              if (da != null)
                  da.Dispose();
              if (ds != null)
                  ds.Dispose();
              // button20 is re-enabled whether or not the load succeeded. The other three buttons
              // are left to the caller.
              button20.Enabled = true;
          }
      }

        /// <summary>
        /// Builds the SELECT for one machine table. The table name comes only from these fixed
        /// strings, and the date is the only parameter. Any name other than Machine1 to Machine3
        /// reads Machine0.
        /// </summary>
        private static OleDbCommand CreateCommandForDifferentMachines(string MachineName, OleDbConnection conn)
        {
            OleDbCommand cmd;
            switch (MachineName)
            {
                case "Machine0":
                    // Time is returned as text in year, month, day, hour, minute, second order.
                    // Sorting column 0 as text therefore still sorts by time, which the descending
                    // sort on load relies on.
                    cmd = new OleDbCommand("Select Format(date, 'yyyy/mm/dd hh:mm:ss') AS [Time], " +
                    "[InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage], " +
                    "[Load], [Frequency], [BatteryCapacious] AS [Battery Capacious], [Temperature] " + 
                    "From Machine0 " + 
                    "Where Format(date, 'yyyy/mm/dd') = @SelectDate Order by " + " [date]", conn);
                    break;
                case "Machine1":
                    cmd = new OleDbCommand("Select Format(date, 'yyyy/mm/dd hh:mm:ss') AS [Time], " +
                    "[InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage], " +
                    "[Load], [Frequency], [BatteryCapacious] AS [Battery Capacious], [Temperature] " + 
                    "From Machine1 " + 
                    "Where Format(date, 'yyyy/mm/dd') = @SelectDate Order by " + " [date]", conn);
                    break;
                case "Machine2":
                    cmd = new OleDbCommand("Select Format(date, 'yyyy/mm/dd hh:mm:ss') AS [Time], " +
                    "[InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage], " +
                    "[Load], [Frequency], [BatteryCapacious] AS [Battery Capacious], [Temperature] " + 
                    "From Machine2 " + 
                    "Where Format(date, 'yyyy/mm/dd') = @SelectDate Order by " + " [date]", conn);
                    break;
                case "Machine3":
                    cmd = new OleDbCommand("Select Format(date, 'yyyy/mm/dd hh:mm:ss') AS [Time], " +
                    "[InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage], " +
                    "[Load], [Frequency], [BatteryCapacious] AS [Battery Capacious], [Temperature] " + 
                    "From Machine3 " + 
                    "Where Format(date, 'yyyy/mm/dd') = @SelectDate Order by " + " [date]", conn);
                    break;
                default:
                    cmd = new OleDbCommand("Select Format(date, 'yyyy/mm/dd hh:mm:ss') AS [Time], " +
                    "[InputVoltage] AS [Input Voltage], [OutputVoltage] AS [Output Voltage], " +
                    "[Load], [Frequency], [BatteryCapacious] AS [Battery Capacious], [Temperature] " + 
                    "From Machine0 " +
                    "Where Format(date, 'yyyy/mm/dd') = @SelectDate Order by " + " [date]", conn);
                    break;
            }
            return cmd;
        }

      /// <summary>
      /// Reloads for the selected machine and date. It keeps the column and direction the user had
      /// sorted by, so after the descending sort set on load, newer rows stay on top.
      /// </summary>
      private void button20_Click(object sender, EventArgs e)
      {
          button20.Enabled = false;
          button16.Enabled = false;
          button18.Enabled = false;
          button19.Enabled = false;
          // Indexes 0 to 3 map to Machine0 to Machine3. Any other index keeps the previous
          // machinenum.
          if (comboBox12.SelectedIndex == 0)
          {
              machinenum = "Machine0";
          }

          if (comboBox12.SelectedIndex == 1)
          {
              machinenum = "Machine1";
          }

          if (comboBox12.SelectedIndex == 2)
          {
              machinenum = "Machine2";
          }

          if (comboBox12.SelectedIndex == 3)
          {
              machinenum = "Machine3";
          }

          string selectDate = dateTimePicker1.Value.ToString("yyyy/MM/dd");

          // Sort state is read before LoadData replaces the data source, which clears it. With no
          // sorted column, index 0 (Time) is used.
          int sortedColumns = dataGridView1.SortedColumn?.Index ?? 0;
          System.Windows.Forms.SortOrder sortOrder = dataGridView1.SortOrder;
          ListSortDirection sortasc = ListSortDirection.Descending;

          LoadData(machinenum, selectDate);
          // Blocks the UI thread for 400 ms before the buttons come back.
          Thread.Sleep(400);
          button20.Enabled = true;
          button16.Enabled = true;
          button18.Enabled = true;
          button19.Enabled = true;

          // No sort before the reload means none after it, so the rows stay in the query's
          // oldest-first order.
          if (sortOrder == System.Windows.Forms.SortOrder.None)
              return;

          if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
              sortasc = ListSortDirection.Ascending;

          if (sortOrder == System.Windows.Forms.SortOrder.Descending)
              sortasc = ListSortDirection.Descending;

          dataGridView1.Sort(dataGridView1.Columns[sortedColumns], sortasc);
      }

      /// <summary>
      /// Starts an export of the loaded grid. The four buttons stay disabled until ExportData
      /// re-enables them, or until the dialog is cancelled or there is nothing to export.
      /// </summary>
      private void button16_Click(object sender, EventArgs e)
      {
          button20.Enabled = false;
          button16.Enabled = false;
          button18.Enabled = false;
          button19.Enabled = false;

          bool excelInstalled = false;
          // Excel counts as installed when the excel.application key exists under
          // HKEY_CLASSES_ROOT. Only then is .xlsx offered, and it is listed first.
          Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("excel.application");
          if (regKey == null)
          {
              excelInstalled = false;
          }
          else
          {
              excelInstalled = true;
              regKey.Close();
          }


          if (excelInstalled)
          {
              if (dataGridView1.RowCount > 0)
              {
                  // The suggested name uses the picker's current date, for example a yyyyMMdd
                  // stamp followed by DataLog.xlsx.
                  string filename1 = dateTimePicker1.Value.ToString("yyyyMMdd") + "DataLog";
                  saveFileDialog1.Filter = "Excel files (*.xlsx)|*.xlsx| Text files (*.txt)|*.txt";
                  saveFileDialog1.FilterIndex = 1;
                  saveFileDialog1.RestoreDirectory = true;
                  saveFileDialog1.FileName = filename1 + ".xlsx";
                  saveFileDialog1.InitialDirectory = Application.StartupPath;

                  if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                  {
                      // ExportData takes no arguments, so the grid and path go through these
                      // fields and must be set before Start.
                      this.datagrid = this.dataGridView1;
                      this.fileName = saveFileDialog1.FileName;
                      // A new thread is a foreground thread by default, so the process stays alive
                      // until the export finishes.
                      Thread t = new Thread(new ThreadStart(ExportData));
                      t.Start();
                  }
                  else
                  {
                      button20.Enabled = true;
                      button16.Enabled = true;
                      button18.Enabled = true;
                      button19.Enabled = true;
                  }
              }
              else
              {
                  System.Windows.Forms.MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!", Form1.words[119]);
                  button20.Enabled = true;
                  button16.Enabled = true;
                  button18.Enabled = true;
                  button19.Enabled = true;
              }
          }
          else
          {
              if (dataGridView1.RowCount > 0)
              {
                  string filename1 = dateTimePicker1.Value.ToString("yyyyMMdd") + "DataLog";
                  saveFileDialog1.Filter = "Text files (*.txt)|*.txt";
                  saveFileDialog1.FilterIndex = 1;
                  saveFileDialog1.RestoreDirectory = true;
                  saveFileDialog1.FileName = filename1 + ".txt";
                  saveFileDialog1.InitialDirectory = Application.StartupPath;

                  if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                  {
                      this.datagrid = this.dataGridView1;
                      this.fileName = saveFileDialog1.FileName;
                      // Same hand-off as the Excel branch. Only .txt can be chosen here, so
                      // ExportData takes its text branch.
                      Thread t = new Thread(new ThreadStart(ExportData));
                      t.Start();
                  }
                  else
                  {
                      button20.Enabled = true;
                      button16.Enabled = true;
                      button18.Enabled = true;
                      button19.Enabled = true;
                  }
              }
              else
              {
                  MessageBox.Show(Form1.words[(int)Form1.wordName.NoDataToExport] + "!", Form1.words[119]);
                  button20.Enabled = true;
                  button16.Enabled = true;
                  button18.Enabled = true;
                  button19.Enabled = true;
              }
          }
      }

      // Runs the action on the UI thread and waits for it. ExportData's own thread reaches the
      // controls and message boxes through this, as Windows Forms paints only from that thread.
      // Its GC.Collect runs there too: forced from the export's thread while the UI thread
      // painted, it ended the program under Mono.
      private void OnUIThread(Action action)
      {
          Invoke(action);
      }

      /// <summary>
      /// Runs on the worker thread from button16_Click. It writes the machine and date title lines,
      /// the column headers and every grid row, and updates the progress bar along the way. Every
      /// UI change, message box and GC.Collect goes through OnUIThread. Each path ends by
      /// re-enabling the four buttons. A successful export also resets the progress bar; a failed
      /// one leaves it where it stopped.
      /// </summary>
      private void ExportData()
      {
          // The extension is the text after the last dot, compared without regard to case. A name
          // without a dot yields the whole name and falls to the final branch.
          string extension = fileName.Substring(fileName.LastIndexOf(".") + 1);
          if (extension.Equals("xlsx", StringComparison.CurrentCultureIgnoreCase))
          {
              CultureInfo cul = Thread.CurrentThread.CurrentCulture;
              // The worker thread runs under en-US while it drives Excel. The saved culture is
              // restored on the success and catch paths.
              Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
              Excel.Application excel = new Excel.ApplicationClass();
              if (excel == null)
              {
                  OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.NoExcel]));
                  return;
              }
              else
              {
                  try
                  {
                      excel.DisplayAlerts = false;
                      excel.Workbooks.Add(true);
                      excel.Visible = false;

                      // Rows 1 and 2 are merged bold italic title cells over columns A to D. Row 3
                      // holds the shaded headers across the seven columns A to G, and data starts
                      // at row 4.
                      Excel.Range rangeTitle1 = excel.get_Range("A1", "D1");
                      Excel.Range range0 = excel.get_Range("A2", "D2");
                      Excel.Range range1 = excel.get_Range("A3", "G3");
                      rangeTitle1.MergeCells = range0.MergeCells = true;
                      rangeTitle1.Cells.HorizontalAlignment = range0.Cells.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                      rangeTitle1.Cells.Font.Bold = range0.Cells.Font.Bold = true;
                      rangeTitle1.Cells.Font.Italic = range0.Cells.Font.Italic = true;
                      range1.Interior.ColorIndex = 36;

                      excel.Cells[1, 1] = this.label65.Text + this.comboBox12.Text;
                      excel.Cells[2, 1] = this.label54.Text + dateTimePicker1.Value.ToString("yyyy/MM/dd");

                      rangeTitle1.Cells.HorizontalAlignment = range0.Cells.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                      for (int k = 0; k < datagrid.Columns.Count; k++)
                      {                      
                          excel.Cells[3, k + 1] = datagrid.Columns[k].HeaderText;                                                                     
                      }
                      // n is the number of rows per percent of progress. For 250 rows n = 2, so
                      // the bar moves on every second row.
                      int n = datagrid.Rows.Count / 100;
                      for (int i = 0; i < datagrid.Rows.Count; i++)
                      {
                          for (int k = 0; k < this.datagrid.Columns.Count; k++)
                          {
                              // The Time column gets a date-time number format before its text
                              // value is written into the cell.
                              if (k == 0)
                              {
                                  ((Excel.Range)excel.Cells[i + 4, k + 1]).NumberFormat = "yyyy/MM/dd HH:mm:ss";
                                  excel.Cells[i + 4, k + 1] = datagrid[k, i].Value;
                              }
                              else
                              {
                                  // Reading cells are written as text rounded to one decimal
                                  // place. For example, 220.46 becomes "220.5" and 0.3 becomes
                                  // ".3". A DBNull cell throws here and ends in the catch.
                                  double m = Convert.ToDouble(datagrid[k, i].Value);
                                  // The "####.#" format gives an empty string for zero, so zero is
                                  // written as "0" explicitly.
                                  if (m == 0.0)
                                    excel.Cells[i + 4, k + 1] = "0";
                                  else                                   
                                    excel.Cells[i + 4, k + 1] = m.ToString("####.#");                             
                              }
                          }
                          // With fewer than 100 rows n is 0, so the modulo below is skipped and
                          // each row just sets the bar to 100.
                          if (n == 0) OnUIThread(() => this.progressBar1.Value = 100);
                          else
                          {
                              if (i % n == 0)
                              {
                                  // With 250 rows, row 198 gives 99 and row 200 gives q = 100, so
                                  // the bar is capped at 100. Invoke waits for each lambda to
                                  // finish, so the captured i is still the current row when the
                                  // lambda reads it.
                                  int q = i / n;
                                  if (q < 100)
                                      OnUIThread(() => this.progressBar1.Value = i / n);
                                  else
                                      OnUIThread(() => this.progressBar1.Value = 100);
                              }
                          }
                      }                      
                      excel.Cells.EntireColumn.AutoFit();
                      // SaveCopyAs writes the workbook to the chosen path. The DisplayAlerts
                      // setting above stops Excel from raising its own dialogs.
                      excel.Workbooks[1].SaveCopyAs(fileName);
                  }
                  catch (Exception ex)
                  {
                      // Shows the full exception, then a second failure notice. Excel is closed
                      // and the buttons come back, but the progress bar keeps its last value.
                      OnUIThread(() => MessageBox.Show(ex.ToString()));
                      OnUIThread(() => MessageBox.Show(Form1.words[298]));
                      excel.Quit();
                      OnUIThread(() =>
                      {
                          button20.Enabled = true;
                          button16.Enabled = true;
                          button18.Enabled = true;
                          button19.Enabled = true;
                          GC.Collect();
                      });
                      Thread.CurrentThread.CurrentCulture = cul;
                      return;
                  }
                  // The completion notice shows the saved path. Excel quits only after the user
                  // closes this box, because Invoke waits for it.
                  OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.ExportFinish] + "! \n" + Form1.words[(int)Form1.wordName.FilePath] + ":" + fileName));
                  excel.Quit();
                  OnUIThread(() =>
                  {
                      button20.Enabled = true;
                      button16.Enabled = true;
                      button18.Enabled = true;
                      button19.Enabled = true;
                      progressBar1.Value = 0;
                      GC.Collect();
                  });
                  Thread.CurrentThread.CurrentCulture = cul;
              }
          }
          else if (extension.Equals("txt", StringComparison.CurrentCultureIgnoreCase))
          {
              StreamWriter sw = null;
              try
              {
                  // Creates or overwrites the file using the StreamWriter default encoding, UTF-8.
                  sw = new StreamWriter(fileName);
                  sw.WriteLine(this.label65.Text + this.comboBox12.Text);
                  sw.WriteLine(this.label54.Text + this.dateTimePicker1.Value.ToString("yyyy/MM/dd"));
                  sw.WriteLine();
                  sw.WriteLine();
                  // Header cells are padded with tabs: four after Time, one after the
                  // second-to-last column and two after every other column, the last included.
                  // This lines them up with the data rows below.
                  for (int k = 0; k < datagrid.Columns.Count; k++)
                  {                     
                      sw.Write(datagrid.Columns[k].HeaderText);
                      if (k == 0)
                          sw.Write("\t\t\t\t");
                      else if(k == datagrid.Columns.Count -2)
                          sw.Write("\t");
                      else
                          sw.Write("\t\t");
                      
                  }
                  sw.WriteLine();

                  int n = datagrid.Rows.Count / 100;

                  for (int i = 0; i < datagrid.Rows.Count; i++)
                  {
                      for (int k = 0; k < datagrid.Columns.Count; k++)
                      {
                          // The last column ends the line. Time is followed by two tabs and every
                          // other column by three, and values are written as they appear in the
                          // grid.
                          if (k == datagrid.Columns.Count - 1)
                              sw.WriteLine(datagrid[k, i].Value);
                          else if (k == 0)
                          {
                              sw.Write(datagrid[k, i].Value);
                              sw.Write("\t\t");
                          }
                          else
                          {
                              sw.Write(datagrid[k, i].Value);
                              sw.Write("\t\t\t");
                          }
                      }


                      // Same rows-per-percent progress as the Excel branch.
                      if (n == 0) OnUIThread(() => this.progressBar1.Value = 100);
                      else
                      {
                          if (i % n == 0)
                          {
                              int q = i / n;
                              if (q < 100)
                                  OnUIThread(() => this.progressBar1.Value = i / n);
                              else
                                  OnUIThread(() => this.progressBar1.Value = 100);
                          }
                      }
                  }
              }
              catch (Exception ex)
              {
                  // On failure the writer is closed with whatever was written so far, the buttons
                  // come back, and the progress bar is left unreset.
                  OnUIThread(() => MessageBox.Show(ex.ToString()));
                  OnUIThread(() => MessageBox.Show(Form1.words[298]));
                  sw?.Dispose();
                  sw?.Close();
                  OnUIThread(() =>
                  {
                      button20.Enabled = true;
                      button16.Enabled = true;
                      button18.Enabled = true;
                      button19.Enabled = true;
                      GC.Collect();
                  });
                  return;

              }
              // The message box waits for the user, so the writer is flushed and closed only after
              // the user dismisses it.
              OnUIThread(() => MessageBox.Show(Form1.words[(int)Form1.wordName.ExportFinish] + "! \n" + Form1.words[(int)Form1.wordName.FilePath] + ":" + fileName));
              sw.Dispose();
              sw.Close();
              OnUIThread(() =>
              {
                  button20.Enabled = true;
                  button16.Enabled = true;
                  button18.Enabled = true;
                  button19.Enabled = true;
                  progressBar1.Value = 0;
                  GC.Collect();
              });
          }
          else
          {
              // Neither format: nothing is written, and the buttons come back.
              OnUIThread(() =>
              {
                  button20.Enabled = true;
                  button16.Enabled = true;
                  button18.Enabled = true;
                  button19.Enabled = true;
              });
          }
      }

      /// <summary>
      /// Clicking any data cell selects its whole row. The grid has MultiSelect off, so only one
      /// row is selected at a time.
      /// </summary>
      private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
      {
          if (dataGridView1.Rows.Count > 0 && e.RowIndex > -1) //表示不是标题列
          {
              dataGridView1.Rows[e.RowIndex].Selected = true;
          }
      }

      /// <summary>
      /// Moves the selection to the first row in the current sort. Setting CurrentCell scrolls that
      /// row into view.
      /// </summary>
      private void button18_Click(object sender, EventArgs e)
      {
          if (dataGridView1.RowCount < 1)
              return;
          dataGridView1.Rows[0].Selected = true;
          dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells[0];
      }

      /// <summary>
      /// Moves the selection to the last row in the current sort. If that fails, the catch falls
      /// back to the first row.
      /// </summary>
      private void button19_Click(object sender, EventArgs e)
      {
          if (dataGridView1.RowCount < 1)
              return;
          try
          {

              int index_row = dataGridView1.RowCount;
              dataGridView1.Rows[(index_row - 1)].Selected = true;
              dataGridView1.CurrentCell = dataGridView1.Rows[(index_row - 1)].Cells[0];
          }
          catch
          {
              dataGridView1.Rows[0].Selected = true;
              dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells[0];
          }
      }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container along with the form.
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
        /// Builds the controls. The grid is read-only, allows no new rows and selects one row at a
        /// time. The form scales from a 96-DPI layout. defaultSet and LoadData later replace the
        /// design-time texts, fonts and date.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataLogForm));
        this.button20 = new System.Windows.Forms.Button();
        this.comboBox12 = new System.Windows.Forms.ComboBox();
        this.label65 = new System.Windows.Forms.Label();
        this.button19 = new System.Windows.Forms.Button();
        this.button18 = new System.Windows.Forms.Button();
        this.button16 = new System.Windows.Forms.Button();
        this.dataGridView1 = new System.Windows.Forms.DataGridView();
        this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
        this.label54 = new System.Windows.Forms.Label();
        this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
        this.progressBar1 = new System.Windows.Forms.ProgressBar();
        this.label3 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
        this.SuspendLayout();
        // 
        // button20
        // 
        this.button20.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.button20.Location = new System.Drawing.Point(515, 8);
        this.button20.Name = "button20";
        this.button20.Size = new System.Drawing.Size(75, 23);
        this.button20.TabIndex = 35;
        this.button20.Text = "OK";
        this.button20.UseVisualStyleBackColor = true;
        this.button20.Click += new System.EventHandler(this.button20_Click);
        // 
        // comboBox12
        // 
        this.comboBox12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBox12.FormattingEnabled = true;
        this.comboBox12.Location = new System.Drawing.Point(130, 10);
        this.comboBox12.Name = "comboBox12";
        this.comboBox12.Size = new System.Drawing.Size(126, 20);
        this.comboBox12.TabIndex = 34;
        // 
        // label65
        // 
        this.label65.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.label65.Location = new System.Drawing.Point(6, 8);
        this.label65.Name = "label65";
        this.label65.Size = new System.Drawing.Size(118, 23);
        this.label65.TabIndex = 33;
        this.label65.Text = "Machine :";
        this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // button19
        // 
        this.button19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.button19.Location = new System.Drawing.Point(601, 44);
        this.button19.Name = "button19";
        this.button19.Size = new System.Drawing.Size(75, 23);
        this.button19.TabIndex = 32;
        this.button19.Text = "Last";
        this.button19.UseVisualStyleBackColor = true;
        this.button19.Click += new System.EventHandler(this.button19_Click);
        // 
        // button18
        // 
        this.button18.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.button18.Location = new System.Drawing.Point(524, 44);
        this.button18.Name = "button18";
        this.button18.Size = new System.Drawing.Size(75, 23);
        this.button18.TabIndex = 31;
        this.button18.Text = "First";
        this.button18.UseVisualStyleBackColor = true;
        this.button18.Click += new System.EventHandler(this.button18_Click);
        // 
        // button16
        // 
        this.button16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.button16.Location = new System.Drawing.Point(431, 44);
        this.button16.Name = "button16";
        this.button16.Size = new System.Drawing.Size(90, 23);
        this.button16.TabIndex = 29;
        this.button16.Text = "Export";
        this.button16.UseVisualStyleBackColor = true;
        this.button16.Click += new System.EventHandler(this.button16_Click);
        // 
        // dataGridView1
        // 
        this.dataGridView1.AllowUserToAddRows = false;
        this.dataGridView1.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
        this.dataGridView1.Location = new System.Drawing.Point(6, 85);
        this.dataGridView1.MultiSelect = false;
        this.dataGridView1.Name = "dataGridView1";
        this.dataGridView1.ReadOnly = true;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.dataGridView1.RowHeadersWidth = 51;
        this.dataGridView1.RowTemplate.Height = 24;
        this.dataGridView1.Size = new System.Drawing.Size(669, 401);
        this.dataGridView1.TabIndex = 3;
        this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
        // 
        // dateTimePicker1
        // 
        this.dateTimePicker1.Location = new System.Drawing.Point(321, 8);
        this.dateTimePicker1.Name = "dateTimePicker1";
        this.dateTimePicker1.Size = new System.Drawing.Size(184, 22);
        this.dateTimePicker1.TabIndex = 0;
        this.dateTimePicker1.Value = new System.DateTime(2009, 6, 11, 0, 0, 0, 0);
        // 
        // label54
        // 
        this.label54.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.label54.Location = new System.Drawing.Point(252, 8);
        this.label54.Name = "label54";
        this.label54.Size = new System.Drawing.Size(60, 23);
        this.label54.TabIndex = 1;
        this.label54.Text = "Date :";
        this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // progressBar1
        // 
        this.progressBar1.Location = new System.Drawing.Point(130, 44);
        this.progressBar1.Name = "progressBar1";
        this.progressBar1.Size = new System.Drawing.Size(297, 23);
        this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        this.progressBar1.TabIndex = 38;
        // 
        // label3
        // 
        this.label3.Location = new System.Drawing.Point(6, 44);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(118, 23);
        this.label3.TabIndex = 39;
        this.label3.Text = "Work Progress";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // DataLogForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.ClientSize = new System.Drawing.Size(681, 492);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.progressBar1);
        this.Controls.Add(this.dataGridView1);
        this.Controls.Add(this.button20);
        this.Controls.Add(this.comboBox12);
        this.Controls.Add(this.label65);
        this.Controls.Add(this.button19);
        this.Controls.Add(this.dateTimePicker1);
        this.Controls.Add(this.button18);
        this.Controls.Add(this.button16);
        this.Controls.Add(this.label54);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.Name = "DataLogForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Data Log";
        this.Load += new System.EventHandler(this.DataLogForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
        this.ResumeLayout(false);

      }

        #endregion
    }
}
