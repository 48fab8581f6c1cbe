/*
 * Stores and archives monitoring records in Access databases through OLE DB. AccessDataConnection
 * supplies connection strings for the main Data.mdb and for per-month files named by year and
 * month under the Data folder. AccessDataBase keeps index-aligned SQL lists for six tables.
 * MonthGroup reports which months other than the current one have rows in the main file, and
 * DataMove copies one month's rows into that month's file. DataDelete removes a month from the
 * main file, and DeleteFilesOlderThanMonths prunes old monthly files. DataMove deletes nothing
 * from the main file, so moving and clearing a month takes both calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data.OleDb;


namespace DataConnection
{
    /// <summary>
    /// Builds connection strings and file checks for the main database and the monthly archive
    /// files.
    /// </summary>
    public static class AccessDataConnection
    {       
        public static string ConnectionString
        {
            get { return DataConnection; }
        }

        /// <summary>
        /// ADO.NET replaces the |DataDirectory| placeholder at connect time with the application's
        /// data directory, so the main file is Data.mdb in that folder.
        /// </summary>
        private static readonly string DataConnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=|DataDirectory|\\Data.mdb; Jet OLEDB:Database Password=YOUR_DB_PASSWORD"; //存放資料庫的連線位置

        public static string CreateAccessConnectionStringForMonth(DateTime AccessNameMonth)
        {
            // The monthly file lives in a Data folder under the executable's base directory. Its
            // name is the month as a four-digit year plus a two-digit month, so every day of the
            // same month yields the same file name.
            string AccessConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=@DataSource;Jet OLEDB:Database Password=YOUR_DB_PASSWORD".Replace("@DataSource", AppDomain.CurrentDomain.BaseDirectory + "\\Data\\" + AccessNameMonth.ToString("yyyyMM") + ".mdb");
            return AccessConnectString;
        }

        /// <summary>
        /// Checks the same path that CreateAccessConnectionStringForMonth builds, so a true result
        /// means that month's archive file is present.
        /// </summary>
        public static bool CheckAccessFileExists(DateTime AccessNameMonth)
        {
            // 调用File.Exists方法判断文件是否存在
            bool isFileExists = System.IO.File.Exists($@"{System.AppDomain.CurrentDomain.BaseDirectory}\Data\{AccessNameMonth:yyyyMM}.mdb");
            return isFileExists;
        }

    }

    public static class AccessDataBase
    {
        /// <summary>
        /// Table definitions: account activity, all events, and four machine tables Machine0 to
        /// Machine3 with identical reading columns.
        /// </summary>
        private static readonly List<string> CreateNewTable = new List<string>()
           {
            "CREATE TABLE AccountActivity ([SerialNumber] AUTOINCREMENT, [ActivityDate] DATETIME, [Activity] LONG)",
            "CREATE TABLE AllEvent ([Date] DATETIME, [MachineName] VARCHAR, [EventIndex] LONG)",
            "CREATE TABLE Machine0 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            "CREATE TABLE Machine1 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            "CREATE TABLE Machine2 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            "CREATE TABLE Machine3 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)"

        };

        private static readonly List<string> SelectDataQuery = new List<string>()
            {
                "SELECT * FROM AccountActivity WHERE Format([ActivityDate], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
                "SELECT * FROM AllEvent WHERE Format([Date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
                "SELECT * FROM Machine0 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
                "SELECT * FROM Machine1 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
                "SELECT * FROM Machine2 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
                "SELECT * FROM Machine3 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')"
            };

        /// <summary>
        /// The placeholder order in each insert must match the order in which DataMove adds its
        /// parameters, because OLE DB binds parameters by position, not by name.
        /// </summary>
        private static readonly List<string> InsertDataQuery = new List<string>()
            {
                "Insert Into [AccountActivity] ([SerialNumber],[ActivityDate],[Activity]) Values(@SerialNumber,@ActivityDate,@Activity)",
                "Insert Into [AllEvent] ([Date],[MachineName],[EventIndex]) Values(@Date,@MachineName,@EventIndex)",
                "Insert Into [Machine0] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
                "Insert Into [Machine1] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
                "Insert Into [Machine2] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
                "Insert Into [Machine3] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)"

        };

        private static List<string> DeleteCommandQuery = new List<string>()
            {
                "DELETE FROM AccountActivity WHERE Format([ActivityDate], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                "DELETE FROM AllEvent WHERE Format([Date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                "DELETE FROM Machine0 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                "DELETE FROM Machine1 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                "DELETE FROM Machine2 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                "DELETE FROM Machine3 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')"
            };
            
        /// <summary>
        /// Each query returns one row per distinct year/month in its table, as text in a column
        /// named Month, which MonthGroup parses back to a DateTime.
        /// </summary>
        private static readonly List<string> SelectMonthDataQuery = new List<string>()
            {
                "SELECT Format([ActivityDate], 'yyyy/mm') AS [Month] FROM AccountActivity GROUP BY Format([ActivityDate], 'yyyy/mm')",
                "SELECT Format([Date], 'yyyy/mm') AS [Month] FROM AllEvent GROUP BY Format([Date], 'yyyy/mm')",
                "SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine0 GROUP BY Format([date], 'yyyy/mm')",
                "SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine1 GROUP BY Format([date], 'yyyy/mm')",
                "SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine2 GROUP BY Format([date], 'yyyy/mm')",
                "SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine3 GROUP BY Format([date], 'yyyy/mm')"
            };

        /// <summary>
        /// Copies one month's rows from the main database into that month's archive file. Returns
        /// true on success, or false if anything throws. Rows are read from the main file and
        /// inserted through a transaction opened on the archive connection, so the archive gets the
        /// rows of all six tables or none. The main file is left unchanged.
        /// </summary>
        public static bool DataMove(DateTime DataMoveDate)
        {
            //打開新的access資料庫
            try
            {
                using (OleDbConnection oldDbConnection = new OleDbConnection(AccessDataConnection.ConnectionString))
                {//舊資料庫
                    using (OleDbConnection newDbConnection = new OleDbConnection(AccessDataConnection.CreateAccessConnectionStringForMonth(DataMoveDate)))
                    {//新資料庫

                        //開啟連線
                        oldDbConnection.Open();
                        // Both connections are open before the transaction starts. Only the
                        // archive connection is transactional, and reads from the main file run
                        // outside the transaction.
                        newDbConnection.Open();

                        //宣告交易
                        using (OleDbTransaction myTrans = newDbConnection.BeginTransaction())
                        {
                            // i selects the table: 0 is AccountActivity, 1 is AllEvent, and 2 to 5
                            // are the machine tables, which share one parameter layout.
                            for (int i = 0; i < SelectDataQuery.Count; i++)
                            {
                                // Only the date part of the month is passed, and any day within
                                // the month selects the whole month.
                                using (OleDbCommand cmdSelect = new OleDbCommand(SelectDataQuery[i], oldDbConnection))
                                {
                                    //參數填值
                                    cmdSelect.Parameters.Add(new OleDbParameter("@date", OleDbType.VarChar)).Value = DataMoveDate.Date;
                                    using (OleDbDataReader reader = cmdSelect.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            // A fresh insert command is built for each row read
                                            // and enlisted in the archive transaction. A command
                                            // on a connection with a pending transaction must
                                            // carry that transaction, or OLE DB rejects it.
                                            using (OleDbCommand cmdInsert = new OleDbCommand(InsertDataQuery[i], newDbConnection, myTrans))
                                            {
                                                //參數填值
                                                if (i == 0)
                                                {
                                                    // SerialNumber is copied as-is, so archived rows
                                                    // keep the numbers they had in the main file.
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@SerialNumber", OleDbType.Integer)).Value = reader["SerialNumber"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@ActivityDate", OleDbType.Date)).Value = reader["ActivityDate"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@Activity", OleDbType.Integer)).Value = reader["Activity"];
                                                }
                                                else if (i == 1)
                                                {
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@Date", OleDbType.Date)).Value = reader["Date"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@MachineName", OleDbType.VarChar)).Value = reader["MachineName"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@EventIndex", OleDbType.Integer)).Value = reader["EventIndex"];
                                                }
                                                else
                                                {
                                                    // Machine rows: the date and the six reading columns
                                                    // are added in the same order as the insert's
                                                    // placeholders.
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@date", OleDbType.Date)).Value = reader["date"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@INV", OleDbType.VarChar)).Value = reader["InputVoltage"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@OUTV", OleDbType.VarChar)).Value = reader["OutputVoltage"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@LOAD", OleDbType.VarChar)).Value = reader["Load"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@FREQ", OleDbType.VarChar)).Value = reader["Frequency"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@BAT", OleDbType.VarChar)).Value = reader["BatteryCapacious"];
                                                    cmdInsert.Parameters.Add(new OleDbParameter("@TEMP", OleDbType.VarChar)).Value = reader["Temperature"];
                                                }

                                                cmdInsert.ExecuteNonQuery();
                                            }
                                        }
                                    }
                                }
                            }

                            // Commit runs only after all six tables are copied. An exception
                            // before this point leaves the transaction uncommitted when it is
                            // disposed, which rolls back the inserts.
                            myTrans.Commit();
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Failure path: the archive file check and deletion run before false is returned.
                // An exception thrown here is not caught and reaches the caller.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Data\\" + DataMoveDate.ToString("yyyyMM") + ".mdb"))
                {
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + "Data\\" + DataMoveDate.ToString("yyyyMM") + ".mdb");
                }
                return false;
            }

        }


        //刪除指定月份的資料
        public static void DataDelete(DateTime DataDeleteMonth)
        {
            // Deletes one month's rows from all six tables of the main database inside one
            // transaction. There is no catch, so a failing delete propagates to the caller. Commit
            // is then never reached, and the connection closes with the deletes uncommitted.
            using (OleDbConnection oldDbConnection = new OleDbConnection(AccessDataConnection.ConnectionString))
            {//舊資料庫
                oldDbConnection.Open();
                OleDbTransaction myTrans = oldDbConnection.BeginTransaction();
                foreach (string DeleteCommand in DeleteCommandQuery)
                {
                    using (OleDbCommand cmd = new OleDbCommand(DeleteCommand, oldDbConnection, myTrans))
                    {
                        // Uses the same month parameter as DataMove's select, so calling both with
                        // the same date covers the same rows.
                        cmd.Parameters.Add(new OleDbParameter("@DeleteMonth", OleDbType.VarChar)).Value = DataDeleteMonth.Date;
                        int result = cmd.ExecuteNonQuery();
                    }

                }
                myTrans.Commit();
            }
        }

        /// <summary>
        /// Collects the months that have rows in any of the six tables, excluding the current
        /// month. Each month appears once, in the order first seen while the tables are scanned in
        /// list order. Each is parsed from the year/month text with Convert.ToDateTime under the
        /// current culture.
        /// </summary>
        public static List<DateTime> MonthGroup()
        {
            List<DateTime> DataMonth = new List<DateTime>();//回傳用

            #region Access Connect
            using (OleDbConnection oldDbConnection = new OleDbConnection(AccessDataConnection.ConnectionString))
            {//舊資料庫
                oldDbConnection.Open();
                foreach (string QueryMonthCommand in SelectMonthDataQuery)
                {
                    using (OleDbCommand cmd = new OleDbCommand(QueryMonthCommand, oldDbConnection))
                    {
                        OleDbDataReader reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // Compares against DateTime.Now's year and month, so rows from the
                            // running month are skipped.
                            bool IsCurrentMonth = Convert.ToDateTime(reader["Month"]).Year == DateTime.Now.Year && Convert.ToDateTime(reader["Month"]).Month == DateTime.Now.Month;
                            // Skips months already found in an earlier table, since the same month
                            // can appear in several tables.
                            bool exists = DataMonth.Any(existingMonth =>
                                                   existingMonth.Year == Convert.ToDateTime(reader["Month"]).Year &&
                                                   existingMonth.Month == Convert.ToDateTime(reader["Month"]).Month);
                            if (IsCurrentMonth == false && exists == false)
                            {
                                DataMonth.Add(Convert.ToDateTime(reader["Month"]));
                            }
                        }
                        // The reader is disposed here, before the next query runs on the same
                        // connection.
                        reader.Dispose();
                    }
                }
            }
            #endregion

            return DataMonth;
        }

        //刪除超過指定月數之資料檔
        public static void DeleteFilesOlderThanMonths(int Month)
        {

            // Directory.GetFiles throws if the Data folder does not exist. Every file in the
            // folder is considered, whatever its extension.
            string[] files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"));

            foreach (string file in files)
            {
                // 提取檔名中的年月
                string substring = Path.GetFileNameWithoutExtension(file) + "01";
                // 解析年月為 DateTime；其他名稱的檔案略過
                DateTime yearMonth;
                // A six-digit year-month name, as used for archive files, gains day 01 and parses;
                // any other name fails TryParseExact and is skipped. The file is deleted when that
                // first day is earlier than now minus Month+1 months. Example: with Month 3 on the
                // 15th of month 10, the cutoff is the 15th of month 6, so the month 6 file is
                // deleted and the month 7 file stays.
                if (!DateTime.TryParseExact(substring, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out yearMonth))
                    continue;

                // 檢查檔案的年月是否超過指定的月份數
                if (yearMonth < DateTime.Now.AddMonths(-(Month + 1)))
                {
                    // 刪除檔案
                    File.Delete(file);
                }
            }
        }
    }
}
