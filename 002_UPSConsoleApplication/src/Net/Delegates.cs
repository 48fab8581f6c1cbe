/*
 * Callback types that pass received bytes, or a disconnect notice, from per-connection socket
 * objects up to their owning server or client.
 */
namespace Net
{
    //Client 傳來的資料交給上一層 (SocketServer -> MainThread)
    public delegate void ReceiveDataDelagte(SocketServerOneTcpUser TcpUser, byte[] Data);
    //Client 斷線時通知 SocketServer 移除
    public delegate void RemoveMeDelagte(SocketServerOneTcpUser TcpUser);
    public delegate void RemoteReceiveDataDelagte(RemoteServerOneTcpUser TcpUser, byte[] Data);
    public delegate void RemoteRemoveMeDelagte(RemoteServerOneTcpUser TcpUser);
    public delegate void RemoteClientReceiveDataDelagte(RemoteClient MySocket, byte[] Data);
}
