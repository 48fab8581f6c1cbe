namespace UserInterface
{
    /// <summary>
    /// Callback signature for enabling or disabling form controls together.
    /// </summary>
    public delegate void Form1ControlEnabled(bool Enable);
    /// <summary>
    /// Handler signature receiving raw bytes together with the originating NetClient.
    /// </summary>
    public delegate void ReceiveDataDelagte(NetClient MySocket, byte[] Data);
    public delegate void SetMainFormTopMostHandle(bool topmost);
}
