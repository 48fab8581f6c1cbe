using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

// The service's tests share TCP port 8001: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A test host of the project's own: a network namespace joined to this one by a veth
    /// pair, where a second service gets its own 127.0.0.1:8001.</summary>
    sealed class RemoteHost : IDisposable
    {
        public const string ServerAddress = "10.77.0.1";
        public readonly string Namespace = "ups-remote";

        public RemoteHost()
        {
            Dispose();
            foreach (string command in new[] {
                "netns add " + Namespace, "link add ups-veth0 type veth peer name ups-veth1", "link set ups-veth1 netns " + Namespace,
                "addr add " + ServerAddress + "/24 dev ups-veth0", "link set ups-veth0 up",
                "-n " + Namespace + " addr add 10.77.0.2/24 dev ups-veth1", "-n " + Namespace + " link set ups-veth1 up", "-n " + Namespace + " link set lo up" })
                ServiceRun.Run("ip", command);
        }

        public void Dispose()
        {
            Process.Start("ip", "netns del " + Namespace).WaitForExit();
            Process.Start("ip", "link del ups-veth0").WaitForExit();
        }
    }

    /// <summary>The service started by the README's command (stubs/start-service.sh) in a copy of the
    /// install folder, with a UI client on 127.0.0.1:8001 that keeps what the service sends.</summary>
    sealed class ServiceRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ups-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder fromService = new StringBuilder();
        TcpClient client;
        Process namespaceClient;

        /// <summary>In the network namespace netns, when given, the service is a remote client: it
        /// finds its folder through the installer's registry value, and polls no UPS.</summary>
        public ServiceRun(Action<string[]> configure = null, string netns = null)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "Data"));
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "bin")))
                if (Path.GetFileName(file) != "Data.mdb" && !file.EndsWith(".log") && Path.GetFileName(file) != "outbox.txt") File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            File.Copy(Path.Combine(Root, "002_UPSConsoleApplication", "config.co"), Path.Combine(Dir, "config.co"), true);
            if (configure != null) EditConfig(configure);
            if (netns == null)
            {
                WaitFor(() => !Listening(), 20, "the last test's service has let 127.0.0.1:8001 go");
                Run("bash", "stubs/start-service.sh", Dir);
                try
                {
                    WaitFor(() => Received().Count > 0, 30, "the simulator receives a poll");
                    client = new TcpClient("127.0.0.1", 8001);
                }
                catch (Exception)
                {
                    Stop();
                    throw;
                }
                new Thread(() => Listen(client.GetStream())) { IsBackground = true }.Start();
                return;
            }
            // the installer's value: the service's exe path
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\FENRITIX"))
            {
                key.SetValue("FENRITIX", Dir + "\\UPSConsoleApplication.exe");
                key.Flush();
            }
            Run("ip", "netns exec " + netns + " bash stubs/start-service.sh", Dir);
            Thread.Sleep(3000);
            namespaceClient = Process.Start(new ProcessStartInfo("ip", "netns exec " + netns + " socat -u TCP:127.0.0.1:8001,retry=60,interval=0.5 STDOUT") { UseShellExecute = false, RedirectStandardOutput = true });
            new Thread(() => Listen(namespaceClient.StandardOutput.BaseStream)) { IsBackground = true }.Start();
        }

        static bool Listening()
        {
            try { using (new TcpClient("127.0.0.1", 8001)) return true; }
            catch (SocketException) { return false; }
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "UPSMonitoring.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static string Run(string program, string script, params string[] args)
        {
            var info = new ProcessStartInfo(program, script + " " + string.Join(" ", args.Select(a => "'" + a + "'")))
            { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(script + " failed: " + output);
                return output;
            }
        }

        void Listen(Stream stream)
        {
            var buffer = new byte[4096];
            try
            {
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    lock (fromService) fromService.Append(Encoding.ASCII.GetString(buffer, 0, n));
            }
            catch (Exception) { }
        }

        /// <summary>Waits for the first readings at the UI: the service has taken its first frame,
        /// so that a change made after this is seen as a change.</summary>
        public void WaitForReadings()
        {
            WaitFor(() => FromService.Contains("M1,Q1Data,"), 30, "the first readings");
        }

        /// <summary>Everything the service has sent to the UI client so far.</summary>
        public string FromService { get { lock (fromService) return fromService.ToString(); } }

        public void ClearFromService() { lock (fromService) fromService.Clear(); }

        /// <summary>A UI command, sent as the UI's NetClient sends it: one packet on a connection of its own.</summary>
        public void Send(string command)
        {
            using (var ui = new TcpClient("127.0.0.1", 8001))
            {
                byte[] data = Encoding.ASCII.GetBytes(command);
                ui.GetStream().Write(data, 0, data.Length);
                Thread.Sleep(1000);
            }
        }

        /// <summary>Changes the simulator's state, as from the shell.</summary>
        public void Set(params string[] values)
        {
            Run("python3", "stubs/UpsSimulator/upssim.py", new[] { "set", Path.Combine(Dir, "run") }.Concat(values).ToArray());
        }

        /// <summary>The frames the simulator received, one per line.</summary>
        public List<string> Received()
        {
            string log = Path.Combine(Dir, "run", "received.log");
            if (!File.Exists(log)) return new List<string>();
            return File.ReadAllLines(log).Select(l => l.Substring(9)).ToList();
        }

        public void EditConfig(Action<string[]> change)
        {
            string path = Path.Combine(Dir, "config.co");
            string[] lines = File.ReadAllText(path).Split(new[] { "\r\n" }, StringSplitOptions.None);
            change(lines);
            File.WriteAllText(path, string.Join("\r\n", lines));
        }

        /// <summary>Runs sql on Data.mdb with values for its ? parameters, in order.</summary>
        public List<object[]> Query(string sql, params object[] values)
        {
            return Query(Path.Combine(Dir, "Data.mdb"), sql, values);
        }

        public void Execute(string sql, params object[] values)
        {
            Query(sql, values);
        }

        public static List<object[]> Query(string database, string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var conn = new SqliteConnection("Data Source=" + database))
            {
                conn.Open();
                var cmd = new SqliteCommand(sql, conn);
                foreach (object value in values) cmd.Parameters.Add(new SqliteParameter { Value = value });
                using (cmd)
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        public List<long> Events()
        {
            return Query("SELECT EventIndex FROM AllEvent ORDER BY rowid").Select(r => Convert.ToInt64(r[0])).ToList();
        }

        public static void WaitFor(Func<bool> condition, int seconds, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(200))
                if (DateTime.Now > end) throw new TimeoutException("Timed out waiting until " + what);
        }

        public void Stop()
        {
            if (client != null) client.Close();
            client = null;
            if (namespaceClient != null && !namespaceClient.HasExited) namespaceClient.Kill();
            namespaceClient = null;
            Run("bash", "stubs/stop-service.sh", Dir);
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(Dir, true);
        }
    }
}
