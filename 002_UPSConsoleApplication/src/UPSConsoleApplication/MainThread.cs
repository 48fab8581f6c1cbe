/*
 * Declares the state and start-up logic for a service that talks to up to four UPS units over USB
 * or a serial port and exposes data over sockets. The constructor first loads configuration
 * through ReadConfig, then builds four per-unit data objects, names the selected unit, wires the
 * handlers of the shutdown, counting, linker and test-cancel timers while leaving them disabled,
 * and finally opens the device connection through CreateConnection. Once constructed, manage
 * starts the local socket server, then either hosts the remote server or connects as a remote
 * client, and only then arms the poll timer. Most fields here are shared state read and written by
 * timer handlers defined elsewhere in the class.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Management;
using System.IO.Ports;
using System.Timers;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Data.OleDb;
using Newtonsoft.Json;
using CommunicationProtocal;
using ConnectOBJ;
using NetFwTypeLib;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        /// <summary>
        /// Win32 power API import: the first argument picks hibernate (true) or sleep (false) when
        /// the machine is suspended.
        /// </summary>
        [DllImport("Powrprof.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool SetSuspendState(bool hiberate, bool forceCritical, bool disableWakeEvent);

        #region Variable Declaration List

        #region General Variable

        private string PrePath = "";
        private string ConfigPath = "\\config.co";
        private JBus MyJBus = new JBus();

        #endregion

        #region TimeInit Variable
        private System.Timers.Timer PollTimer = new System.Timers.Timer();
        protected long LastAddBaseTime;
        protected int M_AddBaseTime = 1;

        #endregion

        #region Check Variable Init
        private int EventTrig = 0;
        private bool datalogonoff = true;
        private bool TestStatus = false;
        private bool BatteryDischargeTestStatus = false;
        /// <summary>
        /// One-based unit number; CreateConnection subtracts one to pick the ConfigData row, and
        /// the constructor only assigns MachineName for values 1 to 4.
        /// </summary>
        private int MachineIndex = 1;
        private StageName stage = StageName.TestCon;
        private int ErrorCount = 0;
        private int ConnectErrorCount = 0;
        private int[] DBTimeIndex = { 1, 5, 10, 30, 60, 120 };

        private string[,] ScheduleArray = new string[100, 9];
        private bool RunSchedule = false;
        private string ScheduleCommand = "";
        private int MinuteSchedule = -1;

        #endregion

        #region Acpi&Hiberate Variable Init
        private bool acpiSwitch = false;
        private bool hiberateSwitch = false;

        protected DeviceClass ConnOBJ;
        #endregion

        #region Machine Data Variable
        /// <summary>
        /// One data object per unit slot, created in the constructor with indices 0 to 3; the
        /// four-row Multi arrays and the four-entry EventDiscon and EventCon arrays follow the same
        /// slot count.
        /// </summary>
        protected DataOBJ.UPSDataType MachineData0;
        protected DataOBJ.UPSDataType MachineData1;
        protected DataOBJ.UPSDataType MachineData2;
        protected DataOBJ.UPSDataType MachineData3;
        #endregion

        #region Event Variable
        private byte[] EventString1 = new byte[8];
        private byte[] EventString2 = new byte[8];

        private byte[] MultiEventString11 = new byte[8];
        private byte[] MultiEventString21 = new byte[8];
        private byte[] MultiEventString31 = new byte[8];
        private byte[] MultiEventString41 = new byte[8];

        private bool[] EventDiscon = new bool[4];
        private bool[] EventCon = new bool[4];
        private bool EventOverLoad = false;
        #endregion

        #region Config Variable
        private string[] AllSettingData;
        private string MachineCount;
        private string MachineName;
        /// <summary>
        /// Has no initializer, so it must be filled before CreateConnection dereferences it at the
        /// end of the constructor.
        /// </summary>
        private string[,] ConfigData;
        #endregion

        #region UPS Management Variable
        private bool UPSControl = true;
        private bool IsOnceBatteryCapacityLow = false;
        #endregion

        #region Check Thread Variable
        private bool IsOnceThreads = true;
        #endregion

        #region Log Variable
        private string tempErrorDataStr = "";
        #endregion

        #region NetVariable
        private bool remoteRecive = true;
        private Net.RemoteClient NetSocketClient = new Net.RemoteClient();
        private Net.SocketServer Socket;
        private Net.RemoteServer NetSocketServer;
        private string NetString = "";
        private string RemoteIP = "";
        #endregion

        #region hub
        private DataHub Hub = new DataHub();
        #endregion


        private bool[] ConnectStatus;

        private byte[] SendCommandBytes;

        #region Receive Data Variable

        private bool ReciveF = false;

        private int PollState = 1;
        private int Q1RepeatCount = 1;
        private string tmpSTime = "";
        private string tmpRTime = "";

        #endregion

        #region Time Variable


        private bool inPFTimer = false;
        private bool inBatLTimer = false;


        private string UPSSingleMinute = "";
        private string sendUPSSingleCmd = "";
        private bool inUPSSingleTimer = false;
        private bool inUPSMultiTimer = false;
        private string UPSMultiMinute = "";
        private int UPSMultiNum = 0;
        private string sendUPSMultiCmd = "";

        private int SetCap = 0;
        private bool inSingleCapCountTimer = false;
        private bool inMultiCapCountTimer = false;

        private string OSShutBatLowCapMin = "";
        private string OSShutBatLowCapCmd = "";

        private int downcount = 0;

        #endregion

        #region Command Variable

        /// <summary>
        /// Queue&lt;T&gt; does no locking of its own, and System.Timers.Timer raises Elapsed on
        /// thread-pool threads, so any handlers sharing these queues can run at the same time.
        /// </summary>
        private System.Collections.Generic.Queue<string> CommandQueue = new System.Collections.Generic.Queue<string>();
        private System.Collections.Generic.Queue<string> shutdownQueue = new System.Collections.Generic.Queue<string>();

        #endregion

        #region OSShutdown Variable

        private bool CheckOSShutdownStage = false;

        #endregion

        #region Counter run time

        /// <summary>
        /// Every handler is attached in the constructor with the timer disabled; only the
        /// power-off, linker and test-cancel timers get an interval there, and the rest keep the
        /// 100 ms default unless it is set later.
        /// </summary>
        private System.Timers.Timer OSShutdownBatteryLowTimer = new System.Timers.Timer();
        private System.Timers.Timer OSShutdownPowerFailueTimer = new System.Timers.Timer();
        private System.Timers.Timer OSShutdownPowerOffTimer = new System.Timers.Timer();
        private System.Timers.Timer OSShutdownLinker = new System.Timers.Timer();
        private System.Timers.Timer OSShutdownBatteryCapLowTimer = new System.Timers.Timer();
        private System.Timers.Timer SingleBatteryCapLowCountTimer = new System.Timers.Timer();
        private System.Timers.Timer MultiBatteryCapLowCountTimer = new System.Timers.Timer();
        private System.Timers.Timer UPSShutdownSingleTimer = new System.Timers.Timer();
        private System.Timers.Timer UPSShutdownMultiTimer = new System.Timers.Timer();


        #endregion

        #region TestCancel timer
        private bool TestCancelChecker = false;
        private System.Timers.Timer TestCancelTimer = new System.Timers.Timer();
        #endregion

        #region Limit Variable
        private bool setLimit = false;
        private int setCount = 0;
        private int[] DBLimitIndex = { 50000, 100, 500, 1000, 3000, 5000 };

        #endregion

        #region Q1 Data Variable
        /// <summary>
        /// Single-unit Q1 values: 7 numeric readings plus 8 flag strings, which is why ChangeCount
        /// has 7 + 8 = 15 counters, one per value.
        /// </summary>
        private float[] Q1dataBuffer = new float[7];
        private float[] Q1dataToUIBuffer = new float[7];
        private string[] Q1FlagBuffer = new string[8];
        private string[] Q1FlagToUIBuffer = new string[8];
        private float[] Q1NewData = new float[7];
        private float[] Q1NewToUIData = new float[7];
        private string[] Q1NewFlag = new string[8];
        private string[] Q1NewToUIFlag = new string[8];
        private int[] ChangeCount = new int[15];
        private int[] ToUIChangeCount = new int[15];

        #endregion

        #region Q1 Multi Data Variable
        /// <summary>
        /// Multi-unit versions of the Q1 buffers with one row per slot (4 x 7 numbers, 4 x 8 flags,
        /// 4 x 15 counters), while the New arrays stay one-dimensional, holding a single row at a
        /// time.
        /// </summary>
        private float[,] Q1MultidataBuffer = new float[4, 7];
        private float[,] Q1MultidataToUIBuffer = new float[4, 7];
        private string[,] Q1MultiFlagBuffer = new string[4, 8];
        private string[,] Q1MultiFlagToUIBuffer = new string[4, 8];
        private float[] Q1MultiNewData = new float[7];
        private float[] Q1MultiNewToUIData = new float[7];
        private string[] Q1MultiNewFlag = new string[8];
        private string[] Q1MultiNewToUIFlag = new string[8];
        private int[,] MultiChangeCount = new int[4, 15];
        private int[,] MultiToUIChangeCount = new int[4, 15];
        #endregion

        private int TargetCap = 0;
        private int iUpsType = 0;

        #endregion

        public MainThread()
        {
            // Must come first: CreateConnection, called last, indexes ConfigData by MachineIndex,
            // so both have to be loaded by then.
            ReadConfig();
            MachineData0 = new DataOBJ.UPSDataType(0);
            MachineData1 = new DataOBJ.UPSDataType(1);
            MachineData2 = new DataOBJ.UPSDataType(2);
            MachineData3 = new DataOBJ.UPSDataType(3);

            // MachineIndex keeps its field default of 1 unless ReadConfig changes it; outside 1 to
            // 4 this chain leaves MachineName untouched.
            if (MachineIndex == 1)
            {
                MachineName = "Machine1";
            }
            else if (MachineIndex == 2)
            {
                MachineName = "Machine2";
            }
            else if (MachineIndex == 3)
            {
                MachineName = "Machine3";
            }
            else if (MachineIndex == 4)
            {
                MachineName = "Machine4";
            }

            OSShutdownBatteryLowTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownBatteryLowTimer_Tick);
            OSShutdownBatteryLowTimer.Enabled = false;

            OSShutdownPowerFailueTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownPowerFailueTimer_Tick);
            OSShutdownPowerFailueTimer.Enabled = false;

            OSShutdownBatteryCapLowTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownBatteryCapLowTimer_Tick);
            OSShutdownBatteryCapLowTimer.Enabled = false;

            SingleBatteryCapLowCountTimer.Elapsed += new System.Timers.ElapsedEventHandler(SingleBatteryCapLowCountTimer_Tick);
            SingleBatteryCapLowCountTimer.Enabled = false;

            MultiBatteryCapLowCountTimer.Elapsed += new System.Timers.ElapsedEventHandler(MultiBatteryCapLowCountTimer_Tick);
            MultiBatteryCapLowCountTimer.Enabled = false;

            UPSShutdownSingleTimer.Elapsed += new System.Timers.ElapsedEventHandler(UPSShutdownSingleTimer_Tick);
            UPSShutdownSingleTimer.Enabled = false;

            UPSShutdownMultiTimer.Elapsed += new System.Timers.ElapsedEventHandler(UPSShutdownMultiTimer_Tick);
            UPSShutdownMultiTimer.Enabled = false;

            OSShutdownPowerOffTimer.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownPowerOffTimer_Tick);
            // AutoReset keeps its default of true, so once enabled this handler runs every second
            // until disabled.
            OSShutdownPowerOffTimer.Interval = 1000;
            OSShutdownPowerOffTimer.Enabled = false;
            #region 判斷伺服器是否有連線
            OSShutdownLinker.Elapsed += new System.Timers.ElapsedEventHandler(OSShutdownLinker_Tick);
            // Fires once a minute, repeatedly, after it is enabled.
            OSShutdownLinker.Interval = 60000;
            OSShutdownLinker.Enabled = false;
            OSShutdownLinker.AutoReset = true;
            #endregion

            TestCancelTimer.Elapsed += new System.Timers.ElapsedEventHandler(TestCancelTimer_Tick);
            // Repeats every 10 seconds once enabled.
            TestCancelTimer.Interval = 10000;
            TestCancelTimer.Enabled = false;
            TestCancelTimer.AutoReset = true;

            // Runs after all timers are wired, so a connect event raised while the connection is
            // being built finds the handlers in place.
            CreateConnection();
        }

        /// <summary>
        /// 依設定建立目前機器的連線物件 (USB 或序列埠); 建構時與一般設定變更時使用
        /// </summary>
        private void CreateConnection()
        {
            // An empty port entry falls back to "Com1" and is written back into ConfigData, so
            // later reads of that row also see "Com1"; for example row ["", "", "", "", "9600"]
            // ends up as RS232("Com1", 9600).
            if (ConfigData[MachineIndex - 1, 2] == "")
            {
                ConfigData[MachineIndex - 1, 2] = "Com1";
            }
            // Only the exact, case-sensitive string "USB" selects USB; any other value is taken as
            // a serial port name.
            if (ConfigData[MachineIndex - 1, 2] == "USB")
            {
                USBCLASS usbConnection = new USBCLASS(0, 1);    //設定USB連接埠，並監控前端USB切換
                // Both branches hook the same HaveConnect handler, so connect events arrive the
                // same way whichever transport is chosen.
                usbConnection.ConnectEventHappen += new ConnectEvent(HaveConnect);
                // ConnOBJ is typed as DeviceClass, so both USBCLASS and RS232 must derive from it
                // for these assignments to compile; the rest of the class uses the connection only
                // through that base type.
                ConnOBJ = usbConnection;
            }
            else
            {
                // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException
                // above 32767, which would abort construction; a null entry converts to 0.
                RS232 serialConnection = new RS232(ConfigData[MachineIndex - 1, 2], Convert.ToInt16(ConfigData[MachineIndex - 1, 4]));
                serialConnection.ConnectEventHappen += new ConnectEvent(HaveConnect);
                ConnOBJ = serialConnection;
            }
        }
        public void manage()
        { 

            // The local socket server is started whatever the role chosen below.
            Socket = new Net.SocketServer();
            Socket.ReceiveDataEvent +=new Net.ReceiveDataDelagte(Socket_ReceiveDataEvent);
            Socket.StartService();

            // Created in both cases, but only started and subscribed when this host is the server.
            NetSocketServer = new Net.RemoteServer();
            // AllSettingData has no initializer and must already hold at least one entry; the
            // loopback address in its first entry makes this instance the remote server, and any
            // other value makes it a client that connects out.
            if (AllSettingData[0] == "127.0.0.1")
            {
                NetSocketServer.RemoteReceiveDataEvent += new Net.RemoteReceiveDataDelagte(NetSocketServer_RemoteReceiveDataEvent);
                NetSocketServer.StartService();
            }
            else
            {
                NetSocketClient.RemoteClientReceiveDataEvent += new Net.RemoteClientReceiveDataDelagte(NetSocketClient_RemoteClientReceiveDataEvent);
                NetSocketClient.Connect();
            }

            

            // PollTimer is started last, after every socket link is set up, so its first tick finds them
            // in place. With AutoReset false it fires once, 600 ms from here, and fires again only
            // if re-enabled.
            PollTimer.Interval = 600;
            PollTimer.Elapsed += new System.Timers.ElapsedEventHandler(PollTimer_Tick);
            PollTimer.Enabled = true;
            PollTimer.AutoReset = false;
        }

        #region 自主服務區
        private void NetSocketServer_RemoteReceiveDataEvent(Net.RemoteServerOneTcpUser TcpUser, byte[] Data)
        {
        }

        private void NetSocketClient_RemoteClientReceiveDataEvent(Net.RemoteClient MySocket, byte[] Data)
        {
        }

        private void Socket_ReceiveDataEvent(Net.SocketServerOneTcpUser TcpUser, byte[] Data)
        {
        }
        #endregion

    }
}
