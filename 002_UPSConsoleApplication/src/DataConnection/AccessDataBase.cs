/*
 * Moves finished months of data out of the main Access database into one .mdb file per month, and
 * prunes old month files. MonthGroup lists the months found in the main tables, leaving out the
 * current month. CreateAccessDataBase builds a month file with the same six tables. DataMove
 * copies that month's rows into the file, and DataDelete then removes them from the main database;
 * DatabaseSchedule calls these in that order, and it deletes only when DataMove returns true. The
 * six-entry query lists run in parallel: position 0 is AccountActivity, 1 is AllEvent and 2–5 are
 * Machine0–Machine3, and DataMove chooses its parameter binding from that position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.OleDb;
using ADOX;
using System.IO;

namespace DataConnection
{
    public static class AccessDataBase
    {
        /// <summary>
        /// The table definitions for a new month file, with the same column names the inserts below
        /// use. SerialNumber is AUTOINCREMENT here, but DataMove inserts the source value into it,
        /// so copied rows keep their original serial numbers.
        /// </summary>
        private static readonly List<string> CreateNewTable = new List<string>()
        {
            @"CREATE TABLE AccountActivity ([SerialNumber] AUTOINCREMENT, [ActivityDate] DATETIME, [Activity] LONG)",
            @"CREATE TABLE AllEvent ([Date] DATETIME, [MachineName] VARCHAR, [EventIndex] LONG)",
            @"CREATE TABLE Machine0 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            @"CREATE TABLE Machine1 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            @"CREATE TABLE Machine2 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)",
            @"CREATE TABLE Machine3 ([date] DATETIME, [InputVoltage] Single, [OutputVoltage] Single, [Load] Single, [Frequency] Single, [BatteryCapacious] Single, [Temperature] Single)"
        };
        //根據輸入日期建立相關access
        public static void CreateAccessDataBase(DateTime AccessNameDate)
        {
            // The catch only rethrows, so any failure from Create or from a CREATE TABLE reaches
            // the caller unchanged. An .mdb that Create has already made is left on disk.
            try
            {
                //建立access資料庫時指定密碼

                ADOX.Catalog cat = new ADOX.Catalog();
                // ADOX creates the file named by the month's connection string: for March 2024
                // that is Data\202403.mdb under the application base directory. DatabaseSchedule
                // calls this only after CheckAccessFileExists returns false.
                cat.Create(AccessDataConnection.CreateAccessConnectionStringForMonth(AccessNameDate));



                // A second connection is opened to the file just created, because the tables are
                // made through OLE DB DDL and not through the catalog.
                using (OleDbConnection connection = new OleDbConnection(AccessDataConnection.CreateAccessConnectionStringForMonth(AccessNameDate)))
                {
                    connection.Open();
                    // The statements run in list order without a transaction, so a failure
                    // part-way leaves the earlier tables in the file.
                    foreach (string shipTableSql in CreateNewTable)
                    {
                        OleDbCommand command = new OleDbCommand(shipTableSql, connection);
                        command.ExecuteNonQuery();
                    }
                }

                
            }
            catch (Exception)
            {
                throw;

            }
        }

        private static readonly List<string> SelectDataQuery = new List<string>(){
            @"SELECT * FROM AccountActivity WHERE Format([ActivityDate], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
            @"SELECT * FROM AllEvent WHERE Format([Date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
            @"SELECT * FROM Machine0 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
            @"SELECT * FROM Machine1 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
            @"SELECT * FROM Machine2 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')",
            @"SELECT * FROM Machine3 WHERE Format([date], 'yyyy/mm') = Format(@date, 'yyyy/mm')"
        };

        /// <summary>
        /// Each entry lines up with SelectDataQuery at the same position. OLE DB binds parameters
        /// by position and not by name, so DataMove must add them in the column order written here.
        /// </summary>
        private static readonly List<string> InsertDataQuery = new List<string>(){
            @"Insert Into [AccountActivity] ([SerialNumber],[ActivityDate],[Activity]) Values(@SerialNumber,@ActivityDate,@Activity)",
            @"Insert Into [AllEvent] ([Date],[MachineName],[EventIndex]) Values(@Date,@MachineName,@EventIndex)",
            @"Insert Into [Machine0] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
            @"Insert Into [Machine1] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
            @"Insert Into [Machine2] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
            @"Insert Into [Machine3] ([date],[InputVoltage],[OutputVoltage],[Load],[Frequency],[BatteryCapacious],[Temperature]) Values(@date,@INV,@OUTV,@LOAD,@FREQ,@BAT,@TEMP)",
        };
        //將access裡大量的資料移到新db
        public static bool DataMove(DateTime DataMoveDate) {
            //Insert through reading data.

            try
            {
                // connection reads the main Data.mdb and connectionNew writes the month file. The
                // month file must already hold the six tables from CreateAccessDataBase.
                using (OleDbConnection connection = new OleDbConnection(AccessDataConnection.ConnectionString))
                {
                    using (OleDbConnection connectionNew = new OleDbConnection(AccessDataConnection.CreateAccessConnectionStringForMonth(DataMoveDate)))
                    {
                        connection.Open();
                        connectionNew.Open();
                        // A single transaction on the destination covers all six tables, so a
                        // month file never commits only some of its tables. The source is only
                        // read here.
                        using (OleDbTransaction transaction = connectionNew.BeginTransaction())
                        {
                            // i picks both the SELECT and its matching INSERT, and it also picks
                            // the parameter set bound below.
                            for (int i = 0; i < SelectDataQuery.Count; i++)
                            {
                                using (OleDbCommand selectCommand = new OleDbCommand(SelectDataQuery[i], connection))
                                {
                                    // Only the year and month of this value matter to the filter:
                                    // for 2024-03-17 and 2024-03-01 the rows selected are the
                                    // same.
                                    selectCommand.Parameters.Add(new OleDbParameter("@date", OleDbType.VarChar)).Value = DataMoveDate.Date;
                                    using (OleDbDataReader reader = selectCommand.ExecuteReader())
                                    {
                                        while (reader.Read())
                                        {
                                            // A new command is built for every source row and
                                            // enlisted in the destination transaction.
                                            using (OleDbCommand insertCommand = new OleDbCommand(InsertDataQuery[i], connectionNew, transaction))
                                            {
                                                // Position 0 is AccountActivity. Its SerialNumber is
                                                // copied, so the month file keeps the source's
                                                // numbering.
                                                if (i == 0)
                                                {
                                                    insertCommand.Parameters.Add(new OleDbParameter("@SerialNumber", OleDbType.Integer)).Value = reader["SerialNumber"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@ActivityDate", OleDbType.Date)).Value = reader["ActivityDate"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@Activity", OleDbType.Integer)).Value = reader["Activity"];
                                                }
                                                else if (i == 1)
                                                {
                                                    // Position 1 is AllEvent, bound as date, machine
                                                    // name and event index, in that order.
                                                    insertCommand.Parameters.Add(new OleDbParameter("@Date", OleDbType.Date)).Value = reader["Date"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@MachineName", OleDbType.VarChar)).Value = reader["MachineName"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@EventIndex", OleDbType.Integer)).Value = reader["EventIndex"];
                                                }
                                                else
                                                {
                                                    // Positions 2–5 are the Machine tables, which share
                                                    // one layout. Their seven values are added in the
                                                    // same order as the INSERT column list.
                                                    insertCommand.Parameters.Add(new OleDbParameter("@date", OleDbType.Date)).Value = reader["date"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@INV", OleDbType.VarChar)).Value = reader["InputVoltage"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@OUTV", OleDbType.VarChar)).Value = reader["OutputVoltage"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@LOAD", OleDbType.VarChar)).Value = reader["Load"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@FREQ", OleDbType.VarChar)).Value = reader["Frequency"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@BAT", OleDbType.VarChar)).Value = reader["BatteryCapacious"];
                                                    insertCommand.Parameters.Add(new OleDbParameter("@TEMP", OleDbType.VarChar)).Value = reader["Temperature"];
                                                }
                                                insertCommand.ExecuteNonQuery();
                                            }
                                        }
                                    }

                                }
                            }
                            // The commit is reached only after every table has been copied. An
                            // exception before this point leaves the transaction uncommitted, and
                            // it is rolled back when the using disposes it.
                            transaction.Commit();
                        }
                    }
                }
                // True tells DatabaseSchedule that it may now delete this month from the main
                // database.
                return true;
            }
            catch (Exception)
            {
                // The using blocks have already closed both connections by the time this runs. The
                // partly written month file is then deleted so that a later run can recreate it,
                // and false keeps the source rows in place.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Data\\" + (DataMoveDate.ToString("yyyyMM") + ".mdb")))
                {
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + "Data\\" + (DataMoveDate.ToString("yyyyMM") + ".mdb"));
                }
                return false;

            }

        }



        /// <summary>
        /// One DELETE for each table, using the same year/month text match as the SELECTs.
        /// </summary>
        private static List<string> DeleteCommandQuery = new List<string>(){
                                             @"DELETE FROM AccountActivity WHERE Format([ActivityDate], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                                             @"DELETE FROM AllEvent WHERE Format([Date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                                             @"DELETE FROM Machine0 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                                             @"DELETE FROM Machine1 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                                             @"DELETE FROM Machine2 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",
                                             @"DELETE FROM Machine3 WHERE Format([date], 'yyyy/MM') = Format(@DeleteMonth, 'yyyy/mm')",};
        //刪除指定日期的資料

        //Delete the legacy data in access.
        public static void DataDelete(DateTime DataDeleteMonth)
        {
            // Works only on the main database. It is meant to run after DataMove has copied the
            // same month successfully.
            using (OleDbConnection connection = new OleDbConnection(AccessDataConnection.ConnectionString))
            {
                connection.Open();
                // All six deletes share this transaction. There is no catch, so if one delete
                // throws, Commit is never reached and the exception goes to the caller.
                OleDbTransaction transaction = connection.BeginTransaction();
                foreach (string deleteCommandSql in DeleteCommandQuery)
                {
                    using (OleDbCommand command = new OleDbCommand(deleteCommandSql, connection,transaction))
                    {
                        // The month date is the only parameter, bound by position.
                        command.Parameters.Add(new OleDbParameter("@DeleteMonth", OleDbType.VarChar)).Value = DataDeleteMonth.Date;
                        int deletedRows = command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Each query returns the distinct year/month values in one table, as text such as
        /// "2024/03".
        /// </summary>
        private static readonly List<string> SelectMonthDataQuery = new List<string>(){
            @"SELECT Format([ActivityDate], 'yyyy/mm') AS [Month] FROM AccountActivity GROUP BY Format([ActivityDate], 'yyyy/mm')",
            @"SELECT Format([Date], 'yyyy/mm') AS [Month] FROM AllEvent GROUP BY Format([Date], 'yyyy/mm')",
            @"SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine0 GROUP BY Format([date], 'yyyy/mm')",
            @"SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine1 GROUP BY Format([date], 'yyyy/mm')",
            @"SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine2 GROUP BY Format([date], 'yyyy/mm')",
            @"SELECT Format([date], 'yyyy/mm') AS [Month] FROM Machine3 GROUP BY Format([date], 'yyyy/mm')"
        };

       //返回table裡DateTime不同月份
        public static List<DateTime> MonthGroup() {
           
            // Collects the months across all six tables, each month only once.
            List<DateTime> list = new List<DateTime>();
          
            using (OleDbConnection connection = new OleDbConnection(AccessDataConnection.ConnectionString))
            {
                connection.Open();
                foreach (string DBSQL in SelectMonthDataQuery)
                {
                    using (OleDbCommand command = new OleDbCommand(DBSQL, connection))
                    {
                        // The reader is disposed explicitly once its rows have been read.
                        OleDbDataReader reader = command.ExecuteReader();

                    //比較異動日期與當前時間

                    while (reader.Read())
                    {
                        // A row such as "2024/03" is converted to a date, and only its year and
                        // month are compared. The month matching the current clock is skipped.
                        bool IsAddSame = Convert.ToDateTime(reader["Month"]).Year == DateTime.Now.Year && Convert.ToDateTime(reader["Month"]).Month == DateTime.Now.Month;
                        // This stops a month that appears in several tables from being added more
                        // than once.
                        bool IsAddDiff = list.Any(existingMonth => existingMonth.Year == Convert.ToDateTime(reader["Month"]).Year && existingMonth.Month == Convert.ToDateTime(reader["Month"]).Month);
                        if (!IsAddSame && !IsAddDiff)
                            {
                                list.Add(Convert.ToDateTime(reader["Month"]));
                            }
                        }
                        reader.Dispose();
                    }
                }
            }
            // The list keeps the order in which months were first seen, table by table, and is not
            // sorted. It is empty when every row belongs to the current month.
            return list;
        }

        /// <summary>
        /// Month is the number of months to keep. Directory.GetFiles throws if the Data folder does
        /// not exist.
        /// </summary>
        public static void DeleteFilesOlderThanMonths(int Month)
        {
            // Files in Data are named yyyyMM; a file of any other name is skipped.
            string[] files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"));
            foreach (string file in files)
            {
                // Adding "01" gives a full yyyyMMdd date: "202401" becomes "20240101". The
                // extension is ignored, so any file whose base name is a valid yyyyMM is checked.
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file) + "01";
                DateTime createdTime;
                if (!DateTime.TryParseExact(fileNameWithoutExtension, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out createdTime))
                    continue;
                // Worked example: with Month = 3 and now = 2024-06-15, the cutoff is 2024-02-15.
                // 202401 (2024-01-01) and 202402 (2024-02-01) are deleted, and 202403 is kept.
                if (createdTime < DateTime.Now.AddMonths(-(Month + 1)))
                {
                    File.Delete(file);
                }
            }

        }
    }
}
