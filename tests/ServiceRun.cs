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
    /// <summary>The service started by the README's command (stubs/start-service.sh) in a copy of the
    /// install folder, with a UI client on 127.0.0.1:8001 that keeps what the service sends.</summary>
    sealed class ServiceRun : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ups-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder fromService = new StringBuilder();
        TcpClient client;

        public ServiceRun(Action<string[]> configure = null)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "Data"));
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "bin")))
                if (Path.GetFileName(file) != "Data.mdb") File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            if (configure != null) EditConfig(configure);
            Run("bash", "stubs/start-service.sh", Dir);
            WaitFor(() => Received().Contains("Q1"), 30, "the simulator receives Q1");
            client = new TcpClient("127.0.0.1", 8001);
            new Thread(Listen) { IsBackground = true }.Start();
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

        void Listen()
        {
            var buffer = new byte[4096];
            try
            {
                int n;
                while ((n = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    lock (fromService) fromService.Append(Encoding.ASCII.GetString(buffer, 0, n));
            }
            catch (Exception) { }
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

        public List<object[]> Query(string sql)
        {
            var rows = new List<object[]>();
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(Dir, "Data.mdb")))
            {
                conn.Open();
                using (var cmd = new SqliteCommand(sql, conn))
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
            Run("bash", "stubs/stop-service.sh", Dir);
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(Dir, true);
        }
    }
}
