/*
 * Checks the service's own classes in-process, without starting the service. MainThread's private
 * frame methods are called through reflection, while UPSDataType and AccessDataBase run against
 * the database in a per-test temporary folder. The constructor points the AppDomain's
 * DataDirectory at that folder and copies Data.sql into it, and Dispose clears the setting and
 * deletes the folder. xUnit builds a new instance for each test, so no test sees another's rows.
 * The local Query and Execute helpers open their own SQLite connection to the same Data.mdb to
 * seed rows and read results.
 */
extern alias service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using Xunit;
using AccessDataBase = service::DataConnection.AccessDataBase;
using UPSDataType = service::DataOBJ.UPSDataType;

namespace Tests
{
    /// <summary>The rules the service's jobs rest on, through its own classes, on a database of
    /// their own (the Data.mdb that the Jet stand-in makes from Data.sql in DataDirectory).</summary>
    public class ServiceRulesTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ups-rules-" + Guid.NewGuid().ToString("N"));

        public ServiceRulesTests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(ServiceRun.Root, "002_UPSConsoleApplication", "Data.sql"), Path.Combine(dir, "Data.sql"));
            // This must be set before the service classes open the database, or they resolve their
            // data path elsewhere.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
            Directory.Delete(dir, true);
        }

        static string Frame(string load, string flags = "00001000", string battery = "13.5")
        {
            // Builds a Q1 reply in which only the load, status bits and battery fields vary, all
            // as fixed-width text ending in CR.
            return "(220.0 221.0 219.0 " + load + " 50.0 " + battery + " 25.0 " + flags + "\r";
        }

        static Func<string, string> MainThreadMethod(string name)
        {
            Type type = typeof(UPSDataType).Assembly.GetType("UPSConsoleApplication.MainThread");
            // Each call makes a new MainThread, so state such as the noise filter's history lives
            // only as long as the returned delegate.
            object thread = Activator.CreateInstance(type, true);
            MethodInfo method = type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
            return frame => (string)method.Invoke(thread, new object[] { frame });
        }

        [Fact]
        public void Q1ToUiScalesTheValuesByTheUpsType()
        {
            // Each decimal reading is multiplied by ten and written without the point, so 221.0
            // becomes 2210 and 13.5 becomes 135. With status bits 00000000, the battery 2.25
            // becomes 225, a factor of one hundred.
            Assert.Equal("(2200 2210 2190 025 500 135 250 00001000\r", MainThreadMethod("Q1ToUI")(Frame("025")));
            Assert.Equal("(2200 2210 2190 025 500 225 250 00000000\r", MainThreadMethod("Q1ToUI")(Frame("025", "00000000", "2.25")));
        }

        [Theory]
        [InlineData("Q1ToUI")]
        [InlineData("Q1NoiseCheck")]
        public void NoiseFilterTakesAStepOnItsThirdReadingAndNoSpike(string method)
        {
            const string low = " 025 ", high = " 110 ";
            Func<string, string> filter = MainThreadMethod(method);
            // The first call only primes the filter's history.
            filter(Frame("025"));
            // A single jump to 110 is held back and the previous 025 is returned.
            Assert.Contains(low, filter(Frame("110")));
            Assert.Contains(low, filter(Frame("025")));
            // A status change seen once is held as well: the output keeps 00001000.
            Assert.EndsWith("00001000\r", filter(Frame("025", "10001000")));
            Assert.EndsWith("00001000\r", filter(Frame("025")));
            Assert.Contains(low, filter(Frame("110")));
            Assert.Contains(low, filter(Frame("110")));
            // Only the third 110 in a row is passed through, so a new value needs three matching
            // readings.
            Assert.Contains(high, filter(Frame("110")));
        }

        [Fact]
        public void CommandProtocolFramesTheRequestsOfOneUnitAndOfAChain()
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            Type type = typeof(UPSDataType).Assembly.GetType("UPSConsoleApplication.MainThread");
            object thread = Activator.CreateInstance(type, true);
            string[] settings = new string[64];
            type.GetField("AllSettingData", flags).SetValue(thread, settings);
            Func<string, string> frame = request =>
            {
                type.GetMethod("MakeSendByte", flags).Invoke(thread, new object[] { "Command", request });
                return System.Text.Encoding.ASCII.GetString((byte[])type.GetField("SendCommandBytes", flags).GetValue(thread));
            };

            settings[1] = "1";
            Assert.Equal("C\r", frame("C"));
            settings[1] = "2";
            // In a chain, "T,2" becomes T followed by the raw byte 2 and then CR.
            Assert.Equal("T\u0002\r", frame("T,2"));
        }

        [Fact]
        public void Q1FrameIsStoredColumnByColumn()
        {
            var machine = new UPSDataType(0);
            // This call comes before any frame, and Assert.Single below shows that it stores no
            // row.
            machine.AddToBank();
            machine.ReceiveToData("(230.0 221.0 219.0 040 50.1 13.2 31.0 10001000\r", "Q1");
            machine.AddToBank();
            machine.Close();

            var rows = Query("SELECT date, InputVoltage, OutputVoltage, Load, Frequency, BatteryCapacious, Temperature FROM Machine0");
            Assert.Single(rows);
            Assert.IsType<DateTime>(rows[0][0]);
            // Values are rounded to one place because they come back as floating point; the load
            // 040 is stored as 40.
            Assert.Equal(new[] { 230.0, 221.0, 40.0, 50.1, 13.2, 31.0 }, rows[0].Skip(1).Select(v => Math.Round(Convert.ToDouble(v), 1)));
        }

        [Fact]
        public void MonthSqlSelectsByFormattedMonth()
        {
            // Four event-10 rows stamped now, which fall in the current month and so are absent
            // from MonthGroup's result.
            for (int i = 3; i >= 0; i--) new UPSDataType(i).AddEventToBank("Machine1", 10);
            Execute("INSERT INTO AllEvent VALUES ('2026-01-31 23:59:59', 'Machine1', 1)");
            Execute("INSERT INTO Machine0 (date) VALUES ('2025-11-02 08:00:00')");

            // One entry per earlier month, as its first day, newest first.
            Assert.Equal(new[] { new DateTime(2026, 1, 1), new DateTime(2025, 11, 1) }, AccessDataBase.MonthGroup());

            // A mid-month date deletes the row stamped in the last second of that month, because
            // the match is on the formatted month, not on a day range. The four current events and
            // the other month's Machine0 row remain.
            AccessDataBase.DataDelete(new DateTime(2026, 1, 15));
            Assert.Equal(new long[] { 10, 10, 10, 10 }, Query("SELECT EventIndex FROM AllEvent").Select(r => (long)r[0]));
            Assert.Single(Query("SELECT * FROM Machine0"));
        }

        List<object[]> Query(string sql)
        {
            var rows = new List<object[]>();
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "Data.mdb")))
            {
                conn.Open();
                using (var reader = new SqliteCommand(sql, conn).ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        void Execute(string sql)
        {
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "Data.mdb")))
            {
                conn.Open();
                new SqliteCommand(sql, conn).ExecuteNonQuery();
            }
        }
    }
}
