using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Management;

namespace Net
{
    class SocketServer
    {
        private Socket ServerSocket;

        /// <summary>
        /// Invoked without a null check in WinSockReceiveEvent, so a handler must be attached
        /// before clients send; otherwise the read fails and that user is closed and removed.
        /// </summary>
        public event ReceiveDataDelagte ReceiveDataEvent;
        #region Set Connect IP address & Port
        private int MyPort = 8001;
        /// <summary>
        /// Loopback address, so connections from other machines cannot reach this listener.
        /// </summary>
        private string IPAddrStr = "127.0.0.1";
        #endregion

        public SocketServer()
        {
        }

        List<SocketServerOneTcpUser> AllUser = new List<SocketServerOneTcpUser>();

        /// <summary>
        /// 啟動Socket服務，開啟一個通訊埠提供連線
        /// </summary>
        /// <returns></returns>
        public bool StartService()
        {
            try
            {
                ServerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint EPoint = new IPEndPoint(IPAddress.Parse(IPAddrStr), MyPort);
                ServerSocket.Bind(EPoint);
                ServerSocket.Listen(128);
                // One accept at a time; OnAccept posts the next.
                ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);
            }
            catch (SocketException se)
            {
                return false;
            }
            return true;
        }
        public void StopService()
        {
            // Closes only the listener; connected users are left open, and OnAccept's catch stops
            // re-arming once the socket is disposed.
            ServerSocket.Close();
        }
        /// <summary>
        /// 當有一個Client連線上來時使用
        /// </summary>
        /// <param name="ar"></param>
        private void OnAccept(IAsyncResult ar)
        {
            try
            {
                Socket ConnectedSocket = ServerSocket.EndAccept(ar);
                SocketServerOneTcpUser TempUser = new SocketServerOneTcpUser(ConnectedSocket);   //該處理物件產生
                TempUser.ReceiveDataEvent += WinSockReceiveEvent;        //該Client的資料會一併的收到屬於上一層的身上
                TempUser.RemoveMeEvent += TempUser_RemoveMeEvent;
                lock (AllUser) AllUser.Add(TempUser);                   //置入陣列中
                ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);  //準備讓別人連接上來
                SocketServerOneTcpUser.ConnectCorrect = true;                 //表示連線正確
                Console.Write("User Connected.");
            }
            catch (Exception e)
            {
                ShowLog(e.Message);
                // 接受失敗時仍準備下一個連線；服務已停止 (ServerSocket 已關閉) 時不再接受
                if (!(e is ObjectDisposedException)) ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);
            }
        }

        /// <summary>
        /// Called from a user's receive thread; ConnectCorrect goes false only when the list
        /// becomes empty.
        /// </summary>
        private void TempUser_RemoveMeEvent(SocketServerOneTcpUser TcpUser)
        {
            lock (AllUser)
            {
                AllUser.Remove(TcpUser);
                if (AllUser.Count == 0)
                {
                    SocketServerOneTcpUser.ConnectCorrect = false;
                }
            }
        }
        /// <summary>
        /// 要呈現資訊時可開啟使用 (註:專案端 ."MainForm.cs" [ShowLog])
        /// </summary>
        /// <param name="Msg"></param>
        private void ShowLog(string Msg)
        {
        }
        /// <summary>
        /// "SocketServerOneTcpUser.cs" 所收到的Client端傳送過來的訊息會一併送至 "ReceiveDataDelagte.cs" 在送至下一層應用 (註:專案端 "MainForm.cs" WinSockReceiveEvent)
        /// </summary>
        /// <param name="TcpUser"></param>
        /// <param name="Data"></param>
        private void WinSockReceiveEvent(SocketServerOneTcpUser TcpUser, byte[] Data)
        {
            // Passes the user's whole 1024-byte buffer without the read's byte count.
            ReceiveDataEvent(TcpUser, Data);
        }
        /// <summary>
        /// ServerSocket的送訊出口
        /// </summary>
        /// <param name="Command"></param>
        public void ServerSendCommand(string Command)
        {
            // Holds the lock while starting a send to every user, so accepts and removals wait
            // until the loop ends.
            lock (AllUser)
            {
                foreach (SocketServerOneTcpUser TempUser in AllUser)
                {
                    TempUser.Send( Command);
                }
            }
        }
        /// <summary>
        /// 取得 Localhost 的主機名稱
        /// </summary>
        /// <returns></returns>
        public string GetLocalHostname()
        {
            string hostName = Dns.GetHostName();
            return hostName;
        }
        public string GetLocalIP()
        {
            IPAddress[] localIP = null;
            localIP = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            // First address the resolver returns, of any family.
            return localIP[0].ToString();
        }
        //==============================================================================


    }
    public class SocketServerOneTcpUser  //提供測試手動模式
    {
        /// <summary>
        /// Static and shared by every user, so concurrent clients overwrite each other's last text.
        /// </summary>
        public static string Getsb = null;
        /// <summary>
        /// Shared by all users and by SocketServer: set on accept, cleared on an empty list or a
        /// failed send start.
        /// </summary>
        public static bool ConnectCorrect = false;
        public static bool UIRestart = false;
        private Socket MySocket = null;
        private byte[] ByteData = new byte[1024];

        public SocketServerOneTcpUser(Socket InSocket)
        {
            MySocket = InSocket;
            MySocket.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), MySocket);
        }
        /// <summary>
        /// 觸發RemoteSocketServer.cs中的ReceiveDataEvent附加掛接的SocketServerOneTcpUser_ReceiveDataEvent方法
        /// </summary>
        public event ReceiveDataDelagte ReceiveDataEvent;

        /// <summary>
        /// 觸發RemoteSocketServer.cs中的RemoveMeEvent附加掛接的TempUser_RemoveMeEvent方法
        /// </summary>
        public event RemoveMeDelagte RemoveMeEvent;

        //===============================================================================

        /// <summary>
        /// 接收來自Client傳送過來的資訊來源
        /// </summary>
        /// <param name="ar"></param>
        private void OnReceive(IAsyncResult ar)
        {
            try
            {
                // The local variable shadows the field with the same socket taken from AsyncState.
                Socket MySocket = (Socket)ar.AsyncState;
                // 收到 0 byte 表示 Client 已關閉連線
                if (MySocket.EndReceive(ar) == 0)
                {
                    MySocket.Close();
                    RemoveMeEvent?.Invoke(this);
                    return;
                }
                // Handlers run before the text is decoded, so they see the raw buffer, and Getsb
                // is still the previous read while they run.
                ReceiveDataEvent?.Invoke(this, ByteData);
                int Gotd = 1024;
                // Text ends at the first zero byte: "Q1" followed by zeros gives Gotd 2 and Getsb
                // "Q1"; a full buffer with no zero keeps all 1024 bytes.
                for (int i = 0; i < 1024; i++)
                {
                    if (ByteData[i] == 0x00)
                    {
                        Gotd = i;
                        break;
                    }
                }
                // 將收到的 byte[] 轉換成 string
                Getsb = Encoding.ASCII.GetString(ByteData, 0, Gotd);

                // 重新初始化接收 Buffer
                ByteData = new byte[1024];
                // 繼續等待下一個傳入的資料
                MySocket.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), MySocket);
            }
            catch (Exception er)
            {
                // Any failure, including a throwing handler, closes this user and asks the server
                // to drop it.
                Console.WriteLine(er.Message);
                MySocket.Close();
                RemoveMeEvent?.Invoke(this); //觸發RemoteSocketServer.cs中的RemoveMeEvent附加掛接的TempUser_RemoveMeEvent方法，移除此類通知的Client
            }
        }
        public void Send(string ComData)
        {
            byte[] Command = new byte[ComData.Length];
            byte[] Enter = new byte[1];
            byte[] tosend = new byte[ComData.Length + 1];
            Command = Encoding.ASCII.GetBytes(ComData);
            Enter[0] = 13;
            for (int i = 0; i < tosend.Length - 1; i++)
            {
                tosend[i] = Command[i];
            }
            tosend[tosend.Length - 1] = Enter[0];

            try
            {
                // The ASCII bytes of ComData are sent as they are, with nothing appended.
                byte[] bySend = new byte[ComData.Length];
                bySend = Encoding.ASCII.GetBytes(ComData);
                MySocket.BeginSend(bySend, 0, bySend.Length, SocketFlags.None, new AsyncCallback(OnSend), MySocket);
            }
            catch
            {
                // A send that cannot start clears the shared flag but leaves this user in the
                // server's list.
                ConnectCorrect = false;
            }
        }
        private void OnSend(IAsyncResult ar)
        {
            try
            {
                Socket MySocket = (Socket)ar.AsyncState;
                MySocket.EndSend(ar);
            }
            catch (Exception err)
            {
                // Errors that complete asynchronously are only written to the console; the flag is
                // not touched.
                Console.Write(err.Message);
            }

        }
        //=====================================================================
    }
}
