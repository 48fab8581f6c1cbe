namespace UPSConsoleApplication
{
    /// <summary>
    /// 輪詢狀態: 測試連線, 送出指令, 讀取回應, 以及兩個只經過的控制階段
    /// </summary>
    public enum StageName
    {
        TestCon,
        SendByte,
        ReceiveByte,
        ControlCommand,
        CheckCommand
    }
}
