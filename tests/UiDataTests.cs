/*
 * Drives the desktop program's Data Log, Event Log, Oscillograph and Schedule windows through
 * UiRun while a ServiceRun logs real readings. Grids are checked against direct queries of the
 * service's database. Older months are faked with Archive, which writes a Data/yyyyMM.mdb for last
 * month, so the windows must read both the live database and an archive. Grid gives one string per
 * row, with "*" before selected rows, which the assertions trim. Export, ExportFails and
 * ExportThroughExcel walk the save dialog and its message boxes, then wait until the button is
 * enabled again before the next step.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The data windows of the desktop program on what the service logged, and on a monthly
    /// archive in the service's layout.</summary>
    public class UiDataTests
    {
        /// <summary>
        /// The 20th of last month. AddDays(1 - Day) gives the first of this month, AddMonths(-1)
        /// the first of last month, and AddDays(19) its 20th, whatever day the test runs.
        /// </summary>
        static readonly DateTime LastMonth20 = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddMonths(-1).AddDays(19);

        /// <summary>
        /// The date text passed to queries and inserts. The invariant culture keeps it independent
        /// of the machine's locale.
        /// </summary>
        static string Db(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        /// <summary>
        /// The "yyyy/MM/dd HH:mm:ss" form the grids show. It takes a DateTime or a date string,
        /// because query results may hold either.
        /// </summary>
        static string Shown(object t) { return Convert.ToDateTime(t, CultureInfo.InvariantCulture).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture); }

        /// <summary>Data/yyyyMM.mdb of the month of t, as the service's archive leaves it.</summary>
        static void Archive(ServiceRun service, DateTime t, string sql, params object[] values)
        {
            // The file is named after t's month, so two calls for the same month add to one
            // archive.
            string archive = Path.Combine(service.Dir, "Data", t.ToString("yyyyMM") + ".mdb");
            // IF NOT EXISTS lets Archive be called again on an existing file. The columns are the
            // layout the windows read.
            ServiceRun.Query(archive,
                "CREATE TABLE IF NOT EXISTS Machine0 ([date] DATETIME, [InputVoltage] REAL, [OutputVoltage] REAL, [Load] REAL, [Frequency] REAL, [BatteryCapacious] REAL, [Temperature] REAL);" +
                "CREATE TABLE IF NOT EXISTS AllEvent ([Date] DATETIME, [MachineName] VARCHAR, [EventIndex] INTEGER);");
            ServiceRun.Query(archive, sql, values);
        }

        static string[] Grid(UiRun ui, string name)
        {
            string grid = ui.Do("grid " + name);
            // An empty answer means no rows. Splitting "" would give one empty row instead.
            return grid == "" ? new string[0] : grid.Split(new[] { " ; " }, StringSplitOptions.None);
        }

        /// <summary>Saves through the export's file dialog under the name it offers and closes its
        /// message with OK; the program must go on answering. The file's path.</summary>
        static string Export(UiRun ui, string button)
        {
            ui.Do("click " + button);
            ui.WaitFor("DialogForm", "Save");
            ui.Do("click Save");
            string message = ui.WaitFor("MessageBoxForm", "Export finished");
            ui.Do("click OK");
            ServiceRun.WaitFor(() => ui.Window("MessageBoxForm") == "" && ui.Do("enabled " + button) == "True", 10, "the message closed and the program answering");
            // IndexOf finds "File path:", and + 10 skips its ten characters. The rest, trimmed, is
            // the saved file's path.
            return message.Substring(message.IndexOf("File path:") + 10).Trim();
        }

        /// <summary>Exports under the offered name to a folder where no file can be written: the
        /// exception and then the error are shown, and the program answers with the button back.</summary>
        static void ExportFails(UiRun ui, string button, string offered, string error)
        {
            ui.Do("click " + button);
            ui.WaitFor("DialogForm", "Save");
            // The name field is set to the offered name under /proc, where the file cannot be
            // created. The first message names that path and the second carries the error text.
            ui.Do("set " + offered + " /proc/" + offered);
            ui.Do("click Save");
            ui.WaitFor("MessageBoxForm", "/proc/" + offered);
            ui.Do("click OK");
            ui.WaitFor("MessageBoxForm", error);
            ui.Do("click OK");
            ServiceRun.WaitFor(() => ui.Window("MessageBoxForm") == "" && ui.Do("enabled " + button) == "True", 10, "the message closed and the program answering");
        }

        static string ExportThroughExcel(UiRun ui, string button)
        {
            // The excel.application class key is present only during this export, and the
            // single-tab checks expect its layout. finally removes the key even when Export
            // throws, so later exports run without it.
            using (Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("excel.application")) { }
            try { return Export(ui, button); }
            finally { Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("excel.application"); }
        }

        [Fact]
        public void DataLogShowsTheDayAndAnArchivedDayAndExportsEveryRow()
        {
            using (var service = new ServiceRun())
            using (var ui = new UiRun(service))
            {
                // The day's grid needs at least three rows logged before the window opens.
                ServiceRun.WaitFor(() => service.Query("SELECT * FROM Machine0").Count >= 3, 60, "three logged rows");
                // Two rows at 08:00 and 09:00 on the 20th of last month go into the archive file
                // only.
                Archive(service, LastMonth20, "INSERT INTO Machine0 VALUES (?,210.5,220,30,50,13.2,24),(?,211.5,220,31,50,13.1,24)", Db(LastMonth20.AddHours(8)), Db(LastMonth20.AddHours(9)));
                ui.Do("click Data Log");
                ui.WaitFor("DataLogForm", "Date");
                string[] rows = Grid(ui, "dataGridView1");
                // The first grid row is the newest. Its date bounds the query, so rows logged
                // after the window loaded are left out of the comparison.
                var logged = service.Query("SELECT date, InputVoltage FROM Machine0 WHERE date <= ? ORDER BY date DESC", Db(Convert.ToDateTime(rows[0].TrimStart('*').Split(',')[0])));

                // newest first, every logged row of the day, with its readings
                Assert.Equal(logged.Select(r => Shown(r[0]) + "," + r[1]), rows.Select(r => string.Join(",", r.TrimStart('*').Split(',').Take(2))));
                // button19 and button18 move the selection to the last and first row, shown by the
                // "*" marker.
                ui.Do("click button19");
                Assert.StartsWith("*", Grid(ui, "dataGridView1").Last());
                ui.Do("click button18");
                Assert.StartsWith("*", Grid(ui, "dataGridView1").First());

                // The 21st of last month has no rows in the archive or the live database, so "No
                // data!" appears.
                ui.Do("set dateTimePicker1 " + LastMonth20.AddDays(1).ToString("yyyy/MM/dd"));
                ui.Do("click button20");
                ui.WaitFor("MessageBoxForm", "No data!");
                ui.Do("close MessageBoxForm");
                // Last and First on the empty day select nothing and throw nothing
                ui.Do("click button19");
                ui.Do("click button18");
                // driver.log collects the driver's stderr, where exceptions from clicks are
                // written.
                Assert.DoesNotContain("Exception", File.ReadAllText(Path.Combine(service.Dir, "driver.log")));

                ui.Do("set dateTimePicker1 " + LastMonth20.ToString("yyyy/MM/dd"));
                ui.Do("click button20");
                // button20 loads the picked day. The archived day has exactly the two inserted
                // rows.
                ServiceRun.WaitFor(() => Grid(ui, "dataGridView1").Length == 2, 10, "the archived day");
                // Newest first: 09:00 before 08:00, each with all six readings as inserted.
                Assert.Equal(new[] { Shown(LastMonth20.AddHours(9)) + ",211.5,220,31,50,13.1,24", Shown(LastMonth20.AddHours(8)) + ",210.5,220,30,50,13.2,24" },
                    Grid(ui, "dataGridView1").Select(r => r.TrimStart('*')));

                // The offered name is the day as yyyyMMdd followed by "DataLog.txt".
                ExportFails(ui, "button16", LastMonth20.ToString("yyyyMMdd") + "DataLog.txt", "Export error");
                string path = Export(ui, "button16");
                // The file may still be in writing when the message appears, so this waits for
                // seven lines.
                ServiceRun.WaitFor(() => File.ReadAllLines(path).Length >= 7, 10, "the export written");
                string[] file = File.ReadAllLines(path);
                // Five lines come before the rows, which leaves exactly the two archived rows.
                Assert.Equal(2, file.Skip(5).Count());
                // The last line is the older row (08:00), with its cells separated by two tabs.
                Assert.StartsWith(Shown(LastMonth20.AddHours(8)) + "\t\t210.5", file.Last());
                path = ExportThroughExcel(ui, "button16");
                // In the layout expected with the key, cells are separated by single tabs and
                // every reading is kept.
                Assert.Equal(Shown(LastMonth20.AddHours(8)) + "\t210.5\t220\t30\t50\t13.2\t24", File.ReadAllLines(path).Last());
            }
        }

        [Fact]
        public void EventLogNamesFiltersReadsTheArchiveAndExportsBothWays()
        {
            using (var service = new ServiceRun())
            using (var ui = new UiRun(service))
            {
                // Waiting for readings first means the mains failure reaches a connected service.
                service.WaitForReadings();
                service.Set("mains=fail");
                ServiceRun.WaitFor(() => service.Events().Contains(1), 30, "event 1");
                service.Set("mains=ok");
                ServiceRun.WaitFor(() => service.Events().Contains(9), 30, "event 9");
                // One event of last month, index 2 on Machine1, exists only in the archive.
                Archive(service, LastMonth20, "INSERT INTO AllEvent VALUES (?,'Machine1',2)", Db(LastMonth20.AddHours(8)));
                ui.Do("click Event Log");
                ui.WaitFor("EventLogForm", "Month");
                ui.Do("click button23");
                // button23 loads the month. The live database holds this month's three events.
                ServiceRun.WaitFor(() => Grid(ui, "dataGridView2").Length == 3, 10, "the month's events");
                // Substring(20) drops the 19-character "yyyy/MM/dd HH:mm:ss" date and the comma
                // after it. The indexes 10, 1 and 9 logged so far appear as names, and Machine1
                // appears as UPS1.
                Assert.Equal(new[] { "UPS1,Connect UPS", "UPS1,Power Failure", "UPS1,Power Restored" }, Grid(ui, "dataGridView2").Select(r => r.TrimStart('*').Substring(20)));

                // button28, checkBox10 and button29 narrow the list until only the Power Failure
                // row remains.
                ui.Do("click button28");
                ui.Do("set checkBox10 True");
                ui.Do("click button29");
                ServiceRun.WaitFor(() => Grid(ui, "dataGridView2").Length == 1, 10, "the filtered events");
                Assert.EndsWith("UPS1,Power Failure", Grid(ui, "dataGridView2")[0]);

                ui.Do("click button30");
                ui.Do("set comboBox14 1");
                // The month before the archive has no file and no rows, so "No data!" appears.
                ui.Do("set dateTimePicker2 " + LastMonth20.AddMonths(-1).ToString("yyyy/MM"));
                ui.Do("click button23");
                ui.WaitFor("MessageBoxForm", "No data!");
                ui.Do("close MessageBoxForm");
                ui.Do("set dateTimePicker2 " + LastMonth20.ToString("yyyy/MM"));
                ui.Do("click button23");
                ServiceRun.WaitFor(() => Grid(ui, "dataGridView2").Length == 1, 10, "the archived month");
                // The archived index 2 is shown as Battery Low.
                Assert.Equal(Shown(LastMonth20.AddHours(8)) + ",UPS1,Battery Low", Grid(ui, "dataGridView2")[0].TrimStart('*'));

                // This button's failure ends with "EXCEL Export Error!", unlike the data log's
                // "Export error".
                ExportFails(ui, "button27", LastMonth20.ToString("yyyyMM") + "EventLog.txt", "EXCEL Export Error!");
                string path = Export(ui, "button27");
                // The text export separates date, machine and event with two tabs each.
                Assert.Equal(Shown(LastMonth20.AddHours(8)) + "\t\tUPS1\t\tBattery Low", File.ReadAllLines(path).Last());
                // (Mono's registry keeps a key that the program has opened: Excel comes last)
                path = ExportThroughExcel(ui, "button27");
                Assert.EndsWith(".xlsx", path);
                // Skip(2) passes the two lines above the header row.
                Assert.Equal(new[] { "Time\tMachine Name\tEvent", Shown(LastMonth20.AddHours(8)) + "\tUPS1\tBattery Low" }, File.ReadAllLines(path).Skip(2));
            }
        }

        [Fact]
        public void OscillographDrawsTheRangeFromBothMonths()
        {
            // The first of this month at midnight. Rows 5 minutes before it go to last month's
            // archive, and rows 5 minutes after it go to the live database.
            DateTime first = DateTime.Today.AddDays(1 - DateTime.Today.Day);
            using (var service = new ServiceRun())
            using (var ui = new UiRun(service))
            {
                // the window opens on the range that ends at the current minute: it has readings
                ServiceRun.WaitFor(() => service.Query("SELECT * FROM Machine0 WHERE date < ?", Db(DateTime.Now).Substring(0, 16)).Count >= 2, 90, "readings before this minute");
                // End one minute ahead, so the range includes the current minute.
                DateTime end = DateTime.Now.AddMinutes(1);
                ui.Do("click Oscillograph");
                ui.WaitFor("OscillographForm", "Range");
                ui.Do("set comboBox22 1");
                ui.Do("set comboBox1 1");
                ui.Do("set textBox1 " + end.ToString("HH:mm"));
                ui.Do("click button32");
                // Both bounds are ten minutes apart with zero seconds. BETWEEN includes both ends.
                string to = Db(end).Substring(0, 16) + ":00", from = Db(end.AddMinutes(-10)).Substring(0, 16) + ":00";
                var logged = service.Query("SELECT date, InputVoltage, OutputVoltage, Frequency, BatteryCapacious FROM Machine0 WHERE date BETWEEN ? AND ? ORDER BY date", from, to);
                string[] points = Grid(ui, "dataGridView1");
                // the database, read after the window, may have a reading more
                Assert.True(points.Length >= 3);
                // Each database row is formatted as the grid shows it: dates through Shown,
                // numbers through Convert.ToString. Only as many rows as the grid has are
                // compared.
                Assert.Equal(logged.Take(points.Length).Select(r => string.Join(",", r.Select(v => v is DateTime || v is string ? Shown(v) : Convert.ToString(v)))), points.Select(p => p.TrimStart('*')));

                // 25:99 lies outside 00:00~23:59.
                ui.Do("set textBox1 25:99");
                ui.Do("click button32");
                ui.WaitFor("MessageBoxForm", "Time:Please enter hh:mm 00:00~23:59");
                ui.Do("close MessageBoxForm");
                // the auto refresh reloads without button32's check: the same message, the controls back
                ui.Do("set checkBox1 True");
                ui.WaitFor("MessageBoxForm", "Time:Please enter hh:mm 00:00~23:59");
                ui.Do("set checkBox1 False");
                ui.Do("close MessageBoxForm");
                // After the refresh is turned off, the range combo and button32 must be enabled
                // again.
                Assert.Equal("True|True", ui.Do("enabled comboBox22") + "|" + ui.Do("enabled button32"));

                // first.AddMinutes(-5) falls in last month, so Archive writes last month's file.
                Archive(service, first.AddMinutes(-5), "INSERT INTO Machine0 VALUES (?,201,220,30,50,13,24)", Db(first.AddMinutes(-5)));
                service.Execute("INSERT INTO Machine0 VALUES (?,231,220,30,50,13,24)", Db(first.AddMinutes(5)));
                ui.Do("set dateTimePicker3 " + first.ToString("yyyy/MM/dd"));
                ui.Do("set textBox1 00:10");
                // End 00:10 on the first day. Since both rows must appear, this range reaches at
                // least 15 minutes back, across midnight and both months.
                ui.Do("set comboBox1 3");
                ui.Do("click button32");
                ServiceRun.WaitFor(() => Grid(ui, "dataGridView1").Length == 2, 10, "both months' readings");
                // The grid shows date, input and output voltage, frequency and battery value,
                // leaving load and temperature out.
                Assert.Equal(new[] { Shown(first.AddMinutes(-5)) + ",201,220,50,13", Shown(first.AddMinutes(5)) + ",231,220,50,13" }, Grid(ui, "dataGridView1").Select(r => r.TrimStart('*')));
                Assert.Equal("", ui.Window("MessageBoxForm"));
            }
        }

        [Fact]
        public void ScheduleAddsEditsDeletesShowsTheNextTimesAndTheServiceRunsTheTest()
        {
            using (var service = new ServiceRun())
            using (var ui = new UiRun(service))
            {
                // Now plus one minute, or two from second 45 on, cut to the minute by the picker's
                // format. At second 44 the time is still 16 s ahead, and from second 45 it is at
                // least 60 s ahead.
                DateTime test = DateTime.Now.AddMinutes(DateTime.Now.Second < 45 ? 1 : 2), tomorrow = DateTime.Today.AddDays(1);
                ui.Do("click Schedule");
                ui.WaitFor("TaskQueue", "Next Test Time");
                // button2 with an empty list answers "No data!".
                ui.Do("click button2");
                ui.WaitFor("MessageBoxForm", "No data!");
                ui.Do("close MessageBoxForm");

                // Each task gives the comboBoxItem index, the comboBoxFrequency index, the start
                // time and an optional restart time.
                foreach (string[] task in new[] {
                    new[] { "0", "0", test.ToString("yyyy/MM/dd HH:mm"), null },
                    new[] { "2", "1", tomorrow.AddHours(22).ToString("yyyy/MM/dd HH:mm"), null },
                    new[] { "3", "2", tomorrow.AddDays(1).AddHours(23).ToString("yyyy/MM/dd HH:mm"), tomorrow.AddDays(2).AddHours(6.5).ToString("yyyy/MM/dd HH:mm") } })
                {
                    ui.Do("click button1");
                    ui.WaitFor("TaskForm", "Note");
                    ui.Do("set comboBoxItem " + task[0]);
                    ui.Do("set comboBoxFrequency " + task[1]);
                    ui.Do("set dateTimePickerStart " + task[2]);
                    if (task[3] != null) ui.Do("set dateTimePickerRestart " + task[3]);
                    ui.Do("click buttonSave");
                    ServiceRun.WaitFor(() => ui.Window("TaskForm") == "", 10, "the task window closes");
                }
                ServiceRun.WaitFor(() => ui.Window("TaskQueue").Contains("Restart UPS"), 10, "the list shows the tasks");
                // The stored Time differs by frequency: the once task keeps HH:mm, the daily one
                // 22:00 and the weekly one its restart time.
                Assert.Equal(new[] { "Once|1,UPS Self Test|" + test.ToString("HH:mm"), "Daily|5,Shutdown Computer|22:00", "Weekly|7,Shutdown Computer - Restart UPS|" + tomorrow.AddDays(2).AddHours(6.5).ToString("yyyy/MM/dd HH:mm") },
                    service.Query("SELECT Frequency, Item, Time FROM Schedule ORDER BY Number").Select(r => string.Join("|", r)));
                // textBox2, textBox1 and textBox3 show the next times in the default DateTime
                // format, with seconds zeroed.
                Assert.Equal(new DateTime(test.Year, test.Month, test.Day, test.Hour, test.Minute, 0).ToString(), ui.Do("text textBox2"));
                Assert.Equal(tomorrow.AddHours(22).ToString(), ui.Do("text textBox1"));
                Assert.Equal(tomorrow.AddDays(2).AddHours(6.5).ToString(), ui.Do("text textBox3"));

                // the daily shutdown becomes weekly on tomorrow's weekday, half an hour earlier
                ui.Do("set listView1 1");
                ui.Do("click button2");
                ui.WaitFor("TaskForm", "Note");
                ui.Do("set comboBoxFrequency 2");
                ui.Do("set dateTimePickerStart " + tomorrow.AddHours(21.5).ToString("yyyy/MM/dd HH:mm"));
                ui.Do("click buttonSave");
                ServiceRun.WaitFor(() => ui.Do("text textBox1") == tomorrow.AddHours(21.5).ToString(), 10, "the edited shutdown time");
                // The Week column holds the name of tomorrow's DayOfWeek.
                Assert.Equal("Weekly|" + tomorrow.DayOfWeek, string.Join("|", service.Query("SELECT Frequency, Week FROM Schedule WHERE Number = 2")[0]));

                // Up to 150 s for the scheduled self test to send T to the simulator.
                ServiceRun.WaitFor(() => service.Received().Contains("T"), 150, "the scheduled self test");
                ui.Do("set listView1 2");
                ui.Do("click button3");
                ServiceRun.WaitFor(() => !ui.Window("TaskQueue").Contains("Restart UPS"), 10, "the deleted task leaves the list");
                // Deleting the third task leaves Numbers 1 and 2, and textBox3 becomes empty.
                Assert.Equal(new long[] { 1, 2 }, service.Query("SELECT Number FROM Schedule ORDER BY Number").Select(r => Convert.ToInt64(r[0])));
                Assert.Equal("", ui.Do("text textBox3"));

                // monthly on a day gone by this month, at a time still ahead today: next month's day
                DateTime monthly = DateTime.Today.AddDays(-1).Add(DateTime.Now.AddMinutes(5).TimeOfDay);
                // On the 1st, yesterday belongs to last month, so the case is skipped.
                if (DateTime.Today.Day == 1 || monthly.Date != DateTime.Today.AddDays(-1)) return;
                ui.Do("set listView1 1");
                ui.Do("click button2");
                ui.WaitFor("TaskForm", "Note");
                ui.Do("set comboBoxFrequency 3");
                ui.Do("set dateTimePickerStart " + monthly.ToString("yyyy/MM/dd HH:mm"));
                ui.Do("click buttonSave");
                // AddMonths(1) keeps the day: from yesterday the 14th, it gives the 14th of next
                // month. The expected text zeroes the seconds.
                DateTime next = monthly.AddMonths(1);
                ServiceRun.WaitFor(() => ui.Do("text textBox1") == new DateTime(next.Year, next.Month, next.Day, next.Hour, next.Minute, 0).ToString(), 10, "next month's shutdown");
            }
        }
    }
}
