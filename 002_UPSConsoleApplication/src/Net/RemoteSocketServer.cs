/*
 * Runs a TCP link on port 8002 in both directions. RemoteServer listens on every IPv4 interface,
 * wraps each accepted socket in a RemoteServerOneTcpUser and keeps it in a locked list.
 * RemoteClient dials a server whose IP comes from the first line of an encrypted config file. Each
 * user object keeps one 1024-byte read pending, raises its data event per read and raises its
 * remove event when the peer closes or a read fails, and the server then drops it from the list.
 * The static NetClientCon flag is shared by every user: each accept sets it, and it is cleared
 * when the list empties. The client keeps liveness in ConState, which is cleared by a closed read,
 * a failed read or a timer that sees six 1.5 s ticks (about 9 s) with no data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Threading;
using System.Management;

namespace Net
{
    /// <summary>
    /// Accepts any number of clients and broadcasts commands to all of them; ServerSocket only
    /// exists after StartService, so StopService must not run before it.
    /// </summary>
    public class RemoteServer
    {
        public Socket ServerSocket;

        /// <summary>
        /// Raised again for every chunk any client sends; RemoteWinSockReceiveEvent invokes it
        /// without a null check, so a handler must be attached before clients send data, otherwise
        /// that user's read fails and the user is removed.
        /// </summary>
        public event RemoteReceiveDataDelagte RemoteReceiveDataEvent;
        #region Set Connect Port
        /// <summary>
        /// Must equal the port RemoteClient dials, also 8002, for the two ends to meet.
        /// </summary>
        private int MyPort = 8002;
        #endregion

        /// <summary>
        /// Touched by the accept callback, the remove callback and ServerSendCommand, which can run
        /// on different threads, so every access goes through lock(AllUser).
        /// </summary>
        List<RemoteServerOneTcpUser> AllUser = new List<RemoteServerOneTcpUser>();

        /// <summary>
        /// 啟動Socket服務，開啟一個通訊埠提供連線
        /// </summary>
        /// <returns></returns>
        public bool StartService()
        {
            try
            {
                // IPv4 only; IPAddress.Any on the next line binds the port on all local
                // interfaces.
                ServerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint EPoint = new IPEndPoint(IPAddress.Any, MyPort);
                ServerSocket.Bind(EPoint);
                // Up to 128 connections may wait in the backlog before OnAccept takes them.
                ServerSocket.Listen(128);
                // Only one accept is outstanding at a time; OnAccept posts the next one itself,
                // which keeps the loop running until the listener is closed.
                ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);
            }
            catch (SocketException se)
            {
                // Reached when Bind or Listen fails, for example when port 8002 is already taken;
                // no accept is pending and only SocketException is caught here.
                return false;
            }
            return true;
        }
        public void StopService()
        {
            // Only the listener is closed; users already connected keep their own sockets, and the
            // pending accept's callback then fails in OnAccept, whose catch does not re-arm for a
            // disposed socket.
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
                // The constructor already posts the first read, so the two handlers attached below
                // only see reads that complete after they are attached.
                RemoteServerOneTcpUser TempUser = new RemoteServerOneTcpUser(ConnectedSocket);   //該處理物件產生
                TempUser.RemoteReceiveDataEvent += RemoteWinSockReceiveEvent;        //該Client的資料會一併的收到屬於上一層的身上
                TempUser.RemoteRemoveMeEvent += TempUser_RemoteRemoveMeEvent;
                lock (AllUser) AllUser.Add(TempUser);                   //置入陣列中
                // Re-armed before the flag and console write so a new client can be accepted as
                // soon as possible.
                ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);  //準備讓別人連接上來
                // Static, so it reports that at least one client has connected, not which one.
                RemoteServerOneTcpUser.NetClientCon = true;                 //表示連線正確
                Console.Write("User Connected.");
            }
            catch (Exception e)
            {
                // ShowLog has an empty body, so the message is dropped and only the re-arm below
                // has an effect.
                ShowLog(e.Message);
                // 接受失敗時仍準備下一個連線；服務已停止 (ServerSocket 已關閉) 時不再接受
                if (!(e is ObjectDisposedException)) ServerSocket.BeginAccept(new AsyncCallback(OnAccept), null);
            }
        }

        /// <summary>
        /// Runs on the leaving user's receive thread; removing a user that is not in the list
        /// changes nothing, and NetClientCon goes false only when the last user is gone.
        /// </summary>
        private void TempUser_RemoteRemoveMeEvent(RemoteServerOneTcpUser TcpUser)
        {
            lock (AllUser)
            {
                AllUser.Remove(TcpUser);
                if (AllUser.Count == 0)
                {
                    RemoteServerOneTcpUser.NetClientCon = false;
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
        /// <param name="RemoteTcpUser"></param>
        /// <param name="Data"></param>
        private void RemoteWinSockReceiveEvent(RemoteServerOneTcpUser RemoteTcpUser, byte[] Data)
        {
            // Passes the user's whole 1024-byte buffer through unchanged; the byte count of the
            // read is not forwarded.
            RemoteReceiveDataEvent(RemoteTcpUser, Data);
        }
        /// <summary>
        /// ServerSocket的送訊出口
        /// </summary>
        /// <param name="Command"></param>
        public void ServerSendCommand(string Command)
        {
            // The lock is held for the whole broadcast, so accepts and removals wait until every
            // user's BeginSend has been started; sends do not wait for the data to go out.
            lock (AllUser)
            {
                foreach (RemoteServerOneTcpUser TempUser in AllUser)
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
            // Returns whichever address the resolver lists first, with no filtering by address
            // family; an empty list would throw.
            return localIP[0].ToString();
        }
        //==============================================================================
    }
    //
    public class RemoteServerOneTcpUser  //遠端連線
    {
        public static bool RemoteServerRestart = false;
        Socket MySocket = null;
        /// <summary>
        /// Replaced by a fresh array after each read, so subscribers that keep the array they were
        /// given are not overwritten by the next read.
        /// </summary>
        byte[] ByteData = new byte[1024];
        public RemoteServerOneTcpUser(Socket InSocket)
        {
            MySocket = InSocket;
            // The socket is passed as state, but OnReceive works with the MySocket field, which
            // holds the same socket.
            MySocket.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), MySocket);
        }
        /// <summary>
        /// 觸發RemoteSocketServer.cs中的RemoteReceiveDataEvent附加掛接的RemoteSocketServerOneTcpUser_RemoteReceiveDataEvent方法
        /// </summary>
        public event RemoteReceiveDataDelagte RemoteReceiveDataEvent;

        /// <summary>
        /// 觸發RemoteSocketServer.cs中的RemoteRemoveMeEvent附加掛接的RemoteTempUser_RemoteRemoveMeEvent方法
        /// </summary>
        public event RemoteRemoveMeDelagte RemoteRemoveMeEvent;

        //===============================================================================

        /// <summary>
        /// 接收來自Client傳送過來的資訊來源
        /// </summary>
        /// <param name="ar"></param>
        private void OnReceive(IAsyncResult ar)
        {
            try
            {
                // 收到 0 byte 表示 Client 已關閉連線
                if (MySocket.EndReceive(ar) == 0)
                {
                    // A zero-byte read is the peer's orderly close; the socket is closed before
                    // the server is told to forget this user.
                    MySocket.Close();
                    RemoteRemoveMeEvent?.Invoke(this);
                    return;
                }
                // Subscribers get the full array, not the byte count; after a 5-byte read, bytes 5
                // to 1023 are zero only because the buffer is newly allocated for each read.
                RemoteReceiveDataEvent?.Invoke(this, ByteData);

                // 重新初始化接收 Buffer
                ByteData = new byte[1024];
                // 繼續等待下一個傳入的資料
                MySocket.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), MySocket);
            }
            catch (Exception er)
            {
                // Any failure, including a reset connection or a throwing subscriber, ends this
                // user: the socket is closed and no new read is posted.
                Console.WriteLine(er.Message);
                MySocket.Close();
                RemoteRemoveMeEvent?.Invoke(this); //觸發RemoteSocketServer.cs中的RemoteRemoveMeEvent附加掛接的RemoteTempUser_RemoteRemoveMeEvent方法，移除此類通知的Client
            }
        }
        public void Send(string ComData)
        {
            byte[] romeob = new byte[ComData.Length];
            // Encoding.ASCII turns each non-ASCII character into '?', so the byte count always
            // equals the string length.
            romeob = Encoding.ASCII.GetBytes(ComData);
            MySocket.BeginSend(romeob, 0, romeob.Length, SocketFlags.None, new AsyncCallback(OnSend), MySocket);
        }
        private void OnSend(IAsyncResult ar)
        {
            try
            {
                // The socket comes from AsyncState, which Send set to the same socket as the
                // field.
                Socket MySocket = (Socket)ar.AsyncState;
                MySocket.EndSend(ar);
            }
            catch (Exception err)
            {
                Console.Write(err.Message);
                ByteData = new byte[1024];
            }

        }
        /// <summary>
        /// Static flag shared by all users, set and cleared only by RemoteServer in this code.
        /// </summary>
        public static bool NetClientCon = false;
        /// <summary>
        /// Checks column 0 of rows 0 to 4 for the exact text "True" and returns false at the first
        /// match; it returns true only when none of the five matches. For example,
        /// {"False","False","True",...} gives false and five "False" give true; fewer than five
        /// rows throws IndexOutOfRangeException.
        /// </summary>
        public bool NoRemoteClient(string[,] TestRemote)
        {
            //判斷是否有遠端監視程式登入WIN SERVER SERVICE
            bool NoRemote = false;
            for(int i = 0; i < 5; i++)
            {
                if (TestRemote[i, 0] == "True")
                {
                    NoRemote = false;
                    break;
                }
                else  NoRemote = true;
            }
            return NoRemote;
        }
    }

    /// <summary>
    /// Connects out to a RemoteServer on port 8002, keeps the latest received text in
    /// remoteClientData and tracks liveness in ConState.
    /// </summary>
    public class RemoteClient
    {
        private string path = "";
        /// <summary>
        /// The initial 15-slot array is replaced by however many lines the config file holds.
        /// </summary>
        private string[] SetArray = new string[15];
        /// <summary>
        /// Created at construction so DisConnect has a socket to close even before the first
        /// Connect; each Connect replaces it.
        /// </summary>
        public Socket SocketObj = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private byte[] ByteData = new byte[1024];
        private IPAddress IPAddr;
        private IPEndPoint ConIPEndPoint;

        public bool ConState = false;//連線狀態
        /// <summary>
        /// Static, so every RemoteClient shares it; it holds the last decoded reply or the
        /// disconnect text set by DisConnect and ConnectCallBack.
        /// </summary>
        public static string remoteClientData = "";
        //------------------------
        private int MyPort = 8002;
        //-------------------------
        public event RemoteClientReceiveDataDelagte RemoteClientReceiveDataEvent;
        //--------------------------
        private Timer SocketTimeOut;
        /// <summary>
        /// Cleared by every completed read and raised by each timer tick; SocketTimeOutCheck gives
        /// up once it passes 5.
        /// </summary>
        private int SocketTimetOutCount = 0;
        /// <summary>
        /// 開TCP socket 與伺服端連線
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            // Reading and decrypting the file happen outside the try, so a missing file or a bad
            // decryption propagates to the caller instead of returning false.
            path = SearchPath() + "\\config.co";
            SetArray = File.ReadAllLines(path);
            SetArray = Encryption.AES.DecryptStringArray(SetArray, Encryption.AES.EncryptionKey.UPSmonitoring); //設定值進來先進行解密
            try
            {
                // Closes any earlier socket and resets ConState before a new socket is made.
                DisConnect();
                // A first config line that is not an IP address throws FormatException, which the
                // catch below turns into false.
                IPAddr = IPAddress.Parse(SetArray[0]);//指定要連接的伺服器IP位置 
                ConIPEndPoint = new IPEndPoint(IPAddr, MyPort);
                SocketObj = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                SocketObj.Blocking = false;
                SocketObj.BeginConnect(ConIPEndPoint, new AsyncCallback(ConnectCallBack), SocketObj);
                // Connected is sampled after a fixed 200 ms; a connection that completes later
                // still runs ConnectCallBack, which sets ConState and starts reading, but this
                // call has already returned false.
                Thread.Sleep(200);
                ConState = SocketObj.Connected;
                // ConnectCallBack may have started the timer already: that one is stopped first
                if (ConState) { SocketTimeOut?.Dispose(); SocketTimeOut = new Timer(new TimerCallback(SocketTimeOutCheck), null, 1500, 1500); } //socket連線timeout狀態
                return ConState;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// 非Blocking模式下Connect有回應時呼叫此方法
        /// </summary>
        /// <param name="ar"></param>
        private void ConnectCallBack(IAsyncResult ar)
        {
            try
            {
                // Throws when the connection is refused or times out, which sends control to the
                // catch and marks the link as down.
                SocketObj.EndConnect(ar);
                ConState = SocketObj.Connected;
                // No state is passed; OnReceive reads through the SocketObj field, so SocketObj
                // must not be swapped while a read is pending.
                SocketObj.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
                // First tick after 1.5 s, then every 1.5 s; Connect may replace this timer right
                // after.
                if (ConState) SocketTimeOut = new Timer(new TimerCallback(SocketTimeOutCheck), null, 1500, 1500); //socket連線timeout狀態
            }
            catch
            {
                remoteClientData = "Remote Server Disconnect";
                ConState = false;
            }
        }
        /// <summary>
        /// 斷開TCP socket 與伺服端連線
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            try
            {
                remoteClientData = "Remote Server Disconnect";
                ConState = false;
                if (SocketObj != null)
                {
                    // Closing fails any pending read, whose OnReceive then disposes the timer and
                    // clears ConState again.
                    SocketObj.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 接收指令傳至UPS
        /// </summary>
        /// <param name="Command"></param>
        public void ClientSendCommand(string ComData)
        {
            // When not connected, the command is dropped without notice.
            if (SocketObj.Connected)
            {
                byte[] Command = new byte[ComData.Length];
                Command = Encoding.ASCII.GetBytes(ComData);
                SocketObj.BeginSend(Command, 0, Command.Length, SocketFlags.None, new AsyncCallback(OnSend), null);
            }
        }
        private void OnSend(IAsyncResult ar)
        {
            try
            {
                // Send failures are ignored; a broken link is detected by OnReceive or the timeout
                // timer instead.
                SocketObj.EndSend(ar);
            }
            catch (Exception)
            {
                

            }

        }

        private void OnReceive(IAsyncResult ar)
        {
            try
            {

                // Any completed read, even a close, counts as activity for the timeout check.
                SocketTimetOutCount = 0;
                // 收到 0 byte 表示 Server 已關閉連線
                if (SocketObj.EndReceive(ar) == 0)
                {
                    if (SocketTimeOut != null) SocketTimeOut.Dispose();
                    ConState = false;
                    return;
                }
                // Handlers get the full 1024-byte array, as on the server side.
                if (RemoteClientReceiveDataEvent != null) RemoteClientReceiveDataEvent(this, ByteData);
                int Gotd = 1024;
                // Finds the first zero byte to get the text length: a read of "OK" leaves
                // 'O','K',0,... so Gotd is 2 and the text is "OK"; a buffer with no zero keeps all
                // 1024 bytes.
                for (int i = 0; i < 1024; i++)
                {
                    if (ByteData[i] == 0x00)
                    {
                        Gotd = i;
                        break;
                    }
                }
                // 將收到的 byte[] 轉換成 string
                remoteClientData = Encoding.ASCII.GetString(ByteData, 0, Gotd);

                // 重新初始化接收 Buffer
                ByteData = new byte[1024];
                // 繼續等待下一個傳入的資料
                SocketObj.BeginReceive(ByteData, 0, ByteData.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
            }
            catch (Exception)
            {

                if (SocketTimeOut != null) SocketTimeOut.Dispose();
                ConState = false;
            }
        }

        //-----------------------------
        private string SearchPath()
        {
            // Finds the program folder from a registry value holding a file path and strips the
            // file name, so "C:\Dir\app.exe" gives "C:\Dir"; any failure falls back to a fixed
            // folder under Program Files.
            string pf = "";
            try
            {
                RegistryKey GetPathAddress;

                // NT 6.0 and 5.2 read the machine Run key, using the 32-bit view under Wow6432Node
                // on a 64-bit CPU; XP reads the plain Run key; everything else GetOSVersion
                // reports as "Other", including 6.1 and later, reads the application's own key
                // under SOFTWARE.
                if (GetOSVersion() == "Vista/Win2008Server" || GetOSVersion() == "Win2003")
                {

                    // Distinguish64or32System returns an empty string on failure, which selects
                    // the non-Wow6432Node path.
                    if (Distinguish64or32System() == "64")
                    {
                        GetPathAddress = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run");
                    }
                    else
                    {
                        GetPathAddress = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                    }
                }
                else if (GetOSVersion() == "WinXP")
                {
                    GetPathAddress = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
                }
                else
                {
                    GetPathAddress = Registry.LocalMachine.OpenSubKey("SOFTWARE\\FENRITIX");
                }

                // A missing key or value gives null here, and the NullReferenceException lands in
                // the catch and the default folder.
                string Getpath = (string)GetPathAddress.GetValue("FENRITIX");

                // A path with no backslash gives -1, so Substring throws and the default folder is
                // used.
                int index = Getpath.LastIndexOf("\\");

                pf = Getpath.Substring(0, index);
                return pf;
            }
            catch
            {
                pf = @"C:\Program Files\FENRITIX";
                return pf;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 1.5 s; on the sixth tick with no read in between
        /// (about 9 s) it stops the timer and clears ConState but does not close the socket.
        /// </summary>
        private void SocketTimeOutCheck(object state)
        {
            SocketTimetOutCount++;
            if (SocketTimetOutCount > 5)
            {
                if (SocketTimeOut != null) SocketTimeOut.Dispose();
                if (ConState) ConState = false;
            }
        }

        /// <summary>
        /// Asks WMI for each processor's AddressWidth and keeps the value from the last one, such
        /// as "64"; it returns an empty string when no processor is listed or the query fails.
        /// </summary>
        public string Distinguish64or32System()
        {

            try
            {
                string returnValue = string.Empty;

                // 連接管理物件
                ConnectionOptions oConn = new ConnectionOptions();

                // 利用 ManagementScope 類別進行連線
                ManagementScope oMs = new ManagementScope("\\\\localhost", oConn);

                //查詢物件
                ObjectQuery oQuery = new ObjectQuery("select AddressWidth from Win32_Processor");
                //管理物件搜尋
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                ManagementObjectCollection oReturnCollection = oSearcher.Get();

                foreach (ManagementObject oReturn in oReturnCollection)
                {
                    returnValue = oReturn["AddressWidth"].ToString();
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return string.Empty; ;
            }
        }


        public string GetOSVersion()
        {

            // Maps 5.1 to "WinXP", 5.2 to "Win2003" and 6.0 to "Vista/Win2008Server"; every other
            // version, such as 5.0 or 6.1, falls through to "Other".
            switch (System.Environment.OSVersion.Version.Major)
            {

                case 5:
                    switch (System.Environment.OSVersion.Version.Minor)
                    {
                        case 1:
                            return "WinXP";

                        case 2:
                            return "Win2003";
                    }
                    break;

                case 6:
                    switch (System.Environment.OSVersion.Version.Minor)
                    {

                        case 0:
                            return "Vista/Win2008Server";
                    }
                    break;
            }


            return "Other";
        }
    }


}
