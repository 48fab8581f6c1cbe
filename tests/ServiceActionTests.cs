/*
 * Runs the service end to end from a copy of its install folder, with chosen config.co lines
 * replaced by index, and steers the UPS simulator with Set. Each test then checks one of four
 * outputs: events in AllEvent in insertion order, lines sent to the UI client, frames the
 * simulator logged, or files such as winapi.log and outbox.txt in the service folder. Every wait
 * goes through ServiceRun.WaitFor, which throws on timeout, so a missing reaction fails the test
 * instead of hanging it. The last tests call the service's classes directly, some through
 * reflection on private members of MainThread.
 */
extern alias service;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using DataHub = service::CommunicationProtocal.DataHub;
using JBus = service::CommunicationProtocal.JBus;

namespace Tests
{
    /// <summary>What the service does about what it sees, run from its start command against the
    /// UPS simulator; the OS-shutdown calls reach only the winapi stand-in.</summary>
    public class ServiceActionTests
    {
        const string Password = "KG2O1Odsc9Y="; // "secret", DES-encrypted as SMSSettingForm writes it

        /// <summary>
        /// Returns an empty string when the file does not exist yet, so the polling lambdas can
        /// call Contains before the service has written anything, and an assertion of "" passes
        /// whether the file is absent or empty.
        /// </summary>
        static string File(ServiceRun service, string name)
        {
            string path = Path.Combine(service.Dir, name);
            return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : "";
        }

        [Fact]
        public void AlertsGoOutByMailAndSmsForTheLinesThatAreOn()
        {
            // The sink is disposed after the service, because using blocks unwind in reverse
            // order.
            using (var sink = new MailToTests.SmtpSink())
            using (var service = new ServiceRun(config =>
            {
                // line 8 as shipped: the sender without a password
                config[9] = "SMTP Server:127.0.0.1," + sink.Port + ",False";
                // Indexes count from zero over the CRLF-split lines of config.co, so config[10] is
                // the eleventh line.
                config[10] = "To:Admin,admin@example.com,UPS alert";
                config[24] = "http://www.every8d.com/,";
                config[25] = "upsaccount," + Password;
                config[26] = "0912345678";
                config[16] = "True,Mains failed";
                config[32] = "True,Mains failed";
            }))
            {
                // Waiting for the first readings first makes the simulator change below arrive as
                // a change rather than as the starting state.
                service.WaitForReadings();
                service.Set("battery_low=1");
                ServiceRun.WaitFor(() => service.Events().Contains(2), 30, "event 2");
                service.Set("mains=fail");
                ServiceRun.WaitFor(() => service.Events().Contains(1), 30, "event 1");
                ServiceRun.WaitFor(() => File(service, "outbox.txt").Contains("Mains failed"), 10, "the SMS");
                // Blocks until the sink holds one message; the next line then proves that no
                // second message followed for the battery-low event.
                string mail = sink.WaitFor(1);

                Assert.Equal(1, MailToTests.Count(mail, "END MESSAGE"));
                // The mail body is base64, so the expected text is encoded the same way before
                // searching; the unit name UPS1 is prefixed to the configured message.
                Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("UPS1,Mains failed")), mail);
                Assert.Equal(new[] { "0\tupsaccount\t0912345678\t\tUPS1,Mains failed" }, File(service, "outbox.txt").Trim().Split('\n').Select(l => l.Substring(20)));
            }
        }

        [Fact]
        public void BatteryLowShutsTheOsDownThroughTheWindowsApi()
        {
            using (var service = new ServiceRun(config => { config[6] = "T,F,5,T,0"; config[48] = "2"; }))
            {
                service.WaitForReadings();
                service.Set("battery_low=1");
                // The request is recorded in winapi.log rather than acted on, so the test can read
                // the call and its hibernate argument.
                ServiceRun.WaitFor(() => File(service, "winapi.log").Contains("SetSuspendState hibernate=1"), 40, "the suspend request");
                Assert.Contains("ShutdownBatL:0", service.FromService);
                ServiceRun.WaitFor(() => service.Events().Contains(12), 10, "event 12");
                // Events() orders by rowid, so this checks both the order and that nothing else
                // was logged: 10 at start, 2 after battery_low, then 12.
                Assert.Equal(new long[] { 10, 2, 12 }, service.Events());
            }
        }

        [Fact]
        public void PowerBackCancelsTheOsShutdownCountdown()
        {
            using (var service = new ServiceRun(config => config[6] = "T,T,1,F,1"))
            {
                service.WaitForReadings();
                service.Set("mains=fail");
                ServiceRun.WaitFor(() => service.Events().Contains(12), 30, "event 12");
                Assert.Contains("ShutdownPF:1", service.FromService);
                service.Set("mains=ok");
                ServiceRun.WaitFor(() => service.Events().Contains(9), 30, "event 9");
                // Sleeps a minute before the final checks, so they cover time after the cancel and
                // not only the moment of it.
                Thread.Sleep(60000);
                Assert.Contains("ShutdownPF Stop", service.FromService);
                // Event 14 must fall between 12 and 9, after the countdown message and before the
                // mains-restored event.
                Assert.Equal(new long[] { 10, 1, 12, 14, 9 }, service.Events());
                // An empty winapi.log means no shutdown call reached it during the whole run.
                Assert.Equal("", File(service, "winapi.log"));
            }
        }

        [Fact]
        public void LowBatteryCapacityShutsTheOsDown()
        {
            using (var service = new ServiceRun(config => config[59] = "30,T,0"))
            {
                service.WaitForReadings();
                service.Set("battery=11.0");
                ServiceRun.WaitFor(() => File(service, "winapi.log").Contains("ExitWindowsEx flags=0xD"), 40, "the shutdown request");
                Assert.Contains("ShutdownBatCL:0", service.FromService);
                Assert.Equal(new long[] { 10, 16, 12 }, service.Events());
            }
        }

        [Fact]
        public void PowerFailureShutsTheUpsDownAndPowerBackCancelsIt()
        {
            using (var service = new ServiceRun(config => { config[6] = "T,T,5,F,1"; config[56] = "T,1"; }))
            {
                service.WaitForReadings();
                service.Set("mains=fail");
                // Received() holds the simulator's log lines, so the S01 shutdown frame is checked
                // as the UPS saw it.
                ServiceRun.WaitFor(() => service.Received().Contains("S01"), 30, "S01");
                Assert.Contains(7L, service.Events());
                service.Set("mains=ok");
                // List.Contains compares whole lines, so this needs a line that is exactly "C"
                // after power comes back.
                ServiceRun.WaitFor(() => service.Received().Contains("C"), 30, "C");
            }
        }

        [Fact]
        public void ScheduledTestAndShutdownWithRestoreRunAtTheirMinute()
        {
            using (var service = new ServiceRun(config => config[56] = "T,1"))
            {
                DateTime test = DateTime.Now.AddMinutes(1), shutdown = test.AddMinutes(1), restore = shutdown.AddMinutes(60);
                service.Execute("INSERT INTO Schedule (Machine, Frequency, Item, Date, Week, Time, Note) VALUES ('1', 'Once', '1,UPS Self Test', ?, ?, ?, '')",
                    test.ToString("yyyy/MM/dd HH:mm"), test.DayOfWeek.ToString(), test.ToString("HH:mm"));
                // For this item the Week column carries both the shutdown and restore weekdays,
                // and the Time column carries the full restore date and time instead of a clock
                // time.
                service.Execute("INSERT INTO Schedule (Machine, Frequency, Item, Date, Week, Time, Note) VALUES ('1', 'Daily', '7,Shutdown Computer - Restart UPS', ?, ?, ?, '')",
                    shutdown.ToString("yyyy/MM/dd HH:mm"), shutdown.DayOfWeek + "," + restore.DayOfWeek, restore.ToString("yyyy/MM/dd HH:mm"));
                // 200 seconds covers both scheduled minutes plus the time the service takes to
                // reach them.
                ServiceRun.WaitFor(() => service.Received().Contains("S01R0059"), 200, "the shutdown with restore");
                Assert.Contains("T", service.Received());
                ServiceRun.WaitFor(() => File(service, "winapi.log").Contains("ExitWindowsEx"), 10, "the OS shutdown");
            }
        }

        [Fact]
        public void DataLogKeepsTheConfiguredNumberOfRows()
        {
            using (var service = new ServiceRun(config => config[60] = "1"))
            {
                for (int i = 0; i < 150; i++)
                    service.Execute("INSERT INTO Machine0 (date) VALUES (?)", DateTime.Now.AddHours(-1).AddSeconds(i).ToString("yyyy-MM-dd HH:mm:ss"));
                Thread.Sleep(12000);
                Assert.Equal(100L, service.Query("SELECT COUNT(*) FROM Machine0")[0][0]);
            }
        }

        [Fact]
        public void EarlierMonthsMoveIntoMonthlyArchives()
        {
            // Computed before the service starts, so the archive minute is still ahead when the
            // service reads its config.
            string archiveTime = DateTime.Now.AddMinutes(1).ToString("HH:mm");
            using (var service = new ServiceRun(config => { config[63] = archiveTime; config[40] = "12"; }))
            {
                DateTime lastMonth = DateTime.Now.AddMonths(-1);
                service.Execute("INSERT INTO AllEvent VALUES (?, 'Machine1', 1)", lastMonth.ToString("yyyy-MM") + "-01 08:00:00");
                service.Execute("INSERT INTO Machine0 (date, InputVoltage) VALUES (?, 230)", lastMonth.ToString("yyyy-MM") + "-02 09:00:00");
                string expired = Path.Combine(service.Dir, "Data", DateTime.Now.AddMonths(-14).ToString("yyyyMM") + ".mdb");
                System.IO.File.WriteAllText(expired, "");
                string archive = Path.Combine(service.Dir, "Data", lastMonth.ToString("yyyyMM") + ".mdb");

                ServiceRun.WaitFor(() => !System.IO.File.Exists(expired), 130, "the archive run");
                // Dates are stored as text, so comparing against the current "yyyy-MM" string
                // leaves only this month's rows; any earlier day sorts lower.
                Assert.Equal(0L, service.Query("SELECT COUNT(*) FROM AllEvent WHERE date < ?", DateTime.Now.ToString("yyyy-MM"))[0][0]);
                Assert.Equal(0L, service.Query("SELECT COUNT(*) FROM Machine0 WHERE date < ?", DateTime.Now.ToString("yyyy-MM"))[0][0]);
                // The reading moved into the month's own archive file with its value intact.
                Assert.Equal(230.0, Convert.ToDouble(ServiceRun.Query(archive, "SELECT InputVoltage FROM Machine0")[0][0]));
                Assert.Single(ServiceRun.Query(archive, "SELECT * FROM AllEvent"));
                // Events from the current month, such as the start event, stay in Data.mdb.
                Assert.True(service.Events().Count > 0);
            }
        }

        [Fact]
        public void ChainModePollsEachUnit()
        {
            using (var service = new ServiceRun(config => { config[1] = "2"; config[3] = "UPS2,Q1,COM1,2,2400"; config[6] = "T,F,1,T,1"; config[56] = "T,1"; }))
            {
                service.Set("u2.mains=fail");
                ServiceRun.WaitFor(() => service.Query("SELECT * FROM AllEvent WHERE MachineName = 'Machine2' AND EventIndex = 1").Count == 1, 60, "event 1 of unit 2");
                // After the mains failure, unit 2's input reads 0000 while unit 1 keeps 2200.
                ServiceRun.WaitFor(() => service.FromService.Contains("M2,Q1Data,(0000 2200"), 30, "unit 2's readings");
                Assert.Contains("M1,Q1Data,(2200 2200", service.FromService);
                Assert.Contains("Q1 unit 2", service.Received());
                Thread.Sleep(6000);
                Assert.NotEmpty(service.Query("SELECT * FROM Machine0"));
                // Unit 2's readings land in Machine1 and unit 1's in Machine0, so the table index
                // is the unit number less one.
                Assert.NotEmpty(service.Query("SELECT * FROM Machine1 WHERE InputVoltage = 0"));
                // the battery-low shutdown alone (line 6) shuts the low unit down
                service.Set("u2.battery_low=1");
                ServiceRun.WaitFor(() => service.Received().Any(r => r.StartsWith("S01") && r.EndsWith("unit 2")), 30, "S01 to unit 2");
            }
        }

        [Fact]
        public void JbusRowReadsTheRegisterBlocks()
        {
            using (var service = new ServiceRun(config => config[2] = "UPS1,JBUS,COM1,1,2400"))
            {
                // Every frame must arrive with a CRC that the simulator accepts; the wait ends
                // only when all six are logged.
                string[] frames = { "01 03 10 00 00 0c 41 0f", "01 03 10 20 00 04 41 03", "01 03 10 40 00 04 41 1d", "01 03 10 60 00 30 41 00", "01 03 10 e0 00 20 41 24", "01 06 15 b0 00 01 4d e1" };
                ServiceRun.WaitFor(() => frames.All(f => service.Received().Contains("JBUS " + f + " crc-ok")), 40, "the JBUS frames");
            }
        }

        [Fact]
        public void UsbRowFindsTheUpsOnItsUsbSerialPort()
        {
            using (var service = new ServiceRun(config => config[2] = "UPS1,Q1,USB,1,2400"))
            {
                ServiceRun.WaitFor(() => service.FromService.Contains("M1,Q1Data,(2200"), 30, "readings over USB");
                // Event 10 is the one the other tests see at every start.
                Assert.Contains(10L, service.Events());
            }
        }

        [Fact]
        public void RemoteServiceRelaysTheFirstServicesLines()
        {
            using (var first = new ServiceRun())
            using (var remote = new RemoteHost())
            using (var second = new ServiceRun(config => config[0] = RemoteHost.ServerAddress, remote.Namespace))
            {
                ServiceRun.WaitFor(() => second.FromService.Contains("M1,Q1Data,(2200 2200 2200 025"), 40, "the first service's lines at the second one's UI");
                ServiceRun.WaitFor(() => second.Query("SELECT * FROM Machine0 WHERE InputVoltage = 220").Count > 0, 30, "the second service logs them");
                const string readings = "SELECT DISTINCT InputVoltage, OutputVoltage, Load, Frequency, BatteryCapacious, Temperature FROM Machine0";
                // Both databases must hold the same distinct reading rows, so the second service
                // logs the relayed values unchanged.
                Assert.Equal(first.Query(readings).Select(r => string.Join(",", r)), second.Query(readings).Select(r => string.Join(",", r)));

                // the first service stops and starts again: the second one connects anew
                first.Stop();
                using (var again = new ServiceRun())
                {
                    again.Set("load=30");
                    // The load change to 030 exists only on the restarted service, so seeing it
                    // proves that the second service reconnected rather than replaying old data.
                    ServiceRun.WaitFor(() => second.FromService.Contains("M1,Q1Data,(2200 2200 2200 030"), 90, "the restarted service's lines at the second one's UI");
                }
            }
        }

        [Fact]
        public void InstallerRunsUpToTheFirewallStep()
        {
            // A unique folder for Mono's file-backed event log, so that the Single() below finds
            // only this run's entry.
            string eventLog = Path.Combine(Path.GetTempPath(), "ups-evlog-" + Guid.NewGuid().ToString("N"));
            var info = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe UPSConsoleApplication.exe")
            { WorkingDirectory = Path.Combine(ServiceRun.Root, "bin"), UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + eventLog;
            using (Process p = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // block the installer.
                Assert.Contains("OnCommitted", p.StandardOutput.ReadToEnd());
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
            string entry = System.IO.File.ReadAllText(Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories).Single());
            Assert.Contains("Source: Service1Installer", entry);
            Directory.Delete(eventLog, true);
        }

        [Fact]
        public void RestoreTimeIsTheShutdownSpanLessTheDelayWithinItsLimits()
        {
            // MainThread is internal to the service, so it is created through its non-public
            // constructor and driven by reflection on private fields.
            Type type = typeof(DataHub).Assembly.GetType("UPSConsoleApplication.MainThread");
            object thread = Activator.CreateInstance(type, true);
            MethodInfo make = type.GetMethod("MakeSendByte", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string, string, string> frame = (shutdown, restore) =>
            {
                type.GetField("tmpSTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(thread, shutdown);
                type.GetField("tmpRTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(thread, restore);
                make.Invoke(thread, new object[] { "Q1", "SHUTDNRST,1" });
                return System.Text.Encoding.ASCII.GetString((byte[])type.GetField("SendCommandBytes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(thread));
            };
            // A one-hour span less the request's delay of 1 gives 59. A one-minute span gives 0,
            // which is raised to 0001. A span of several days exceeds four digits and is capped at
            // 9999.
            Assert.Equal("S01R0059\r", frame("2026/12/13 10:00", "2026/12/13 11:00"));
            Assert.Equal("S01R0001\r", frame("2026/12/13 10:00", "2026/12/13 10:01"));
            Assert.Equal("S01R9999\r", frame("2026/12/13 10:00", "2026/12/31 10:00"));
        }

        [Fact]
        public void JbusCrcIsModbusLowByteFirst()
        {
            // Modbus CRC-16 of these six bytes is 0xCDC5, appended low byte first as C5 then CD.
            var frame = new ArrayList { 1, 3, 0, 0, 0, 10 };
            var bus = new JBus();
            bus.AddCRC(ref frame);
            bus.ArrayToByte(frame);
            Assert.Equal(new byte[] { 1, 3, 0, 0, 0, 10, 0xC5, 0xCD }, bus.GetSendData);
        }

        [Theory]
        [InlineData("(220.0 220.0 220.0 025 50.0 11.0 25.0 00001000\r", 27)]
        [InlineData("(220.0 220.0 220.0 025 50.0 2.10 25.0 00000000\r", 72)]
        public void CapacityComesFromTheTableOfTheUpsType(string q1, int percent)
        {
            var hub = new DataHub();
            // Before any Q1 frame, calCap returns 100.
            Assert.Equal(100, hub.calCap());
            hub.getQ1(q1);
            // The two frames differ in both the battery figure and the last field, and each
            // expected percentage is the one the table for that frame gives.
            Assert.Equal(percent, hub.calCap());
        }
    }
}
