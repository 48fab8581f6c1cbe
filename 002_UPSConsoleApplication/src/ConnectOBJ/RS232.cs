/*
 * Talks to a UPS over a serial port. TestConnect opens the port, sends one query frame built by
 * TestFrame, waits up to one second and counts the link as up only if GetReceive returns bytes.
 * That result is kept in Answered, which IsConnect combines with the port state and DisConnect
 * clears. PortLock serialises open, write, read and close across threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using CommunicationProtocal;

namespace ConnectOBJ
{
    /// <summary>
    /// 以序列埠連接 UPS (8 資料位元, 無同位, 1 停止位元)
    /// </summary>
    public class RS232 : DeviceClass
    {
        protected SerialPort Port;
        private bool Answered = false;
        private readonly object PortLock = new object();

        public RS232(string PortName, short BaudRate)
        {
            Port = new SerialPort(PortName, BaudRate, Parity.None, 8, StopBits.One);
        }

        public override bool IsConnect { get { return Port.IsOpen && Answered; } }

        public override bool TestConnect(string ProtocolUnit, bool Single)
        {
            // A ProtocolUnit such as "JBUS,1" splits into protocol and unit; a missing or non-byte
            // unit throws inside the try, and the test just reports false.
            string[] Setting = ProtocolUnit.Split(',');
            try
            {
                lock (PortLock)
                {
                    if (!Port.IsOpen) Port.Open();
                }
                SetCommand(TestFrame(Setting[0], Convert.ToByte(Setting[1]), Single), true);
                // 等候 UPS 回應, 最多 1 秒
                for (int wait = 0; wait < 20 && Port.BytesToRead == 0; wait++) Thread.Sleep(50);
                Answered = GetReceive() != null;
            }
            catch (Exception)
            {
                Answered = false;
            }
            if (Answered) OnConnect();
            return Answered;
        }

        //測試連線用的查詢: Q1 (串接模式帶機器編號) 或 JBUS 讀取 0x1000 起 12 個暫存器
        private static byte[] TestFrame(string Protocol, byte Unit, bool Single)
        {
            if (Protocol == "JBUS")
            {
                ArrayList arr = new ArrayList { Unit, 3, 16, 0, 0, 12 };
                JBus bus = new JBus();
                bus.AddCRC(ref arr);
                bus.ArrayToByte(arr);
                return bus.GetSendData;
            }
            if (Single) return new byte[] { (byte)'Q', (byte)'1', 0x0D };
            // In daisy-chain mode the unit goes in as one raw byte, so unit 2 sends 'Q', '1',
            // 0x02, CR.
            return new byte[] { (byte)'Q', (byte)'1', Unit, 0x0D };
        }

        public override void SetCommand(byte[] Command, bool ClearReceive)
        {
            lock (PortLock)
            {
                if (!Port.IsOpen) return;
                // Discarding first means the next read holds only the answer to this command, not
                // an older reply.
                if (ClearReceive) Port.DiscardInBuffer();
                Port.Write(Command, 0, Command.Length);
            }
        }

        //讀到沒有新資料 (50 ms) 為止
        public override byte[] GetReceive()
        {
            lock (PortLock)
            {
                if (!Port.IsOpen || Port.BytesToRead == 0) return null;
                List<byte> Receive = new List<byte>();
                // Each byte read resets idle, so the loop ends only after five 10 ms sleeps in a
                // row with nothing new; a device that keeps sending keeps this loop reading.
                for (int idle = 0; idle < 5; idle++)
                {
                    while (Port.BytesToRead > 0)
                    {
                        Receive.Add((byte)Port.ReadByte());
                        idle = 0;
                    }
                    Thread.Sleep(10);
                }
                return Receive.ToArray();
            }
        }

        public override void DisConnect()
        {
            lock (PortLock)
            {
                Answered = false;
                if (Port.IsOpen) Port.Close();
            }
        }
    }
}
