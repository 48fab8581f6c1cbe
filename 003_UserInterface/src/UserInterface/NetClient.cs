using System;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace UserInterface
{
    /// <summary>
    /// The link to the service on 127.0.0.1:8001: sends the UI's commands and raises ReceiveData once
    /// for each text the service pushes. The service writes its texts one after another without a
    /// separator, so a read is cut before each "M&lt;n&gt;," and "Shutdown".
    /// </summary>
    public class NetClient
    {
        /// <summary>Per machine (row 0-3): input V, output V, frequency, battery, load, temperature, and in column 6 "Testing" while the UPS's test flag is set.</summary>
        public static string[,] RealTimeStatus = new string[4, 7];

        public event ReceiveDataDelagte ReceiveData;
        private TcpClient client;
        private readonly string host;
        private readonly int port;

        public NetClient(string host, int port)
        {
            this.host = host;
            this.port = port;
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
        }

        public void ClientSendCommand(string Command)
        {
            try
            {
                byte[] data = Encoding.ASCII.GetBytes(Command);
                client.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception)
            {
                // not connected: the service is down, the reader thread connects again
            }
        }

        //連線中斷時每兩秒重新連線
        private void ReceiveLoop()
        {
            byte[] buffer = new byte[4096];
            while (true)
            {
                try
                {
                    client = new TcpClient(host, port);
                    NetworkStream stream = client.GetStream();
                    int length;
                    while ((length = stream.Read(buffer, 0, buffer.Length)) > 0)
                        foreach (string text in Split(Encoding.ASCII.GetString(buffer, 0, length)))
                        {
                            Take(text);
                            if (ReceiveData != null) ReceiveData(this, Encoding.ASCII.GetBytes(text));
                        }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(2000);
            }
        }

        public static string[] Split(string received)
        {
            return Regex.Split(received, @"(?=M\d,|Shutdown)").Where(text => text.Length > 0).ToArray();
        }

        /// <summary>Keeps the readings of "M&lt;n&gt;,Q1Data,(iiii oooo ffff lll hhh bbb ttt flags" (values x10, the battery x100 when flag 4 is "0").</summary>
        public static void Take(string text)
        {
            Match q1 = Regex.Match(text, @"^M(\d),Q1Data,\((\d+) (\d+) \d+ (\d+) (\d+) (\d+) (\d+) ([01]{8})");
            if (!q1.Success) return;
            int row = Convert.ToInt32(q1.Groups[1].Value) - 1;
            string flags = q1.Groups[8].Value;
            RealTimeStatus[row, 0] = Scaled(q1.Groups[2].Value, 10);
            RealTimeStatus[row, 1] = Scaled(q1.Groups[3].Value, 10);
            RealTimeStatus[row, 2] = Scaled(q1.Groups[5].Value, 10);
            RealTimeStatus[row, 3] = Scaled(q1.Groups[6].Value, flags[4] == '0' ? 100 : 10);
            RealTimeStatus[row, 4] = Convert.ToInt32(q1.Groups[4].Value).ToString();
            RealTimeStatus[row, 5] = Scaled(q1.Groups[7].Value, 10);
            RealTimeStatus[row, 6] = flags[5] == '1' ? "Testing" : "";
        }

        private static string Scaled(string value, int scale)
        {
            return (Convert.ToDouble(value) / scale).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
