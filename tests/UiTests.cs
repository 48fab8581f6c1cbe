/*
 * Runs the desktop program against a live ServiceRun. UiRun compiles tests/UiDriver.cs with mcs
 * next to UserInterface.exe and starts it under mono in the install folder, with stderr going to
 * driver.log. It exchanges one command line for one answer line over stdin and stdout. UiTests
 * check both the windows' texts and what reached the simulator, the SMS outbox or an SMTP sink.
 * UiRulesTests need no running program: they check English.txt against the word indexes in the UI
 * sources and call NetClient's Split and Take directly.
 */
extern alias ui;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Encryption;
using ui::UserInterface;
using Xunit;

namespace Tests
{
    /// <summary>The desktop program run from the service's install folder (tests/UiDriver.cs, built
    /// there with mcs) on the display of $DISPLAY, with the cmd.exe stand-in on PATH.</summary>
    sealed class UiRun : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// Kept so that a driver that has ended can be reported with its driver.log.
        /// </summary>
        readonly string dir;

        public UiRun(ServiceRun service)
        {
            dir = service.Dir;
            // Built again for each run, referencing UserInterface.exe so the driver can open
            // Form1.
            ServiceRun.Run("mcs", "-out:" + Path.Combine(service.Dir, "UiDriver.exe"), "-r:" + Path.Combine(service.Dir, "UserInterface.exe"),
                "-r:System.Windows.Forms", "-r:System.Drawing", Path.Combine(ServiceRun.Root, "tests", "UiDriver.cs"));
            // exec replaces bash with mono, so the started process is the driver itself and Kill
            // in Dispose reaches it.
            var info = new ProcessStartInfo("bash", "-c 'exec mono UiDriver.exe 2> driver.log'")
            { WorkingDirectory = service.Dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            // MONO_IOMAP=all lets Mono resolve paths regardless of case and of backslash
            // separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // stubs/cmd comes first on PATH, so a cmd the program starts is found there.
            info.EnvironmentVariables["PATH"] = Path.Combine(ServiceRun.Root, "stubs", "cmd") + ":" + Environment.GetEnvironmentVariable("PATH");
            process = Process.Start(info);
        }

        public string Do(string command)
        {
            // Writing to a driver that has ended raises IOException. It is ignored so that the
            // read below reports the end together with driver.log.
            try { process.StandardInput.WriteLine(command); }
            catch (IOException) { }
            var read = process.StandardOutput.ReadLineAsync();
            if (!read.Wait(60000)) throw new Exception("the UI stopped answering: " + command);
            string answer = read.Result;
            // A null line means the driver's stdout closed.
            if (answer == null) throw new Exception("the UI has ended: " + File.ReadAllText(Path.Combine(dir, "driver.log")));
            return answer;
        }

        /// <summary>The open window of that type as the driver's "forms" shows it ("Type: caption: texts"), or "".</summary>
        public string Window(string type)
        {
            // Matching type + ":" keeps "ShutdownForm" from matching "ShutdownUPSForm". The first
            // window of that type wins.
            return Do("forms").Split(new[] { " | " }, StringSplitOptions.None).FirstOrDefault(f => f.StartsWith(type + ":")) ?? "";
        }

        public string WaitFor(string type, string text, int seconds = 30)
        {
            string window = "";
            ServiceRun.WaitFor(() => (window = Window(type)).Contains(text), seconds, type + " showing " + text + " (last: " + window + ")");
            // The last text read, the one that held the awaited text.
            return window;
        }

        public void Dispose()
        {
            // Closing stdin makes the driver's ReadLine return null, and the driver then calls
            // Environment.Exit(0). It is killed if it is still running after 5 s.
            process.StandardInput.Close();
            if (!process.WaitForExit(5000)) process.Kill();
        }
    }

    public class UiTests
    {
        static void Click(UiRun ui, string button)
        {
            // Some buttons are enabled only by a timer, so the click waits for that first.
            ServiceRun.WaitFor(() => ui.Do("enabled " + button) == "True", 30, button + " enabled");
            ui.Do("click " + button);
        }

        [Fact]
        public void MainWindowShowsTheLiveReadingsAndALostUps()
        {
            using (var service = new ServiceRun())
            using (var ui = new UiRun(service))
            {
                ui.WaitFor("Form1", "UPS1,220,220,50,13.5,25,25,Connect UPS,220V 4A 12V 50Hz,SIMULATED UPS-SIM V1.0");
                service.Set("input=231.5", "load=60");
                ui.WaitFor("Form1", "UPS1,231.5,220,50,13.5,60,25,Connect UPS");
                // The simulator is killed through its pid file. The UPS1 row empties and reads
                // Disconnect UPS within 60 s.
                ServiceRun.Run("bash", "-c", "kill $(cat " + service.Dir + "/run/upssim.pid)");
                ui.WaitFor("Form1", "UPS1,,,,,,,Disconnect UPS", 60);
            }
        }
    
        [Fact]
        public void ControlFormTestsAndShutsDownThroughTheService()
        {
            using (var service = new ServiceRun(config => config[56] = "T,1"))
            using (var ui = new UiRun(service))
            {
                ui.WaitFor("Form1", "Connect UPS");
                ui.Do("click UPS Control");
                // button8, button10 and button12 send T, TL and CT. The main window shows "UPS
                // test" in between.
                Click(ui, "button8");
                ServiceRun.WaitFor(() => service.Received().Contains("T"), 20, "the simulator receives T");
                ui.WaitFor("Form1", "UPS test");
                // the test buttons follow RealTimeStatus on ControlForm's 100 ms timer
                Click(ui, "button10");
                ServiceRun.WaitFor(() => service.Received().Contains("TL"), 20, "the simulator receives TL");
                ui.WaitFor("Form1", "UPS test");
                Click(ui, "button12");
                ServiceRun.WaitFor(() => service.Received().Contains("CT"), 20, "the simulator receives CT");
                ui.WaitFor("Form1", "Connect UPS");

                // UPS shutdown only, with textBoxUPS 1: the simulator gets S01, and button1 on the
                // countdown window sends C and closes it.
                ui.Do("set checkBox1 False");
                ui.Do("set checkBox2 True");
                ui.Do("set textBoxUPS 1");
                ui.Do("click button5");
                ui.WaitFor("ShutdownUPSForm", "UPS shutdown: 00:5");
                ServiceRun.WaitFor(() => service.Received().Contains("S01"), 20, "the simulator receives S01");
                Click(ui, "button1");
                ServiceRun.WaitFor(() => service.Received().Contains("C"), 20, "the simulator receives C");
                Assert.Equal("", ui.Window("ShutdownUPSForm"));

                ui.Do("set checkBox1 True");
                ui.Do("set textBoxOS 2");
                ui.Do("click button5");
                // An OS delay of 2 above the UPS delay of 1 is refused with a message.
                ui.WaitFor("MessageBoxForm", "The OS shutdown delay must not exceed the UPS shutdown delay");
                ui.Do("close MessageBoxForm");
                // With no value the driver sets an empty Text. The click then sends no second S
                // frame and opens no ShutdownForm.
                ui.Do("set textBoxOS");
                ui.Do("click button5");
                Assert.Equal(1, service.Received().Count(frame => frame.StartsWith("S")));
                Assert.DoesNotContain("ShutdownForm", ui.Do("forms"));

                // a manual OS shutdown without delay counts 6 s, then asks Windows to power off
                ui.Do("set checkBox2 False");
                ui.Do("set textBoxOS 0");
                ui.Do("click button5");
                ui.WaitFor("ShutdownForm", "Shutdown OS: 00:0");
                ServiceRun.WaitFor(() => File.Exists(Path.Combine(service.Dir, "winapi.log")), 15, "the shutdown request");
                // The power-off request is recorded in winapi.log with its flags.
                Assert.Contains("ExitWindowsEx flags=0xD", File.ReadAllText(Path.Combine(service.Dir, "winapi.log")));
            }
        }

        [Fact]
        public void ServiceCountdownShowsAndClosesWhenPowerReturns()
        {
            using (var service = new ServiceRun(config => config[6] = "T,T,1,F,1"))
            using (var ui = new UiRun(service))
            {
                ui.WaitFor("Form1", "Connect UPS");
                service.Set("mains=fail");
                ui.WaitFor("ShutdownForm", "Shutdown OS: 00:5");
                ui.WaitFor("Form1", "Power Failure");
                service.Set("mains=ok");
                ServiceRun.WaitFor(() => ui.Window("ShutdownForm") == "", 30, "the countdown closes");
            }
        }

        [Fact]
        public void SmsSettingsAreSavedForTheServiceAndTheTestSmsIsSent()
        {
            using (var service = new ServiceRun(config => { config[26] = "0900000000"; config[32] = "True,Mains failed, on battery"; }))
            using (var ui = new UiRun(service))
            {
                string outbox = Path.Combine(service.Dir, "outbox.txt");
                ui.WaitFor("Form1", "Connect UPS");
                ui.Do("click SMS");
                ui.Do("set comboBox13 0");
                ui.Do("set textBox8 upsaccount");
                ui.Do("set textBox6 secret");
                // textBox7 is emptied first, so the Phone Number prompt appears and nothing
                // reaches the outbox.
                ui.Do("set textBox7");
                ui.Do("click button13");
                ui.WaitFor("MessageBoxForm", "Please enter: Phone Number");
                ui.Do("close MessageBoxForm");
                Assert.False(File.Exists(outbox));

                ui.Do("set textBox7 0912345678");
                ui.Do("click button13");
                ui.WaitFor("MessageBoxForm", "SMS sent", 60);
                ui.Do("close MessageBoxForm");
                // The outbox holds account, phone and test text, separated by tabs.
                Assert.Contains("upsaccount\t0912345678\tTest\ttest", File.ReadAllText(outbox));

                ui.Do("click button3");
                ServiceRun.WaitFor(() => ui.Window("SMSSettingForm") == "", 10, "the SMS settings close");
                string[] written = File.ReadAllLines(Path.Combine(service.Dir, "config.co"));
                string[] lines = AES.DecryptStringArray((string[])written.Clone(), AES.EncryptionKey.UPSmonitoring);
                Assert.NotEqual(lines[26], written[26]);
                Assert.Equal(new[] { "http://www.every8d.com/,", "upsaccount,KG2O1Odsc9Y=", "0912345678" }, lines.Skip(24).Take(3));
                Assert.Equal("True,Mains failed, on battery", lines[32]);

                // "SMS Setting Change": the service alerts the new phone
                service.Set("mains=fail");
                ServiceRun.WaitFor(() => File.ReadAllText(outbox).Contains("0912345678\t\tUPS1,Mains failed, on battery"), 60, "the service's SMS to the new phone");
            }
        }

        [Fact]
        public void TestMailGoesThroughCmdAndMailTo()
        {
            var sink = new MailToTests.SmtpSink();
            using (var service = new ServiceRun(config =>
            {
                config[8] = "From:UPS Monitor,ups@example.com,KG2O1Odsc9Y=";
                config[9] = "SMTP Server:127.0.0.1," + sink.Port + ",False";
                config[10] = "To:Admin,admin@example.com,UPS test mail";
            }))
            using (var ui = new UiRun(service))
            {
                ui.Do("mail <b>Test mail</b>");
                ui.WaitFor("MessageBoxForm", "Mail sent", 60);
                ui.Do("close MessageBoxForm");
                string mail = sink.WaitFor(1);
                Assert.Contains("Subject: UPS test mail", mail);
                // The body is in the message as UTF-8 encoded in Base64.
                Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<b>Test mail</b>")), mail);

                // Disposing the sink closes its port, so the second mail fails, within 120 s.
                sink.Dispose();
                ui.Do("mail <b>Test mail</b>");
                ui.WaitFor("MessageBoxForm", "Mail sending failed", 120);
            }
        }
    }

    /// <summary>What the main window rests on: the words file, NetClient's reading of the service's texts.</summary>
    public class UiRulesTests
    {
        [Fact]
        public void WordsFileHasATextForEveryIndexTheCodeReads()
        {
            string[] words = File.ReadAllLines(Path.Combine(ServiceRun.Root, "003_UserInterface", "English.txt"));
            // Collects every literal words[n] index in the UI sources, together with the values of
            // Form1.wordName.
            var used = Directory.GetFiles(Path.Combine(ServiceRun.Root, "003_UserInterface", "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"words\[(\d+)\]").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)))
                .Concat(Enum.GetValues(typeof(Form1.wordName)).Cast<int>()).Distinct().ToList();

            // Exactly 307 lines. Every used index must have a non-blank line, and an index of 307
            // or more would throw.
            Assert.Equal(307, words.Length);
            Assert.Empty(used.Where(i => words[i].Trim() == ""));
            Assert.Equal("Power Failure", words[(int)Form1.wordName.PowerFailure]);
            Assert.Equal("The OS shutdown delay must not exceed the UPS shutdown delay", words[187]);
        }

        [Fact]
        public void NetClientCutsTheServiceTextsAndKeepsTheReadings()
        {
            // Split cuts the joined stream where each service message begins. Readings keep their
            // trailing "\r".
            Assert.Equal(new[] { "M1,Q1Data,(2200 2200 2200 025 500 135 250 00001000\r", "ShutdownPF:1", "M2,Machine not connect", "ShutdownPF Stop" },
                NetClient.Split("M1,Q1Data,(2200 2200 2200 025 500 135 250 00001000\rShutdownPF:1M2,Machine not connectShutdownPF Stop"));

            // A frame for M2 fills row 1 of RealTimeStatus. Column 3 and the status text in column
            // 6 change between the two frames, and the second frame leaves column 6 empty.
            NetClient.Take("M2,Q1Data,(2305 2200 0000 060 600 225 301 10000100\r");
            Assert.Equal(new[] { "230.5", "220", "60", "2.25", "60", "30.1", "Testing" }, Enumerable.Range(0, 7).Select(i => NetClient.RealTimeStatus[1, i]));
            NetClient.Take("M2,Q1Data,(2305 2200 0000 060 600 135 301 10001000\r");
            Assert.Equal("13.5", NetClient.RealTimeStatus[1, 3]);
            Assert.Equal("", NetClient.RealTimeStatus[1, 6]);
        }
    }
}
