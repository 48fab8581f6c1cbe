using System;
using System.Globalization;
using BatteryCapacityMappingTable;

namespace CommunicationProtocal
{
    /// <summary>
    /// 保存最新的 Q1 / I / F 資料, 並由 Q1 的電池電壓換算電池容量
    /// </summary>
    public class DataHub
    {
        private string Q1Data = "";
        private string IData = "";
        private string FData = "";

        public void getQ1(string Data) { Q1Data = Data; }

        public void getI(string Data) { IData = Data; }

        public void getF(string Data) { FData = Data; }

        /// <summary>
        /// 電池容量 (%): Q1 第 28-31 字為電池電壓; 狀態旗標 4 (第 42 字) 為 "1" 時是每 12 V 電池組的電壓 (離線式表),
        /// 為 "0" 時是每顆電池的電壓 (在線式表). 尚無 Q1 資料時視為充飽 (100).
        /// </summary>
        public int calCap()
        {
            if (Q1Data.Length < 46) return 100;
            double voltage = double.Parse(Q1Data.Substring(28, 4), CultureInfo.InvariantCulture);
            if (Q1Data.Substring(42, 1) == "1")
                return (int)BatteryCapacityClass.OffLineBatteryCapacity(voltage);
            return (int)BatteryCapacityClass.OnLineBatteryCapacity(voltage);
        }
    }
}
