namespace ConnectOBJ
{
    //UPS 回應測試連線時發出
    public delegate void ConnectEvent();

    /// <summary>
    /// 與 UPS 連線的裝置 (RS232 或 USB)
    /// </summary>
    public abstract class DeviceClass
    {
        public event ConnectEvent ConnectEventHappen;

        protected void OnConnect()
        {
            if (ConnectEventHappen != null) ConnectEventHappen();
        }

        /// <summary>
        /// ProtocolUnit 為 "通訊協定,機器編號"; Single 為單機模式 (指令不帶機器編號). UPS 有回應時傳回 true.
        /// </summary>
        public abstract bool TestConnect(string ProtocolUnit, bool Single);

        /// <summary>
        /// 送出指令; ClearReceive 為 true 時先清除尚未讀取的回應
        /// </summary>
        public abstract void SetCommand(byte[] Command, bool ClearReceive);

        /// <summary>
        /// 讀取一筆回應, 沒有資料時傳回 null
        /// </summary>
        public abstract byte[] GetReceive();

        public abstract void DisConnect();

        public abstract bool IsConnect { get; }
    }
}
