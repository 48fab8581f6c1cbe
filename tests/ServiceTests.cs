/*
 * Runs the monitoring service end to end through ServiceRun. ServiceRun exposes the frames the
 * simulator received (Received), the event indexes the service logged (Events), the text it sent
 * to a UI client (FromService) and queries on its SQLite database. Each test opens its own
 * ServiceRun in a using block, so every run is disposed when the test ends. Behaviour is driven by
 * Set on the simulator, Send from the UI side or config edits. Results are checked by polling with
 * ServiceRun.WaitFor, which takes a condition, a limit in seconds and a failure message.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>The service's jobs, run from its start command against the UPS simulator.</summary>
    public class ServiceTests
    {
        [Fact]
        public void StartConnectsCreatesTheMachineTablesAndPolls()
        {
            using (var service = new ServiceRun())
            {
                // Received() is read again on every poll, so the condition holds only once all
                // four frames have been seen, in any order.
                ServiceRun.WaitFor(() => new[] { "Q1", "I", "F", "Q5" }.All(service.Received().Contains), 30, "Q1, I, F and Q5 are polled");
                ServiceRun.WaitFor(() => service.Events().Contains(10), 10, "event 10 is logged");
                // sqlite_master lists the database's tables. Assert.Subset needs Machine0 to
                // Machine3 all present and allows other tables besides.
                var tables = service.Query("SELECT name FROM sqlite_master WHERE type = 'table'").Select(r => (string)r[0]).ToList();
                Assert.Subset(tables.ToHashSet(), new[] { "Machine0", "Machine1", "Machine2", "Machine3" }.ToHashSet());
            }
        }

        [Fact]
        public void UiClientReceivesTheReadings()
        {
            using (var service = new ServiceRun())
            {
                ServiceRun.WaitFor(() => service.FromService.Contains("M1,FData,"), 30, "FData reaches the UI");
                string sent = service.FromService;
                Assert.Contains("M1,Q1Data,(2200 2200 2200 025 500 135 250 00001000\r", sent);
                Assert.Contains("M1,IData,#SIMULATED       UPS-SIM    V1.0      \r", sent);
                Assert.Contains("M1,FData,#2200 004 0120 500\r", sent);
            }
        }

        [Fact]
        public void ReadingsAreLoggedAtTheConfiguredInterval()
        {
            using (var service = new ServiceRun(config => config[53] = "T,2"))
            {
                service.Set("input=230.0", "load=40");
                // A fixed wait rather than WaitFor, so that enough rows carrying the new readings
                // exist before the last three are checked.
                Thread.Sleep(35000);
                var rows = service.Query("SELECT date, InputVoltage, Load FROM Machine0 ORDER BY date");
                var last = rows.Skip(rows.Count - 3).ToList();
                Assert.All(last, r => Assert.Equal(230.0, Convert.ToDouble(r[1])));
                Assert.All(last, r => Assert.Equal(40.0, Convert.ToDouble(r[2])));
                // The third argument 0 is the precision. The gap between the two newest rows,
                // rounded to whole seconds, must be 10.
                Assert.Equal(10, ((DateTime)last[2][0] - (DateTime)last[1][0]).TotalSeconds, 0);
            }
        }

        [Fact]
        public void StateChangesAreLoggedAsEvents()
        {
            using (var service = new ServiceRun())
            {
                ServiceRun.WaitFor(() => service.Events().Contains(10), 20, "event 10");
                // Each step waits until its event is the newest one logged, so the steps run
                // strictly in order: mains=fail gives 1, mains=ok 9, battery_low 2, fault 4,
                // load=110 8 and test 6.
                foreach (var step in new[] {
                    new { Set = "mains=fail", Event = 1L }, new { Set = "mains=ok", Event = 9L },
                    new { Set = "battery_low=1", Event = 2L }, new { Set = "fault=1", Event = 4L },
                    new { Set = "load=110", Event = 8L }, new { Set = "test=1", Event = 6L } })
                {
                    service.Set(step.Set);
                    ServiceRun.WaitFor(() => service.Events().Last() == step.Event, 30, "event " + step.Event + " after " + step.Set);
                }
                // Load stays at 110 through the later steps, yet event 8 must be logged exactly
                // once.
                Assert.Equal(1, service.Events().Count(e => e == 8));

                // answer=0 makes the simulator stop answering. The service must log 11 within 60 s
                // and send "M1,Machine not connect" to the UI.
                service.Set("answer=0");
                ServiceRun.WaitFor(() => service.Events().Last() == 11, 60, "event 11 when the UPS stops answering");
                Assert.Contains("M1,Machine not connect", service.FromService);
                service.Set("answer=1");
                ServiceRun.WaitFor(() => service.Events().Last() == 10, 30, "event 10 when it answers again");
            }
        }

        [Fact]
        public void UiCommandsReachTheUps()
        {
            using (var service = new ServiceRun())
            {
                ServiceRun.WaitFor(() => service.Events().Contains(10), 20, "event 10");
                service.Send("TestSoft:T");
                ServiceRun.WaitFor(() => service.Events().Contains(6), 30, "event 6 after T");
                // After the clear, the wait for "00001000\r" can only match readings sent after
                // the test began.
                service.ClearFromService();
                ServiceRun.WaitFor(() => service.FromService.Contains("00001000\r"), 40, "the 10 s test ends");
                service.Send("TestSoft:TL");
                ServiceRun.WaitFor(() => service.Events().Contains(13), 30, "event 13 after TL");
                service.Send("TestSoft:CT");
                ServiceRun.WaitFor(() => service.Events().Contains(15), 30, "event 15 after CT");
                service.Send("TestSoft:C");
                ServiceRun.WaitFor(() => service.Received().Contains("C"), 10, "C is sent");
                // Filtering Received to these four frames and comparing the sequence proves each
                // was sent exactly once, in the order issued. Polling frames are left out.
                Assert.Equal(new[] { "T", "TL", "CT", "C" }, service.Received().Where(r => new[] { "T", "TL", "CT", "C" }.Contains(r)));
            }
        }

        [Fact]
        public void SettingChangesAreReadWhileRunning()
        {
            using (var service = new ServiceRun())
            {
                // EditConfig changes the file while the service runs. The change counts only after
                // the "General Setting Change" message.
                service.EditConfig(config => config[53] = "F,1");
                service.Send("General Setting Change");
                // The 2 s wait lets the new setting take effect before the count. No new rows in
                // the next 12 s shows that "F,1" stopped logging.
                Thread.Sleep(2000);
                int rows = service.Query("SELECT * FROM Machine0").Count;
                Thread.Sleep(12000);
                Assert.Equal(rows, service.Query("SELECT * FROM Machine0").Count);

                service.EditConfig(config => config[53] = "T,0");
                service.Send("General Setting Change");
                Thread.Sleep(12000);
                // After "T,0", 8 to 14 new rows in 12 s means about one row a second, with slack
                // for timing.
                Assert.InRange(service.Query("SELECT * FROM Machine0").Count - rows, 8, 14);
            }
        }

        [Fact]
        public void StoppingTheHostEndsTheService()
        {
            using (var service = new ServiceRun())
            {
                // run/service.pid holds the host's process id. kill with no option sends SIGTERM.
                string host = System.IO.File.ReadAllText(System.IO.Path.Combine(service.Dir, "run", "service.pid")).Trim();
                Process.Start("kill", host).WaitForExit();
                // On Linux, /proc/<pid> disappears when the process exits, so its absence shows
                // the host ended within 10 s.
                ServiceRun.WaitFor(() => !System.IO.Directory.Exists("/proc/" + host), 10, "the service ends when its host is stopped");
            }
        }
    }
}
