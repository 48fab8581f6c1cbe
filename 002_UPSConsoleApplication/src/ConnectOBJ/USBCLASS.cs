using System;
using System.IO.Ports;

namespace ConnectOBJ
{
    /// <summary>
    /// 以 USB 連接 UPS: UPS 的 USB 介面是一個 USB 序列埠 (ttyUSB / ttyACM / COM).
    /// 從第 PortIndex 個 USB 序列埠開始尋找有回應的 UPS; Watch 不為 0 時, UPS 不再回應就重新尋找 (前端 USB 切換).
    /// </summary>
    public class USBCLASS : RS232
    {
        private readonly int PortIndex;
        private readonly int Watch;

        public USBCLASS(int PortIndex, int Watch) : base("USB", 2400)
        {
            this.PortIndex = PortIndex;
            this.Watch = Watch;
        }

        public override bool TestConnect(string ProtocolUnit, bool Single)
        {
            if (Port.PortName != "USB" && (base.TestConnect(ProtocolUnit, Single) || Watch == 0))
                return IsConnect;
            string[] Names = Array.FindAll(SerialPort.GetPortNames(), name => name.Contains("USB") || name.Contains("ACM") || name.StartsWith("COM"));
            for (int i = PortIndex; i < Names.Length; i++)
            {
                DisConnect();
                Port.PortName = Names[i];
                if (base.TestConnect(ProtocolUnit, Single)) return true;
            }
            DisConnect();
            Port.PortName = "USB";
            return false;
        }
    }
}
