using System;
using System.Data.OleDb;
using System.Globalization;

namespace DataOBJ
{
    /// <summary>
    /// 一台 UPS 的最新資料 (Q1 / I / F), 寫入 Machine 資料表與事件資料表 AllEvent
    /// </summary>
    public class UPSDataType : DataCenter
    {
        /// <summary>
        /// Only ReceiveToData sets this, and nothing here resets it, so after the first Q1 reply
        /// every AddToBank call writes a row, repeating the last readings if no new reply arrived.
        /// </summary>
        private bool HaveData = false;

        public float InVoltage;
        public float OutVoltage;
        public float Fault;
        public float Load;
        public float Frequency;
        public float BatteryVoltage;
        public float Temperature;
        public string Status = "";

        public string Company = "";
        public string Model = "";
        public string Version = "";

        public float RatingVoltage;
        public float RatingCurrent;
        public float RatingBatteryVoltage;
        public float RatingFrequency;

        public UPSDataType(int Index) : base(Index) { }

        //Q1: (輸入電壓 輸出電壓 故障電壓 負載% 頻率 電池電壓 溫度 8個狀態旗標<cr>, 欄位順序與 ConvertUPSString 相同
        public override void ReceiveToData(string Receive, string ConnPort)
        {
            // Q1 is fixed width. For "(208.4 140.0 208.4 034 59.9 2.05 35.0 00110000" this gives
            // InVoltage 208.4, Load 34, BatteryVoltage 2.05 and Status "00110000". A reply under
            // 46 characters makes Substring throw, and a non-number makes float.Parse throw.
            InVoltage = Number(Receive.Substring(1, 5));
            OutVoltage = Number(Receive.Substring(7, 5));
            Fault = Number(Receive.Substring(13, 5));
            Load = Number(Receive.Substring(19, 3));
            Frequency = Number(Receive.Substring(23, 4));
            BatteryVoltage = Number(Receive.Substring(28, 4));
            Temperature = Number(Receive.Substring(33, 4));
            Status = Receive.Substring(38, 8);
            HaveData = true;
        }

        //I: #Company_Name UPS_Model Version<cr>
        public void ReceiveToInformation(string Receive, string ConnPort)
        {
            // Uses fixed columns 1-15, 17-26 and 28-37, each trimmed; the reply must be at least
            // 38 characters long.
            Company = Receive.Substring(1, 15).Trim();
            Model = Receive.Substring(17, 10).Trim();
            Version = Receive.Substring(28, 10).Trim();
        }

        //F: #MMM.M QQQ SS.SS RR.R<cr>
        public void ReceiveToRoating(string Receive, string ConnPort)
        {
            // The fields are split on single spaces after dropping the leading character and the
            // carriage return; two spaces in a row would give an empty field that Number rejects.
            string[] Rating = Receive.Substring(1).TrimEnd('\r').Split(' ');
            RatingVoltage = Number(Rating[0]);
            RatingCurrent = Number(Rating[1]);
            RatingBatteryVoltage = Number(Rating[2]);
            RatingFrequency = Number(Rating[3]);
        }

        private static float Number(string Text)
        {
            // Invariant culture keeps '.' as the decimal point whatever the machine's regional
            // settings.
            return float.Parse(Text, CultureInfo.InvariantCulture);
        }

        //沒有收到資料的機器不寫入
        public override void AddToBank()
        {
            if (!HaveData) return;
            // Only these six readings go to the table; the BatteryCapacious column is filled from
            // BatteryVoltage, and Fault and Status are not stored.
            OleDbCommand cmd = new OleDbCommand("Insert Into [" + MyTableName + "] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)", conn);
            cmd.Parameters.Add(new OleDbParameter("@date", OleDbType.Date)).Value = DateTime.Now;
            cmd.Parameters.Add(new OleDbParameter("@INV", OleDbType.Numeric)).Value = InVoltage;
            cmd.Parameters.Add(new OleDbParameter("@OUTV", OleDbType.Numeric)).Value = OutVoltage;
            cmd.Parameters.Add(new OleDbParameter("@LOAD", OleDbType.Numeric)).Value = Load;
            cmd.Parameters.Add(new OleDbParameter("@FREQ", OleDbType.Numeric)).Value = Frequency;
            cmd.Parameters.Add(new OleDbParameter("@BAT", OleDbType.Numeric)).Value = BatteryVoltage;
            cmd.Parameters.Add(new OleDbParameter("@TEMP", OleDbType.Numeric)).Value = Temperature;
            cmd.ExecuteNonQuery();
        }

        public override void AddEventToBank(string MachineName, int Index)
        {
            OleDbCommand cmd = new OleDbCommand("Insert Into [AllEvent] ([Date],[MachineName],[EventIndex]) Values(@Date,@MachineName,@EventIndex)", conn);
            cmd.Parameters.Add(new OleDbParameter("@Date", OleDbType.Date)).Value = DateTime.Now;
            cmd.Parameters.Add(new OleDbParameter("@MachineName", OleDbType.VarChar)).Value = MachineName;
            cmd.Parameters.Add(new OleDbParameter("@EventIndex", OleDbType.Integer)).Value = Index;
            cmd.ExecuteNonQuery();
        }

        //AllEvent 沒有錯誤碼欄位, 只記錄事件
        public override void AddEventToBank(string MachineName, int Index, string ErrorCode)
        {
            AddEventToBank(MachineName, Index);
        }
    }
}
