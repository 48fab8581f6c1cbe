/*
 * Handles connection events, settings reloads, table trimming, scheduled tasks and the shutdown
 * chain for the UPS poller. EventCon and EventDiscon, indexed by MachineIndex - 1, flip each
 * other, so a machine logs event 10 or 11 only once per change of state. ReadSchedule fills
 * ScheduleArray, which CheckSchedule scans to set ScheduleCommand and RunSchedule. Timer handlers
 * never write to the port: they put UPS commands in CommandQueue, and SendQueuedCommands writes
 * them out.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Timers;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        #region 連線

        //UPS 回應連線測試: 每台機器只記錄一次事件 10
        private void HaveConnect()
        {
            // Clearing EventDiscon here rearms the disconnect event, so a later loss of the link
            // is logged again; EventTrig is set only when it is 0, so a trigger still pending is
            // kept.
            if (!EventCon[MachineIndex - 1])
            {
                EventCon[MachineIndex - 1] = true;
                EventDiscon[MachineIndex - 1] = false;
                MachineData0.AddEventToBank(MachineName, 10);
                if (EventTrig == 0)
                    EventTrig = 10;
            }
        }

        //連續三次連線失敗: 關閉連接埠, 通知 UI, 每台機器只記錄一次事件 11
        private void DisConnect()
        {
            ConnOBJ.DisConnect();
            ConnectStatus[MachineIndex - 1] = false;
            // For machine 2 the text is "M2,Machine not connect"; it goes to the local UI and to
            // the remote client, each only while that side has a link.
            NetString = "M" + MachineIndex + ",Machine not connect";
            if (Net.SocketServerOneTcpUser.ConnectCorrect)
                Socket.ServerSendCommand(NetString);
            if (Net.RemoteServerOneTcpUser.NetClientCon)
                NetSocketServer.ServerSendCommand(NetString);
            if (!EventDiscon[MachineIndex - 1])
            {
                EventDiscon[MachineIndex - 1] = true;
                EventCon[MachineIndex - 1] = false;
                MachineData0.AddEventToBank(MachineName, 11);
                if (EventTrig == 0)
                    EventTrig = 10;
            }
        }

        #endregion

        #region 設定

        //一般設定變更: 重新讀取設定, 依新的連接埠或通訊協定重建連線
        private void changeSetting()
        {
            // The port is closed before ReadConfig so CreateConnection can open a new one with the
            // new settings; polling then starts again from machine 1.
            ConnOBJ.DisConnect();
            ReadConfig();
            MachineIndex = 1;
            MachineName = "Machine1";
            Q1RepeatCount = 1;
            PollState = 1;
            CreateConnection();
        }

        //簡訊或郵件設定變更: 只重新讀取設定值
        private void ReadSetting()
        {
            AllSettingData = Encryption.AES.DecryptStringArray(File.ReadAllLines(PrePath + ConfigPath), Encryption.AES.EncryptionKey.UPSmonitoring);
            AllSettingData[8] = AllSettingData[8].Replace(' ', '_'); //把空格全換成底線
        }

        #endregion

        #region 資料庫

        //每次存檔後, 每台機器的資料表只保留最新的 setCount 筆
        private void DBDelete()
        {
            if (!setLimit) return;
            using (OleDbConnection connection = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString))
            {
                connection.Open();
                for (int i = 0; i < 4; i++)
                {
                    object LastKept = null;
                    int count = 0;
                    OleDbCommand select = new OleDbCommand("SELECT [date] FROM [Machine" + i + "] ORDER BY [date] DESC", connection);
                    using (OleDbDataReader reader = select.ExecuteReader())
                    {
                        // Rows are read newest first until the setCount-th one. With setCount 500,
                        // LastKept is the 500th newest date and everything older is deleted, while
                        // rows sharing that date stay. A table with fewer rows, or a setCount of 0
                        // or less, leaves LastKept null and is skipped.
                        while (LastKept == null && reader.Read())
                        {
                            if (++count == setCount) LastKept = reader["date"];
                        }
                    }
                    if (LastKept == null) continue;
                    OleDbCommand delete = new OleDbCommand("DELETE FROM [Machine" + i + "] WHERE [date] < @date", connection);
                    delete.Parameters.Add(new OleDbParameter("@date", OleDbType.Date)).Value = LastKept;
                    delete.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region 排程

        //每分鐘讀取排程資料表 Schedule: 編號, 機器, 頻率, "代碼,項目", 日期, 星期, 時間, 備註
        private void ReadSchedule()
        {
            // A new array on each call drops rows removed from the table. At most 100 rows and 9
            // columns are copied, and an unused row keeps column 0 null, which ends
            // CheckSchedule's scan.
            ScheduleArray = new string[100, 9];
            DataSet ds = new DataSet();
            using (OleDbConnection connection = new OleDbConnection(DataConnection.AccessDataConnection.ConnectionString))
            {
                new OleDbDataAdapter("SELECT * FROM Schedule", connection).Fill(ds, "Schedule");
            }
            DataRowCollection rows = ds.Tables["Schedule"].Rows;
            for (int i = 0; i < rows.Count && i < 100; i++)
            {
                for (int j = 0; j < rows[i].ItemArray.Length && j < 9; j++)
                {
                    ScheduleArray[i, j] = rows[i][j].ToString();
                }
            }
        }

        /// <summary>
        /// 找出這一分鐘到期的排程. 項目第一個字 "UPS" 為測試: 代碼 2 測試到電池低電量 (TL), 代碼 3 測試到項目中的
        /// 容量 % 後取消, 其他為自我測試 (T). "Shutdown" 為關機: 代碼 7 關機後於時間欄的時刻重新開機 (日期欄為關機時刻),
        /// 其他只關機. 代碼 5 與 7 的時刻在日期欄 (yyyy/MM/dd HH:mm), 其他在時間欄 (HH:mm).
        /// </summary>
        private void CheckSchedule()
        {
            DateTime now = DateTime.Now;
            for (int i = 0; i < 100 && ScheduleArray[i, 0] != null; i++)
            {
                string[] TaskItem = ScheduleArray[i, 3].Split(',');
                // Column 3 holds "code,item"; a code that is not a number makes Convert.ToInt16
                // throw.
                int code = Convert.ToInt16(TaskItem[0]);
                string item = TaskItem.Length > 1 ? TaskItem[1] : "";
                string date = ScheduleArray[i, 4];
                string time = (code == 5 || code == 7) ? date.Substring(11, 5) : ScheduleArray[i, 6];
                // The match is to the minute, so an entry fires only if CheckSchedule runs during
                // that exact minute.
                bool due = time == now.ToString("HH:mm", CultureInfo.InvariantCulture);
                // Once also needs the date part to equal today. Weekly needs today's English day
                // name, such as "Monday", in the first comma part of column 5. Monthly needs the
                // day of month of the date column. Any other frequency fires daily.
                if (ScheduleArray[i, 2] == "Once")
                    due = due && date.Substring(0, 10) == now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                else if (ScheduleArray[i, 2] == "Weekly")
                    due = due && ScheduleArray[i, 5].Split(',')[0].Contains(now.DayOfWeek.ToString());
                else if (ScheduleArray[i, 2] == "Monthly")
                    due = due && Convert.ToDateTime(date, CultureInfo.InvariantCulture).Day == now.Day;
                if (!due) continue;

                string unit = "," + ScheduleArray[i, 1];
                TestCancelChecker = false;
                if (item.StartsWith("UPS"))
                {
                    ScheduleCommand = code == 2 || code == 3 ? "TL" : "T";
                    if (code == 3)
                    {
                        TestCancelChecker = true;
                        // The first run of digits in the item is the target, so an item reading
                        // "UPS 40%" gives TargetCap 40; an item with no digits makes Convert
                        // throw.
                        TargetCap = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(item, @"\d+").Value);
                    }
                    // In daisy-chain mode (setting 1 not "1") the machine is appended, so a
                    // battery test of machine 2 becomes "TL,2".
                    if (AllSettingData[1] != "1") ScheduleCommand += unit;
                }
                else if (item.StartsWith("Shutdown"))
                {
                    // Code 7 sends SHUTDNRST and any other code sends SHDN, so machine 3 gets
                    // "SHDN,3"; tmpSTime and tmpRTime keep the date and time columns.
                    ScheduleCommand = (code == 7 ? "SHUTDNRST" : "SHDN") + unit;
                    tmpSTime = date;
                    tmpRTime = ScheduleArray[i, 6];
                }
                else continue;
                // Entries due in the same minute each overwrite ScheduleCommand, so the last one
                // found is what remains with RunSchedule set.
                RunSchedule = true;
            }
        }

        #endregion

        #region 關機

        //計時器在其他執行緒觸發: UPS 指令排入 CommandQueue, 由輪詢執行緒在每次 PollTimer 開始時送出
        private void QueueCommand(string Command)
        {
            // Locking on the queue itself pairs with the lock in SendQueuedCommands, so an enqueue
            // from a timer thread and a drain never overlap.
            lock (CommandQueue) CommandQueue.Enqueue(Command);
        }

        private void SendQueuedCommands()
        {
            lock (CommandQueue)
            {
                while (CommandQueue.Count > 0)
                {
                    MakeSendByte("Q1", CommandQueue.Dequeue());
                    // Sent with ClearReceive false, so an answer already waiting on the port is
                    // kept for the next read.
                    ConnOBJ.SetCommand(SendCommandBytes, false);
                }
            }
        }

        //電源恢復: 取消已送出的 UPS 關機
        private void UPSShutdownClose(string unit, bool single)
        {
            QueueCommand(single ? "C" : "C," + unit);
            inUPSSingleTimer = inUPSMultiTimer = false;
        }

        //不立即關機: 一秒後由 OSShutdownPowerOffTimer 關機, 讓 PollTimer 先送出 UPS 指令
        private void OSShutdown()
        {
            OSShutdownPowerOffTimer.AutoReset = false;
            OSShutdownPowerOffTimer.Enabled = true;
        }

        private void OSShutdownPowerOffTimer_Tick(object sender, ElapsedEventArgs e)
        {
            OSShutdownPowerOffTimer.Enabled = false;
            // Notices go out first; hiberateSwitch then chooses hibernation through
            // SetSuspendState over a forced power-off shutdown.
            BeforeOSShutdownSend();
            if (hiberateSwitch)
                SetSuspendState(true, true, false);
            else
                new Shutdown().DoExitWin(Shutdown.EWX_SHUTDOWN | Shutdown.EWX_POWEROFF | Shutdown.EWX_FORCE);
        }

        private void OSShutdownPowerFailueTimer_Tick(object sender, ElapsedEventArgs e)
        {
            // Each of these three ticks disables its own timer and goes through OSShutdown, so all
            // of them reach the OS by the same delayed path.
            OSShutdownPowerFailueTimer.Enabled = false;
            OSShutdown();
        }

        private void OSShutdownBatteryLowTimer_Tick(object sender, ElapsedEventArgs e)
        {
            OSShutdownBatteryLowTimer.Enabled = false;
            OSShutdown();
        }

        private void OSShutdownBatteryCapLowTimer_Tick(object sender, ElapsedEventArgs e)
        {
            OSShutdownBatteryCapLowTimer.Enabled = false;
            OSShutdown();
        }

        //電池容量低於設定 (第 59 行): 以第 59 行的分鐘數開始 OS 關機倒數, 通知 UI, 需要時也關閉 UPS
        private void StartCapLowShutdown(int UPSNumber)
        {
            // A value of "0" minutes means one second; "5" gives 5 * 60 * 1000 = 300000 ms.
            OSShutdownBatteryCapLowTimer.Interval = OSShutBatLowCapMin == "0" ? 1000 : Convert.ToInt16(OSShutBatLowCapMin) * 60 * 1000;
            OSShutdownBatteryCapLowTimer.Enabled = true;
            // The UI is told the minutes, for example "ShutdownBatCL:5", and event 12 is logged
            // for the machine that ran low.
            OSShutBatLowCapCmd = "ShutdownBatCL:" + OSShutBatLowCapMin;
            Socket.ServerSendCommand(OSShutBatLowCapCmd);
            MachineData0.AddEventToBank("Machine" + UPSNumber, 12);
            string[] UPS_Shutdown_Setting = AllSettingData[56].Split(',');
            // The UPS is shut down only when setting 56 starts with "T", acpiSwitch is off and
            // UPSControl is on. The 100 ms interval fires the UPS timer almost at once, and
            // setting 1 equal to "1" picks the single-machine timer.
            if (UPS_Shutdown_Setting[0] == "T" && !acpiSwitch && UPSControl)
            {
                if (AllSettingData[1] == "1")
                {
                    UPSSingleMinute = UPS_Shutdown_Setting[1];
                    UPSShutdownSingleTimer.Interval = 100;
                    UPSShutdownSingleTimer.Enabled = true;
                }
                else
                {
                    UPSMultiMinute = UPS_Shutdown_Setting[1];
                    UPSMultiNum = UPSNumber;
                    UPSShutdownMultiTimer.Interval = 100;
                    UPSShutdownMultiTimer.Enabled = true;
                }
            }
        }

        private void SingleBatteryCapLowCountTimer_Tick(object sender, ElapsedEventArgs e)
        {
            SingleBatteryCapLowCountTimer.Enabled = false;
            inSingleCapCountTimer = true;
            StartCapLowShutdown(1);
        }

        private void MultiBatteryCapLowCountTimer_Tick(object sender, ElapsedEventArgs e)
        {
            MultiBatteryCapLowCountTimer.Enabled = false;
            inMultiCapCountTimer = true;
            StartCapLowShutdown(MachineIndex);
        }

        //UPS 關機: 通知, 記錄事件 7, 送出 S<分鐘>
        private void UPSShutdownSingleTimer_Tick(object sender, ElapsedEventArgs e)
        {
            UPSShutdownSingleTimer.Enabled = false;
            inUPSSingleTimer = true;
            BeforeUPSShutdownSend();
            MachineData0.AddEventToBank("Machine1", 7);
            // PadLeft gives two digits, so a UPSSingleMinute of "3" sends "S03".
            sendUPSSingleCmd = "S" + UPSSingleMinute.PadLeft(2, '0');
            QueueCommand(sendUPSSingleCmd);
        }

        private void UPSShutdownMultiTimer_Tick(object sender, ElapsedEventArgs e)
        {
            UPSShutdownMultiTimer.Enabled = false;
            inUPSMultiTimer = true;
            BeforeUPSShutdownSend();
            MachineData0.AddEventToBank("Machine" + UPSMultiNum, 7);
            // For machine 2 with "10" minutes this queues "S10,2".
            sendUPSMultiCmd = "S" + UPSMultiMinute.PadLeft(2, '0') + "," + UPSMultiNum;
            QueueCommand(sendUPSMultiCmd);
        }

        //判斷伺服器是否有連線: 遠端模式下斷線時重新連線
        private void OSShutdownLinker_Tick(object sender, ElapsedEventArgs e)
        {
            // Connect is retried on every tick until ConState reports a link.
            if (!NetSocketClient.ConState)
                NetSocketClient.Connect();
        }

        #endregion

        //單機模式的 UI 資料: 與串接模式的第一台相同的換算與噪音處理
        private string Q1ToUI(string Q1data)
        {
            return Q1MultiToUI(Q1data, 1);
        }
    }
}
