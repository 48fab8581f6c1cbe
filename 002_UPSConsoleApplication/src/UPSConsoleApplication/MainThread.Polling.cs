/*
 * Runs one polling step per timer tick for up to four UPS units, numbered by the 1-based
 * MachineIndex. First it handles one-shot requests left in the shared socket string Getsb,
 * restarts the remote server on request, starts the daily maintenance thread and runs the
 * per-minute schedule check. When setting 0 is the loopback address, a stage machine tests the
 * link, sends a poll, user or scheduled command, and parses the reply. Otherwise the method
 * consumes lines relayed by a remote client. Parsed Q1 status characters are compared with stored
 * snapshots, and each change becomes event-bank entries, email and SMS alerts, and OS or UPS
 * shutdown timers. State between ticks lives in fields such as stage, PollState, ErrorCount, the
 * snapshot arrays and the inPFTimer, inBatLTimer and capacity flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Timers;
using System.Data;
using System.Data.OleDb;
using System.ServiceProcess;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        /// <summary>
        /// Timer callback that holds the whole polling cycle. Each call moves the stage machine at
        /// most one step, so a Q1 poll and its reply take at least two ticks: SendByte writes the
        /// request and a later ReceiveByte reads what ConnOBJ collected. The one-second sleeps and
        /// the mail or SMS sends inside it lengthen the gap before the next tick, because the timer
        /// stays off for the whole call.
        /// </summary>
        private void PollTimer_Tick(Object sender, EventArgs s)
        {
            // The timer is switched off before any work starts, so a slow tick is not entered
            // again while it runs. The finally block switches it back on after every path: a
            // normal end, a break out of the switch, or an exception.
            PollTimer.Enabled = false;

            // Every exception below is caught and discarded. A short frame, a missing part in a
            // split setting, or text that Convert cannot parse ends the rest of this tick at once.
            // Fields such as stage, ErrorCount and the snapshot arrays keep whatever values they
            // had at that moment.
            try
            {
                // Queued commands are flushed first, so they reach the link ahead of the request
                // this tick may send.
                SendQueuedCommands();

                // Getsb is a string shared with the local socket server, and certain exact texts
                // act as one-shot requests. A general setting change clears the request before
                // changeSetting runs. The stage then returns to TestCon, so the link is tested
                // again under the new settings before any further poll.
                if (Net.SocketServerOneTcpUser.Getsb == "General Setting Change")
                {
                    Net.SocketServerOneTcpUser.Getsb = null;
                    changeSetting();
                    this.stage = StageName.TestCon;
                }
                // A notification setting change only reloads settings through ReadSetting and
                // leaves the poll stage alone. Here the request is cleared after the reload. If
                // the general branch above already ran, Getsb is null and this test is false.
                if ((Net.SocketServerOneTcpUser.Getsb == "SMS Setting Change") ||
                    (Net.SocketServerOneTcpUser.Getsb == "Email Setting Change"))
                {
                    ReadSetting();
                    Net.SocketServerOneTcpUser.Getsb = null;
                }
                // A restart request replaces the remote server object. The old one is stopped if
                // present, and a new one is created. Its receive event is hooked before
                // StartService is called. Clearing the flag afterwards makes the restart happen
                // once for each request.
                if (Net.RemoteServerOneTcpUser.RemoteServerRestart)
                {
                    if (NetSocketServer != null)
                    {
                        NetSocketServer.StopService();
                    }
                    NetSocketServer = new Net.RemoteServer();
                    NetSocketServer.RemoteReceiveDataEvent += new Net.RemoteReceiveDataDelagte(NetSocketServer_RemoteReceiveDataEvent);
                    NetSocketServer.StartService();
                    Net.RemoteServerOneTcpUser.RemoteServerRestart = false;
                }
                // Setting 63 holds the daily maintenance time as HH:mm, parsed with the invariant
                // culture; for example "23:30" gives hour 23 and minute 30. Only the hour and the
                // minute of the result are compared below, so the date that TryParseExact or Parse
                // attaches makes no difference.
                DateTime Seting_M_Event_Time;
                bool isCorrectTime = DateTime.TryParseExact(AllSettingData[63], "HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out Seting_M_Event_Time);
                if (!isCorrectTime)
                {
                    // An empty or malformed setting falls back to 03:00.
                    Seting_M_Event_Time = DateTime.Parse("03:00");
                }
                // The maintenance job may start only during the matching minute and only while
                // IsOnceThreads is true. The flag is cleared before the thread starts, so the many
                // further ticks in that same minute do not start it again. This method never sets
                // the flag back to true.
                if (DateTime.Now.Hour == Seting_M_Event_Time.Hour && DateTime.Now.Minute == Seting_M_Event_Time.Minute && IsOnceThreads == true)
                {
                    IsOnceThreads = false;
                    // DatabaseSchedule runs on its own thread so that this tick is not held up.
                    // The thread is started and never joined here.
                    System.Threading.Thread t2 = new System.Threading.Thread(DatabaseSchedule);
                    t2.Start();
                }

                // MinuteSchedule stores the minute number last handled. ReadSchedule and then
                // CheckSchedule run once whenever the clock minute differs from it, for example at
                // the first tick after 10:14 becomes 10:15. ReadSchedule runs before
                // CheckSchedule, so the check uses a freshly read schedule.
                if (DateTime.Now.Minute != MinuteSchedule)
                {
                    MinuteSchedule = DateTime.Now.Minute;
                    ReadSchedule();
                    CheckSchedule();
                }

                // A value of "1" in setting 1 selects the Format M handling, which keeps one
                // shared pair of status snapshots. Any other value selects Format M+, which keeps
                // a snapshot for each machine index and cycles its own request sequence. The flag
                // is also passed to TestConnect.
                bool ForceChange;
                if (AllSettingData[1] == "1")
                    ForceChange = true;
                else
                    ForceChange = false;
                
                // The loopback address in setting 0 makes this instance poll the units itself
                // through ConnOBJ. Any other address makes it a client that only reads and stores
                // data relayed by another instance; that path is the else branch near the end.
                if (AllSettingData[0] == "127.0.0.1")
                {
                    // stage is the position of the state machine. While replies are good it goes
                    // from TestCon to SendByte, then alternates between SendByte and ReceiveByte.
                    // Repeated failures send it back to TestCon or move polling to the next
                    // machine.
                    switch (this.stage)
                    {
                        // ConfigData is indexed by MachineIndex - 1, so MachineIndex counts from
                        // 1. Column 1 names the protocol; Q1 and JBUS are the values acted on in
                        // this method. Column 1 and column 3 are joined with a comma into the one
                        // string that TestConnect receives.
                        case StageName.TestCon:
                            if (this.ConnOBJ.TestConnect(ConfigData[MachineIndex - 1, 1] + "," + ConfigData[MachineIndex - 1, 3], ForceChange))
                            {
                                // A successful test clears the failure count, so a later outage
                                // again gets three attempts before the machine is left.
                                ConnectErrorCount = 0;

                                this.stage = StageName.SendByte;
                            }
                            else
                            {
                                // Each failed test waits one second inside the tick. The count
                                // must exceed 2, so the third failure in a row drops the link and
                                // moves to the next machine. Failures one and two only sleep and
                                // retry on the next tick.
                                ConnectErrorCount++;

                                System.Threading.Thread.Sleep(1000);

                                if (ConnectErrorCount > 2)
                                {
                                    ConnectErrorCount = 0;
                                    // The link is closed before NextMachine is called, and the
                                    // count was already reset, so the next machine starts with a
                                    // fresh count of three attempts.
                                    DisConnect();
                                    NextMachine();
                                }
                            }
                            break;
                        // In SendByte the request is built by MakeSendByte and handed to
                        // ConnOBJ.SetCommand. For Q1 the bytes are read from SendCommandBytes
                        // afterwards, and for JBUS from MyJBus.GetSendData.
                        case StageName.SendByte:
                            // Q1 has three possible senders in priority order: a pending TestSoft
                            // command from the local socket, then a scheduled command, then the
                            // routine poll. Only the routine poll moves on to ReceiveByte. The
                            // other two leave the stage at SendByte, so the routine poll follows
                            // on a later tick.
                            if (ConfigData[MachineIndex - 1, 1] == "Q1")
                            {
                                string UISendCommandGet = "";
                                // A socket command counts only if it is longer than eight
                                // characters and starts with TestSoft. The command text is
                                // everything from index 9 on, which skips the eight-letter prefix
                                // and one separator character. For example "TestSoft XY" has
                                // length 11 and yields "XY".
                                if ((Net.SocketServerOneTcpUser.Getsb != null)&&(Net.SocketServerOneTcpUser.Getsb != ""))
                                {
                                    if (Net.SocketServerOneTcpUser.Getsb.Length > 8)
                                    {
                                        if (Net.SocketServerOneTcpUser.Getsb.Substring(0, 8) == "TestSoft")
                                        {
                                            UISendCommandGet = Net.SocketServerOneTcpUser.Getsb.Substring(9, Net.SocketServerOneTcpUser.Getsb.Length - 9);
                                            // This case applies to a command whose text starts
                                            // with C and is exactly two characters long (total
                                            // length 11) while MachineData0 reports output voltage
                                            // above zero. If TestStatus is set, event 15 is
                                            // logged, both test flags are cleared and the command
                                            // is still sent. If TestStatus is not set, the command
                                            // is blanked, so MakeSendByte receives an empty
                                            // string. In every other case the command passes
                                            // through unchanged.
                                            if (Net.SocketServerOneTcpUser.Getsb.Substring(9, 1) == "C")
                                            {
                                                if (Net.SocketServerOneTcpUser.Getsb.Length == 11)
                                                {
                                                    if (MachineData0.OutVoltage > 0)
                                                    {
                                                        if (TestStatus)
                                                        {
                                                            MachineData0.AddEventToBank(MachineName, 15);
                                                            BatteryDischargeTestStatus = TestStatus = false;
                                                        }
                                                        else
                                                            UISendCommandGet = "";
                                                    }
                                                }
                                            }
                                            else if (Net.SocketServerOneTcpUser.Getsb.Substring(9, 1) == "T")
                                            {
                                                // For a command starting with T,
                                                // BatteryDischargeTestStatus records whether the
                                                // command is exactly two characters long. In Format
                                                // M, a later test-start change at status position 5
                                                // then logs event 13 instead of 6.
                                                if (Net.SocketServerOneTcpUser.Getsb.Length == 11)
                                                {
                                                    BatteryDischargeTestStatus = true;
                                                }
                                                else
                                                {
                                                    BatteryDischargeTestStatus = false;
                                                }
                                            }
                                            // The TestSoft command goes out in place of a poll.
                                            // Getsb is cleared here and again just below, so each
                                            // socket command is sent only once.
                                            MakeSendByte(ConfigData[MachineIndex - 1, 1], UISendCommandGet);
                                            ConnOBJ.SetCommand(SendCommandBytes, true);
                                            Net.SocketServerOneTcpUser.Getsb = null;
                                        }
                                        else
                                            UISendCommandGet = "";
                                        // Any text in Getsb longer than eight characters is used
                                        // up here, TestSoft or not. Text without that prefix is
                                        // dropped without being sent. Text of eight characters or
                                        // fewer is neither sent nor cleared on this path.
                                        Net.SocketServerOneTcpUser.Getsb = null;
                                    }

                                }
                                else
                                {
                                    // A scheduled command takes the next send slot whenever no
                                    // socket command is pending. RunSchedule and ScheduleCommand
                                    // are reset afterwards, so each scheduled command is sent
                                    // once. The stage stays at SendByte, so no reply to the
                                    // scheduled command is read before the next request goes out.
                                    if (RunSchedule)
                                    {
                                        MakeSendByte(ConfigData[MachineIndex - 1, 1], ScheduleCommand);
                                        ConnOBJ.SetCommand(SendCommandBytes, true);

                                        // TestCancelTimer is switched on only when
                                        // TestCancelChecker is set. Otherwise the scheduled
                                        // command is sent without it.
                                        if (this.TestCancelChecker)
                                        {
                                            this.TestCancelTimer.Enabled = true;
                                        }
                                        RunSchedule = false;
                                        ScheduleCommand = "";
                                    }
                                    else
                                    {
                                        // The routine poll passes an empty command string to
                                        // MakeSendByte. This is the only Q1 send path that moves
                                        // on to ReceiveByte.
                                        MakeSendByte(ConfigData[MachineIndex - 1, 1], UISendCommandGet);
                                        ConnOBJ.SetCommand(SendCommandBytes, true);
                                        this.stage = StageName.ReceiveByte;
                                    }
                                }
                            }
                            else if (ConfigData[MachineIndex - 1, 1] == "JBUS")
                            {
                                // JBUS passes Getsb to MakeSendByte as it is, which may be null,
                                // and sends MyJBus.GetSendData. Getsb is not cleared on this path.
                                MakeSendByte(ConfigData[MachineIndex - 1, 1], Net.SocketServerOneTcpUser.Getsb);
                                ConnOBJ.SetCommand(MyJBus.GetSendData, true);
                                this.stage = StageName.ReceiveByte;
                            }
                            break;
                        // ReceiveByte takes whatever ConnOBJ has collected since the request and
                        // sorts it by length and by marker bytes. Each buffer is sized to the
                        // frame it receives: 47 bytes for a Q1 status frame, 39 for I, 22 for F
                        // and Q5, and 8 for the status characters.
                        case StageName.ReceiveByte:
                            byte[] CheckByte = new byte[47];
                            byte[] i = new byte[39];
                            byte[] f = new byte[22];
                            byte[] Q5 = new byte[22];
                            byte[] b = ConnOBJ.GetReceive();
                            byte[] HeadByte = new byte[8];
                            string NO_G = "", IS_String = "", FS = "", FSMutil = "", CheckByte_G = "";
                            string[] Q5s = new string[10];
                            // NetString_G is always the name of the first configured machine,
                            // ConfigData[0,0]. The Format M alert texts below start with it.
                            string NetString_G = ConfigData[0, 0];
                            // The frame is parsed only when the protocol is Q1 and the read
                            // returned data. A non-Q1 protocol with data and a null read are
                            // handled by the two branches after this block.
                            if (ConfigData[MachineIndex - 1, 1] == "Q1" && b != null)
                            {
                                #region<Format M>
                                // Format M recognises the reply type from the frame's own length
                                // and markers, checked in the order Q1, I, F, Q5. Some tests also
                                // accept a 47-byte buffer, so the marker positions decide the
                                // type. For example, '(' first, a space at 6 and a carriage return
                                // at 46 make the frame Q1 before the Q5 test is reached.
                                if (ForceChange == true)
                                {
                                    // A Q1 frame is exactly 47 bytes: '(' first, a space at index
                                    // 6 and a carriage return (0x0d) at index 46.
                                    if ((b.Length == 47) && (b[0] == 0x28) && (b[6] == 0x20) && (b[46] == 0x0d))
                                    {

                                        for (int count = 0; count < b.Length; count++)
                                        {
                                            CheckByte[count] = b[count];
                                        }

                                        for (int j = 0; j < 8; j++)
                                        {
                                            // Bytes 38 to 45 are the eight status characters, each
                                            // '0' (0x30) or '1' (0x31). Everything below tests
                                            // these characters by position.
                                            HeadByte[j] = CheckByte[38 + j];
                                        }

                                        // The whole frame, carriage return included, is decoded as
                                        // ASCII. Q1NoiseCheck's result feeds Hub.getQ1, the
                                        // machine data and the overload test. Q1ToUI's result is
                                        // the text sent to socket clients.
                                        CheckByte_G = System.Text.Encoding.ASCII.GetString(CheckByte);

                                        NO_G = Q1NoiseCheck(CheckByte_G);
                                        Hub.getQ1(NO_G);
                                        IS_String = Q1ToUI(CheckByte_G);
                                        // MachineIndex 1 to 4 selects the data object MachineData0
                                        // to MachineData3 and the prefix M1 to M4 of the outgoing
                                        // line. Any other index updates neither, and NetString
                                        // keeps its previous value.
                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,Q1Data," + IS_String;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,Q1Data," + IS_String;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,Q1Data," + IS_String;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,Q1Data," + IS_String;
                                        }
                                        // Recipient, sender and account settings are split on
                                        // commas once and reused by every alert below. Setting 24
                                        // holds the SMS provider fields. Setting 25 must split
                                        // into at least two parts, because parts 0 and 1 are both
                                        // passed to SendSMS.
                                        string[] strEmailTo = AllSettingData[8].Split(new char[] { ',' });
                                        string[] strEmailFrom = AllSettingData[9].Split(new char[] { ',' });
                                        string[] strEmailUser = AllSettingData[10].Split(new char[] { ',' });
                                        string[] strSMSISPInfo = AllSettingData[24].Split(new char[] { ',' });
                                        string[] strSMSPhno = AllSettingData[25].Split(new char[] { ',' });
                                        string strSMSGetSettingName = AllSettingData[26];

                                        // Three characters at offset 19 of the checked text are
                                        // read as a whole number, and a value above 105 counts as
                                        // overload. EventOverLoad makes the alert fire on a rising
                                        // edge only. For readings 100, 110, 112, 98, 107, event 8
                                        // and the alerts fire at 110 and again at 107. Text that
                                        // is not a number in the Int16 range throws, which ends
                                        // the tick.
                                        int Odvitemp = System.Convert.ToInt16(NO_G.Substring(19, 3));
                                        if (Odvitemp > 105)
                                        {
                                            if (EventOverLoad == false)
                                            {
                                                EventOverLoad = true;
                                                // The name is chosen from MachineIndex, but the
                                                // event is recorded through MachineData0 whichever
                                                // index raised it.
                                                if (MachineIndex == 1)
                                                    MachineName = "Machine1";
                                                else if (MachineIndex == 2)
                                                    MachineName = "Machine2";
                                                else if (MachineIndex == 3)
                                                    MachineName = "Machine3";
                                                else if (MachineIndex == 4)
                                                    MachineName = "Machine4";

                                                // Event 8 is logged once for each overload edge,
                                                // before the alerts are sent.
                                                MachineData0.AddEventToBank(MachineName, 8);
                                                // EventTrig is set to 10 only when it is 0, so a
                                                // burst of events does not extend the window. The
                                                // save block at the end of ReceiveByte lowers it by
                                                // one on each save. An event therefore opens up to
                                                // ten saves spaced at least one second apart.
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                                #region Emai alert
                                                // Each alert setting is a comma list: part 0 is
                                                // "True" when the alert is enabled, and part 1 is
                                                // the message. The email setting is split on every
                                                // comma, so only the text up to the next comma is
                                                // used. That text is appended to the machine name
                                                // after a comma.
                                                String[] EmailSetCheckByte = AllSettingData[20].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                // The SMS setting is split into at most two parts,
                                                // so everything after the first comma is kept,
                                                // commas included. For example "True,Load high,
                                                // check" yields "Load high, check".
                                                EmailSetCheckByte = AllSettingData[36].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    // When provider field 0 equals one fixed provider
                                                    // address, provider field 1 is passed as the sixth
                                                    // SendSMS argument. Any other provider gets an empty
                                                    // string there. The two arguments after it are empty
                                                    // on both paths.
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // A reading of 105 or less clears the flag, so the
                                            // next reading above 105 raises the overload alert
                                            // again.
                                            if (EventOverLoad == true)
                                            {
                                                EventOverLoad = false;
                                            }
                                        }
                                        // EventString1 holds the previous status characters. A
                                        // first byte of 0, which is not the character '0', means
                                        // no Q1 frame has been seen yet. The first frame becomes
                                        // the baseline: it is copied in, and each '1' among its
                                        // first seven characters is reported as a condition
                                        // already present.
                                        if (EventString1[0] == 0)
                                        {
                                            HeadByte.CopyTo(EventString1, 0);
                                            // Positions 0 to 6 are scanned, and a '1' at position
                                            // n logs event n + 1. Positions 2 and 4 log nothing
                                            // but still raise EventTrig, and position 7 is not
                                            // scanned. For example status "10010000" logs events 1
                                            // and 4.
                                            for (int count = 0; count < 7; count++)
                                            {
                                                if (EventString1[count] == 0x31)
                                                {
                                                    if (MachineIndex == 1)
                                                        MachineName = "Machine1";
                                                    else if (MachineIndex == 2)
                                                        MachineName = "Machine2";
                                                    else if (MachineIndex == 3)
                                                        MachineName = "Machine3";
                                                    else if (MachineIndex == 4)
                                                        MachineName = "Machine4";
                                                    // Positions 2 and 4 are left out of the event log
                                                    // here and in every other scan loop in this method.
                                                    if (count != 4 && count != 2)
                                                    {
                                                        MachineData0.AddEventToBank(MachineName, count + 1);
                                                    }
                                                    if (EventTrig == 0)
                                                        EventTrig = 10;
                                                }
                                            }

                                            // A power-fail character already set in the baseline
                                            // frame starts the same OS countdown and alerts that a
                                            // '0' to '1' change starts later. On this baseline
                                            // path no event 12 is logged.
                                            if (EventString1[0] == 0x31)
                                            {
                                                String[] PF_Shutdown_Setting;
                                                String ShutDown_Overload = "";
                                                String[] UPS_Shutdown_Setting;

                                                // Setting 6 drives the OS shutdown timers. Part 1 is
                                                // "T" to enable the power-fail countdown and part 2
                                                // holds its minutes; part 3 is "T" for battery low
                                                // and part 4 holds its minutes. In setting 56, part
                                                // 0 is "T" to arm the UPS timer, and part 1 is
                                                // copied to UPSSingleMinute.
                                                PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                // The OS countdown starts only when it is enabled,
                                                // acpiSwitch is off and no power-fail countdown is
                                                // already running. inPFTimer keeps later frames from
                                                // restarting a countdown already in progress.
                                                if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                                {
                                                    String tempCheckByte = PF_Shutdown_Setting[2];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        // Minutes become milliseconds: "5" gives 5 * 60 *
                                                        // 1000 = 300000 ms and downcount 4. A delay of "0"
                                                        // starts nothing and sends nothing, so inPFTimer
                                                        // stays false and the next frame checks again.
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                        ShutDown_Overload = "ShutdownPF:" + tempCheckByte;
                                                        this.OSShutdownPowerFailueTimer.Enabled = true;
                                                        // downcount is one less than the minutes configured,
                                                        // and only the power-fail paths set it.
                                                        downcount = System.Convert.ToInt16(tempCheckByte)-1;

                                                    }
                                                    // The local socket is told the countdown length, for
                                                    // example "ShutdownPF:5". inPFTimer is set only
                                                    // after that send, and a one-second sleep follows
                                                    // the message.
                                                    if (ShutDown_Overload != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_Overload);
                                                        inPFTimer = true;
                                                        ShutDown_Overload = "";
                                                        Thread.Sleep(1000);
                                                    }

                                                }

                                                // The UPS timer is armed with a 100 ms interval and
                                                // the delay text from setting 56, and
                                                // inUPSSingleTimer is reset to false. The recovery
                                                // code calls UPSShutdownClose only while
                                                // inUPSSingleTimer is true, and this method never
                                                // sets it true. There is no running-timer guard
                                                // here, so every pass through this code arms the
                                                // timer again.
                                                if ((PF_Shutdown_Setting[1] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false)&&(UPSControl))
                                                {
                                                    UPSSingleMinute = UPS_Shutdown_Setting[1];
                                                    UPSShutdownSingleTimer.Interval = 100;
                                                    UPSShutdownSingleTimer.Enabled = true;
                                                    inUPSSingleTimer = false;
                                                }

                                                #region Email alert
                                                // Power-fail alerts use setting 16 for email and
                                                // setting 32 for SMS. The '0' to '1' power-fail
                                                // change further down uses the same pair.
                                                String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                // The SMS alert follows the email alert and does not
                                                // depend on it.
                                                EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                
                                            }
                                            // A battery-low character in the baseline frame is
                                            // handled much like power fail, but with parts 3 and 4
                                            // of setting 6. No downcount is set here, and no event
                                            // 12 is logged on this baseline path.
                                            if (EventString1[1] == 0x31)
                                            {
                                                String[] BatL_Shutdown_Setting;
                                                String ShutDown_BatL = "";
                                                String[] UPS_Shutdown_Setting;

                                                BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                // inBatLTimer keeps repeated frames from restarting
                                                // the battery-low countdown. A delay of "3" gives 3
                                                // * 60 * 1000 = 180000 ms.
                                                if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                                {
                                                    String tempCheckByte = BatL_Shutdown_Setting[4];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        // Convert.ToInt16 accepts only numbers from -32768
                                                        // to 32767. Larger or non-numeric text throws, and
                                                        // the tick ends before the message is sent.
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                        ShutDown_BatL = "ShutdownBatL:" + tempCheckByte;
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                    else if (tempCheckByte == "0")
                                                    {
                                                        // Unlike power fail, a delay of "0" still starts the
                                                        // battery-low timer, here with a 1000 ms interval,
                                                        // and sends "ShutdownBatL:0".
                                                        this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                        ShutDown_BatL = "ShutdownBatL:0";
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;

                                                    }
                                                    // The message always goes out here, because both
                                                    // delay cases above filled it. inBatLTimer is set
                                                    // after the send.
                                                    if (ShutDown_BatL != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_BatL);
                                                        inBatLTimer = true;
                                                        ShutDown_BatL = "";
                                                        Thread.Sleep(1000);
                                                    }
                                                }

                                                // The UPS timer needs both the battery-low option
                                                // and UPS shutdown enabled. It is armed again even
                                                // if the power-fail block above armed it in this
                                                // same tick; each arming overwrites UPSSingleMinute.
                                                if ((BatL_Shutdown_Setting[3] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSSingleMinute = UPS_Shutdown_Setting[1];
                                                    UPSShutdownSingleTimer.Interval = 100;
                                                    UPSShutdownSingleTimer.Enabled = true;
                                                    inUPSSingleTimer = false;
                                                }
                                                #region Email alert
                                                // Battery-low alerts use setting 17 for email and
                                                // setting 33 for SMS.
                                                String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                            }

                                            // countCap decides the capacity-low condition and is
                                            // evaluated on the baseline frame whatever the status
                                            // characters hold. IsOnceBatteryCapacityLow lets event
                                            // 16 be logged only once, and this method never clears
                                            // it. The code checks inSingleCapCountTimer, but this
                                            // method never sets it.
                                            if (!inSingleCapCountTimer && countCap())
                                            {
                                                if (!IsOnceBatteryCapacityLow)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 16);
                                                    IsOnceBatteryCapacityLow = true;
                                                }
                                                // The count timer runs only when part 1 of setting
                                                // 59 is "T" and acpiSwitch is off. It is enabled
                                                // first, and then its interval is set to 100 ms.
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                                {
                                                    this.SingleBatteryCapLowCountTimer.Enabled = true;
                                                    this.SingleBatteryCapLowCountTimer.Interval = 100;
                                                }
                                            
                                            }

                                            // Position 3 in the baseline only sends alerts, using
                                            // settings 21 and 37. Its event was already logged by
                                            // the scan above.
                                            if (EventString1[3] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                            }

                                            // A '1' at position 5 sets TestStatus and sends alerts
                                            // from settings 22 and 38. A '0' there clears both
                                            // test flags. Any other character leaves them as they
                                            // were.
                                            if (EventString1[5] == 0x31)
                                            {
                                                TestStatus = true;
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                            }
                                            // This clear runs only on the baseline frame. Later
                                            // frames change TestStatus only on a '0' to '1' change
                                            // at position 5.
                                            if (EventString1[5] == 0x30)
                                            {
                                                BatteryDischargeTestStatus = TestStatus = false;
                                            }
                                            
                                        }
                                        else
                                        {
                                            // Later frames are compared with the stored status
                                            // character by character: EventString1 is the previous
                                            // status and EventString2 the new one. Only changes
                                            // act, so a condition that stays on produces nothing
                                            // after its first report.
                                            HeadByte.CopyTo(EventString2, 0);
                                            if (MachineIndex == 1)
                                                MachineName = "Machine1";
                                            else if (MachineIndex == 2)
                                                MachineName = "Machine2";
                                            else if (MachineIndex == 3)
                                                MachineName = "Machine3";
                                            else if (MachineIndex == 4)
                                                MachineName = "Machine4";

                                            // Power restored: position 0 changed from '1' to '0'.
                                            // If setting 44 is "True" and either a power-fail
                                            // countdown is running or setting 61 is "T", the OS
                                            // and UPS timers are stopped and inPFTimer is cleared.
                                            // The alerts from settings 18 and 34 and event 9
                                            // follow whether or not that cancel ran.
                                            if (EventString1[0] == 0x31 && EventString2[0] == 0x30)
                                            {
                                                if (AllSettingData[44] == "True" && (inPFTimer || AllSettingData[61] == "T"))
                                                {
                                                    inPFTimer = false;
                                                    OSShutdownPowerFailueTimer.Enabled = false;
                                                    UPSShutdownSingleTimer.Enabled = false;
                                                    String[] PF_Shutdown_Setting;
                                                    String[] UPS_Shutdown_Setting;

                                                    PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                    UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                    // The UPS is told to cancel its shutdown only when
                                                    // UPS shutdown is enabled, acpiSwitch is off,
                                                    // UPSControl is on and inUPSSingleTimer is true.
                                                    // This path passes "1" and true; the Format M+ path
                                                    // passes the machine index and false.
                                                    if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSSingleTimer)
                                                    {
                                                        UPSShutdownClose("1", true);
                                                    }

                                                    // "ShutdownPF Stop" and event 14 happen only when
                                                    // the power-fail OS option or UPS shutdown is
                                                    // enabled. With both off, the timers are still
                                                    // stopped, but nothing is announced.
                                                    if (PF_Shutdown_Setting[1] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                    {
                                                        Socket.ServerSendCommand(@"ShutdownPF Stop");
                                                        Thread.Sleep(1000);
                                                        MachineData0.AddEventToBank(MachineName, 14);
                                                    }
                                                }

                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[18].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[34].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                
                                                // Event 9 is logged after the alerts, on every '1'
                                                // to '0' change, even when no countdown was
                                                // cancelled.
                                                MachineData0.AddEventToBank(MachineName, 9);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                            // Battery recovered: position 1 changed from '1' to
                                            // '0'. Cancelling needs setting 44 and a running
                                            // battery-low countdown; there is no alternative
                                            // setting as there is for power restore. No alerts are
                                            // sent, and event 14 is the only event.
                                            if (EventString1[1] == 0x31 && EventString2[1] == 0x30)
                                            {

                                                if (AllSettingData[44] == "True" && inBatLTimer)
                                                {
                                                    inBatLTimer = false;
                                                    OSShutdownBatteryLowTimer.Enabled = false;
                                                    UPSShutdownSingleTimer.Enabled = false;
                                                    String[] BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                    String[] UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                    if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSSingleTimer)
                                                    {
                                                        UPSShutdownClose("1", true);
                                                    }

                                                    // The stop message and event 14 follow only if
                                                    // battery-low OS shutdown or UPS shutdown is
                                                    // enabled.
                                                    if (BatL_Shutdown_Setting[3] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                    {
                                                        Socket.ServerSendCommand("ShutdownBatL Stop");
                                                        Thread.Sleep(1000);
                                                        MachineData0.AddEventToBank(MachineName, 14);
                                                    }
                                                }
                                            }

                                            // The capacity countdown is cancelled once countCap no
                                            // longer reports the condition. This check runs on
                                            // every later frame, whatever the status characters
                                            // did. The count timer, the OS capacity timer and the
                                            // UPS timer stop before the UPS cancel and the
                                            // "ShutdownBatCL Stop" message.
                                            if (AllSettingData[44] == "True" && inSingleCapCountTimer && !countCap())
                                            {
                                                inSingleCapCountTimer = false;
                                                SingleBatteryCapLowCountTimer.Enabled = false;
                                                OSShutdownBatteryCapLowTimer.Enabled = false;
                                                UPSShutdownSingleTimer.Enabled = false;
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                String[] UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                // The UPS cancel uses the same four conditions as
                                                // the power and battery cancels above.
                                                if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSSingleTimer)
                                                {
                                                    UPSShutdownClose("1", true);
                                                }

                                                if (BatCapL_Shutdown_Setting[1] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                {
                                                    Socket.ServerSendCommand("ShutdownBatCL Stop");
                                                    Thread.Sleep(1000);
                                                    MachineData0.AddEventToBank(MachineName, 14);
                                                }
                                            }

                                            // Power failure begins: position 0 changed from '0' to
                                            // '1'. The alerts go out first, then event 1 is
                                            // logged, then the OS countdown starts. When it
                                            // starts, event 12 is logged after the announcement,
                                            // unlike on the baseline path.
                                            if (EventString1[0] == 0x30 && EventString2[0] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                                // Event 1 matches what the baseline scan logs for
                                                // position 0, so a failure present at startup and
                                                // one that starts later are recorded alike.
                                                MachineData0.AddEventToBank(MachineName, 1);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                                String ShutDown_Overload = "";
                                                String[] PF_Shutdown_Setting;
                                                String[] UPS_Shutdown_Setting;

                                                PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                // The same enable, acpiSwitch and already-running
                                                // checks as on the baseline path decide whether a
                                                // new countdown starts.
                                                if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                                {
                                                    String tempCheckByte = PF_Shutdown_Setting[2];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        // With "10" the interval is 600000 ms and downcount
                                                        // is 9. Text that is not a number throws, which ends
                                                        // the tick before the UPS timer below is considered.
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                        ShutDown_Overload = "ShutdownPF:" + tempCheckByte;
                                                        this.OSShutdownPowerFailueTimer.Enabled = true;
                                                        downcount = System.Convert.ToInt16(tempCheckByte) -1;
                                                    }
                                                    if (ShutDown_Overload != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_Overload);
                                                        inPFTimer = true;
                                                        ShutDown_Overload = "";
                                                        Thread.Sleep(1000);
                                                        // Event 12 is logged only when a countdown was
                                                        // started and announced in this tick.
                                                        MachineData0.AddEventToBank(MachineName, 12);

                                                    }
                                                }
                                                // The UPS timer is armed without checking inPFTimer,
                                                // so each new power-fail change arms it again with
                                                // the current delay from setting 56.
                                                if ((PF_Shutdown_Setting[1] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSSingleMinute = UPS_Shutdown_Setting[1];
                                                    UPSShutdownSingleTimer.Interval = 100;
                                                    UPSShutdownSingleTimer.Enabled = true;
                                                    inUPSSingleTimer = false;
                                                }
                                            }

                                            //Ups Low Battery
                                            if (EventString1[1] == 0x30 && EventString2[1] == 0x31)
                                            {
                                                #region Email alert
                                                // Battery low begins: position 1 changed from '0' to
                                                // '1'. The alerts from settings 17 and 33 go out
                                                // before event 2 and the countdown.
                                                String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                                // Event 2 is logged whether or not a countdown is
                                                // started below.
                                                MachineData0.AddEventToBank(MachineName, 2);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                                String ShutDown_BatL = "";
                                                String[] BatL_Shutdown_Setting;
                                                String[] UPS_Shutdown_Setting;

                                                BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                // The countdown starts only if battery-low shutdown
                                                // is enabled, acpiSwitch is off and no battery-low
                                                // countdown is already running.
                                                if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                                {
                                                    String tempCheckByte = BatL_Shutdown_Setting[4];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                        ShutDown_BatL = "ShutdownBatL:" + tempCheckByte;
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                    else if (tempCheckByte == "0")
                                                    {
                                                        // A delay of "0" still arms the OS timer, so it
                                                        // fires after 1000 ms. Event 12 is logged after the
                                                        // announcement in both delay cases.
                                                        this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                        ShutDown_BatL = "ShutdownBatL:0";
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;

                                                    }
                                                    if (ShutDown_BatL != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_BatL);
                                                        inBatLTimer = true;
                                                        ShutDown_BatL = "";
                                                        Thread.Sleep(1000);
                                                        MachineData0.AddEventToBank(MachineName, 12);

                                                    }
                                                }

                                                // Each arming overwrites UPSSingleMinute, so the
                                                // delay from the latest change is the one the UPS
                                                // timer reads.
                                                if ((BatL_Shutdown_Setting[3] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSSingleMinute = UPS_Shutdown_Setting[1];
                                                    UPSShutdownSingleTimer.Interval = 100;
                                                    UPSShutdownSingleTimer.Enabled = true;
                                                    inUPSSingleTimer = false;
                                                }
                                            }

                                            // The capacity check repeats on every compared frame,
                                            // but only while inSingleCapCountTimer is false. This
                                            // method clears that flag on recovery and never sets
                                            // it.
                                            if ((!inSingleCapCountTimer) && (countCap()))
                                            {
                                                if (!IsOnceBatteryCapacityLow)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 16);
                                                    IsOnceBatteryCapacityLow = true;
                                                }
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                                {
                                                    this.SingleBatteryCapLowCountTimer.Enabled = true;
                                                    this.SingleBatteryCapLowCountTimer.Interval = 100;
                                                }
                                                
                                            }

                                            // Position 3 changing from '0' to '1' sends the alerts
                                            // from settings 21 and 37 and logs event 4. A change
                                            // back to '0' produces nothing.
                                            if (EventString1[3] == 0x30 && EventString2[3] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                MachineData0.AddEventToBank(MachineName, 4);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                            
                                            // A test start, position 5 changing from '0' to '1',
                                            // sets TestStatus and sends the alerts from settings
                                            // 22 and 38.
                                            if (EventString1[5] == 0x30 && EventString2[5] == 0x31)
                                            {
                                                TestStatus = true;
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, NetString_G + "," + EmailSetCheckByte[1], PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetString_G + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                // BatteryDischargeTestStatus, set by a two-character
                                                // T command from the socket, chooses event 13
                                                // instead of 6 for the test start.
                                                if (!BatteryDischargeTestStatus)
                                                    MachineData0.AddEventToBank(MachineName, 6);
                                                else
                                                    MachineData0.AddEventToBank(MachineName, 13);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                            
                                            // The new status is copied over the old one and
                                            // becomes the reference for the next frame. Every
                                            // comparison above read the values from before this
                                            // copy.
                                            EventString2.CopyTo(EventString1, 0);
                                        }
                                        // In Format M only a valid Q1 frame marks the machine
                                        // connected. I, F and Q5 frames leave ConnectStatus as it
                                        // was.
                                        ConnectStatus[MachineIndex - 1] = true;

                                        // The stage returns to SendByte, so the next tick sends
                                        // the next request.
                                        this.stage = StageName.SendByte;
                                    }
                                    else if ((b.Length == 39 || b.Length == 47) && (b[0] == 0x23 && b[27] == 0x20) && (b[38] == 0x0d))
                                    {
                                        for (int count = 0; count < 39; count++)
                                        {
                                            // NUL bytes are replaced by spaces before the ASCII
                                            // decode, so the string keeps a fixed length with no
                                            // embedded NULs.
                                            if (b[count] == 0x00)
                                                b[count] = 0x20;
                                            i[count] = b[count];


                                        }

                                        IS_String = System.Text.Encoding.ASCII.GetString(i);
                                        // Hub.getI receives the text before the machine index is
                                        // checked, so it is updated even for an index outside 1 to
                                        // 4.
                                        Hub.getI(IS_String);

                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,IData," + IS_String;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,IData," + IS_String;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,IData," + IS_String;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,IData," + IS_String;
                                        }

                                        this.stage = StageName.SendByte;
                                    }
                                    else if ((b.Length == 22 || b.Length == 47) && (b[0] == 0x23 && b[6] == 0x20) && (b[21] == 0x0d))
                                    {
                                        // An F frame starts with '#', has a space at 6 and a
                                        // carriage return at 21, and is read from the first 22
                                        // bytes.
                                        for (int count = 0; count < 22; count++)
                                            f[count] = b[count];
                                        // The decoded F text is converted twice. FtoMuiltLan's
                                        // result goes to Hub.getF and the data object, and FtoUI's
                                        // result goes to socket clients.
                                        FS = FtoMuiltLan(System.Text.Encoding.ASCII.GetString(f));
                                        Hub.getF(FS);
                                        FSMutil = FtoUI(System.Text.Encoding.ASCII.GetString(f));

                                        if (MachineIndex == 1)
                                        {
                                            MachineData0.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,FData," + FSMutil;
                                        }
                                        else if (MachineIndex == 2)
                                        {
                                            MachineData1.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,FData," + FSMutil;
                                        }
                                        else if (MachineIndex == 3)
                                        {
                                            MachineData2.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,FData," + FSMutil;
                                        }
                                        else if (MachineIndex == 4)
                                        {
                                            MachineData3.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,FData," + FSMutil;
                                        }


                                        this.stage = StageName.SendByte;
                                    }
                                    else if ((b.Length == 22 || b.Length == 47) && (b[0] == 0x28 && b[21] == 0x0d))
                                    {
                                        // A Q5 reply starts with '(' and has a carriage return at
                                        // 21; the space is not tested. A 47-byte buffer gets here
                                        // only after failing the Q1 test. Q5toStringArr splits the
                                        // reply into fields, and field 6 is compared with
                                        // tempErrorDataStr.
                                        for (int count = 0; count < 22; count++)
                                            Q5[count] = b[count];
                                        Q5s = Q5toStringArr(Q5);
                                        NetString = "M1,Q5Data," + SendQ5DataToRemote(Q5);
                                        if (MachineIndex == 1)
                                            MachineName = "Machine1";
                                        // Event 13 with an error text is logged only when field 6
                                        // changes and is not "0". The code is padded to two
                                        // digits: "5" becomes "Er05" and "12" stays "Er12". A "0"
                                        // does not update tempErrorDataStr, so the readings "5",
                                        // "0", "5" log only once.
                                        if (!tempErrorDataStr.Equals(Q5s[6]) && !Q5s[6].Equals("0"))
                                        {
                                            if (Q5s[6].Length > 1)
                                                MachineData0.AddEventToBank(MachineName, 13, "Er" + Q5s[6]);
                                            else if (Q5s[6].Length == 1)
                                                MachineData0.AddEventToBank(MachineName, 13, "Er0" + Q5s[6]);
                                            if (EventTrig == 0)
                                                EventTrig = 10;
                                            tempErrorDataStr = Q5s[6];
                                        }
                                        this.stage = StageName.SendByte;
                                    }


                                    else
                                    {
                                        // An unrecognised reply counts as an error. Below three
                                        // errors the request is repeated from SendByte. On the
                                        // third the count resets, the machine is marked
                                        // disconnected and the stage returns to TestCon. The break
                                        // leaves the switch, which skips the forwarding and the
                                        // save block for this tick.
                                        if (ConnectStatus[MachineIndex - 1])
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                ConnectStatus[MachineIndex - 1] = false;
                                                this.stage = StageName.TestCon;
                                                break;

                                            }
                                            // PollState steps back one, with a floor of 1, so the
                                            // previous request is repeated.
                                            PollState--;
                                            if (PollState < 1)
                                            {
                                                PollState = 1;
                                            }
                                            this.stage = StageName.SendByte;
                                        }
                                        else
                                        {
                                            // A machine not marked connected also gets three
                                            // tries. On the third, the link is also closed before
                                            // the return to TestCon.
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                // The text is only stored in NetString here; the
                                                // break below skips this tick's forwarding block.
                                                NetString = "M1,Machine not connect";
                                                ConnectStatus[MachineIndex - 1] = false;
                                                this.ConnOBJ.DisConnect();
                                                this.stage = StageName.TestCon;
                                                break;
                                            }
                                            PollState--;
                                            if (PollState < 1)
                                            {
                                                PollState = 1;
                                            }
                                            this.stage = StageName.SendByte;
                                        }
                                    
                                    }
                                    
                                }
                                #endregion
                                #region<Format M+>
                                else
                                {
                                    // In multi-machine mode, PollState cycles 1 to 4, giving Q1, Q2,
                                    // I, F. Only the Q2 reply is recognised by state rather than
                                    // by its frame shape.
                                    string sSendFyCommand = "";
                                    if (PollState == 1)
                                        sSendFyCommand = "Q1";
                                    else if (PollState == 2)
                                        sSendFyCommand = "Q2";
                                    else if (PollState == 3)
                                        sSendFyCommand = "I";
                                    else if (PollState == 4)
                                        sSendFyCommand = "F";
                                    // In Format M+ a Q1-shaped reply is accepted whatever
                                    // PollState says, and it marks the machine connected at once.
                                    // EventString1Multi and EventString2Multi are new in each
                                    // tick. The MultiEventString arrays carry each machine's
                                    // previous status from tick to tick.
                                    if ((b.Length == 47) && (b[0] == 0x28) && (b[6] == 0x20) && (b[46] == 0x0d))
                                    {
                                        ConnectStatus[MachineIndex - 1] = true;
                                        byte[] EventString1Multi = new byte[8];
                                        byte[] EventString2Multi = new byte[8];
                                        String NetConfigName = "";
                                        // Only the first 46 bytes are copied, so CheckByte[46]
                                        // stays 0 instead of holding the carriage return. The
                                        // status characters at 38 to 45 are not affected.
                                        for (int count = 0; count < b.Length - 1; count++)
                                        {
                                            CheckByte[count] = b[count];
                                        }
                                        for (int j = 0; j < 8; j++)
                                        {
                                            HeadByte[j] = CheckByte[38 + j];
                                        }
                                        // MachineIndexTemp keeps the index for this frame. It goes
                                        // to the Multi conversion helpers and to UPSMultiNum when
                                        // a UPS shutdown is armed.
                                        int MachineIndexTemp = MachineIndex;
                                        //Multi Machine Name:
                                        if (MachineIndexTemp == 1)
                                            MachineName = "Machine1";
                                        else if (MachineIndexTemp == 2)
                                            MachineName = "Machine2";
                                        else if (MachineIndexTemp == 3)
                                            MachineName = "Machine3";
                                        else if (MachineIndexTemp == 4)
                                            MachineName = "Machine4";

                                        CheckByte_G = System.Text.Encoding.ASCII.GetString(CheckByte);
                                        // The Multi helpers take the machine index as well as the
                                        // text.
                                        NO_G = Q1MultiNoiseCheck(CheckByte_G, MachineIndexTemp);
                                        Hub.getQ1(NO_G);
                                        IS_String = Q1MultiToUI(CheckByte_G, MachineIndexTemp);
                                        // NetConfigName takes the configured name in row
                                        // MachineIndex - 1, so Format M+ alert texts carry the
                                        // name of the machine that raised them.
                                        if (MachineIndexTemp == 1)
                                        {
                                            MachineData0.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,Q1Data," + IS_String;
                                            NetConfigName = ConfigData[0, 0];
                                        }
                                        else if (MachineIndexTemp == 2)
                                        {
                                            MachineData1.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,Q1Data," + IS_String;
                                            NetConfigName = ConfigData[1, 0];
                                        }
                                        else if (MachineIndexTemp == 3)
                                        {
                                            MachineData2.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,Q1Data," + IS_String;
                                            NetConfigName = ConfigData[2, 0];
                                        }
                                        else if (MachineIndexTemp == 4)
                                        {
                                            MachineData3.ReceiveToData(NO_G, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,Q1Data," + IS_String;
                                            NetConfigName = ConfigData[3, 0];
                                        }
                                        String[] strEmailTo = AllSettingData[8].Split(new char[] { ',' });
                                        String[] strEmailFrom = AllSettingData[9].Split(new char[] { ',' });
                                        String[] strEmailUser = AllSettingData[10].Split(new char[] { ',' });
                                        String[] strSMSISPInfo = AllSettingData[24].Split(new char[] { ',' });
                                        String[] strSMSPhno = AllSettingData[25].Split(new char[] { ',' });
                                        String strSMSGetSettingName = AllSettingData[26];
                                        // Same overload test and threshold as in Format M. The one
                                        // EventOverLoad flag is shared by all machine indexes.
                                        int Odvitemp = System.Convert.ToInt16(NO_G.Substring(19, 3));
                                        if (Odvitemp > 105)
                                        {
                                            if (EventOverLoad == false)
                                            {
                                                EventOverLoad = true;
                                                #region EmailAlert
                                                String[] EmailSetCheckByte = AllSettingData[20].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    // In the email text of the first-frame alerts, the
                                                    // name and message are joined with a space; the
                                                    // position-5 alert uses a comma, as the SMS text
                                                    // does. All later comparison alerts use a comma.
                                                    string EmailNetString_G = NetConfigName + " " + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMSAlert
                                                EmailSetCheckByte = AllSettingData[36].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                    
                                                }
                                                #endregion
                                                // Event 8 is logged after the alerts on this path,
                                                // with MachineName set from the index above.
                                                MachineData0.AddEventToBank(MachineName, 8);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                        }
                                        else
                                        {
                                            if (EventOverLoad == true)
                                            {
                                                EventOverLoad = false;
                                            }
                                        }

                                        bool Continue;
                                        // && binds tighter than ||, so the test reads: (index 1
                                        // and its snapshot empty) or (index 2 and its snapshot
                                        // empty), and so on. Continue is true when the snapshot
                                        // for the current index has never been filled, which means
                                        // its first byte is still 0.
                                        if ((MachineIndex == 1) && MultiEventString11[0] == 0 || (MachineIndex == 2) && MultiEventString21[0] == 0
                                            || (MachineIndex == 3) && MultiEventString31[0] == 0 || (MachineIndex == 4) && MultiEventString41[0] == 0)
                                        {
                                            Continue = true;
                                        }
                                        else
                                            Continue = false;
                                        // First frame for this machine: the status is stored as
                                        // its baseline and copied into EventString1Multi. The '1'
                                        // characters present now are then reported.
                                        if (Continue)
                                        {
                                            if (MachineIndex == 1)
                                            {
                                                HeadByte.CopyTo(MultiEventString11, 0);
                                                MultiEventString11.CopyTo(EventString1Multi, 0);
                                            }

                                            else if (MachineIndex == 2)
                                            {
                                                HeadByte.CopyTo(MultiEventString21, 0);
                                                MultiEventString21.CopyTo(EventString1Multi, 0);
                                            }

                                            else if (MachineIndex == 3)
                                            {
                                                HeadByte.CopyTo(MultiEventString31, 0);
                                                MultiEventString31.CopyTo(EventString1Multi, 0);
                                            }

                                            else if (MachineIndex == 4)
                                            {
                                                HeadByte.CopyTo(MultiEventString41, 0);
                                                MultiEventString41.CopyTo(EventString1Multi, 0);
                                            }
                                            // EventTrig is raised only for positions that log an
                                            // event. For example status "01000000" from machine 2
                                            // logs event 2 as Machine2.
                                            for (int count = 0; count < 7; count++)
                                            {
                                                if (EventString1Multi[count] == 0x31)
                                                {
                                                    if (count != 4 && count != 2)
                                                    {
                                                        MachineData0.AddEventToBank(MachineName, count + 1);
                                                        if (EventTrig == 0)
                                                            EventTrig = 10;
                                                    }
                                                }
                                            }

                                            // A power failure already present in the first frame
                                            // starts the same OS countdown as in Format M. The UPS
                                            // side uses UPSShutdownMultiTimer, with UPSMultiNum
                                            // naming this machine.
                                            if (EventString1Multi[0] == 0x31)
                                            {
                                                String[] PF_Shutdown_Setting;
                                                String ShutDown_Overload = "";
                                                String[] UPS_Shutdown_Setting;

                                                PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });
                                                if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                                {
                                                    String tempCheckByte = PF_Shutdown_Setting[2];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                        ShutDown_Overload = "ShutdownPF:" + tempCheckByte;
                                                        this.OSShutdownPowerFailueTimer.Enabled = true;
                                                        downcount = System.Convert.ToInt16(tempCheckByte) -1;
                                                        
                                                    }
                                                    if (ShutDown_Overload != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_Overload);
                                                        inPFTimer = true;
                                                        ShutDown_Overload = "";
                                                        Thread.Sleep(1000);
                                                    }
                                                }
                                                // UPSMultiMinute, UPSMultiNum and inUPSMultiTimer
                                                // are single fields, so the last machine to arm the
                                                // multi timer decides its delay and its target.
                                                if ((PF_Shutdown_Setting[1] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSMultiMinute = UPS_Shutdown_Setting[1];
                                                    UPSMultiNum = MachineIndexTemp;
                                                    UPSShutdownMultiTimer.Interval = 100;
                                                    UPSShutdownMultiTimer.Enabled = true;
                                                    inUPSMultiTimer = false;
                                                }

                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + " " + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                            }
                                            // A battery-low character in the first frame follows
                                            // the same rules as in Format M: a "0" delay still
                                            // starts a one-second timer.
                                            if (EventString1Multi[1] == 0x31)
                                            {
                                                String[] BatL_Shutdown_Setting;
                                                String ShutDown_BatL = "";
                                                String[] UPS_Shutdown_Setting;

                                                BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });
                                                if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                                {
                                                    String tempCheckByte = BatL_Shutdown_Setting[4];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                        ShutDown_BatL = "ShutdownBatL:" + tempCheckByte;
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                    else if (tempCheckByte == "0")
                                                    {
                                                        this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                        ShutDown_BatL = "ShutdownBatL:0";
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;

                                                    }
                                                    if (ShutDown_BatL != "")
                                                    {
                                                        Socket.ServerSendCommand(ShutDown_BatL);
                                                        inBatLTimer = true;
                                                        ShutDown_BatL = "";
                                                        Thread.Sleep(1000);
                                                        // Unlike the power-fail block just above, a
                                                        // battery-low countdown started from the first frame
                                                        // logs event 12.
                                                        MachineData0.AddEventToBank(MachineName, 12);
                                                    }
                                                }

                                                if (BatL_Shutdown_Setting[3] == "T" && UPS_Shutdown_Setting[0] == "T" && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSMultiMinute = UPS_Shutdown_Setting[1];
                                                    UPSMultiNum = MachineIndexTemp;
                                                    UPSShutdownMultiTimer.Interval = 100;
                                                    UPSShutdownMultiTimer.Enabled = true;
                                                    inUPSMultiTimer = false;
                                                }

                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + " " + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                            }
                                            // Format M+ tracks the capacity countdown with
                                            // inMultiCapCountTimer and
                                            // MultiBatteryCapLowCountTimer.
                                            // IsOnceBatteryCapacityLow is the same one-shot flag
                                            // that Format M uses.
                                            if (!inMultiCapCountTimer && countCap())
                                            {
                                                if (!IsOnceBatteryCapacityLow)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 16);
                                                    IsOnceBatteryCapacityLow = true;
                                                }
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                                {
                                                    this.MultiBatteryCapLowCountTimer.Enabled = true;
                                                    this.MultiBatteryCapLowCountTimer.Interval = 100;
                                                }
                                                
                                            }

                                            // Position 3 in a first frame only sends the alerts
                                            // from settings 21 and 37. The scan above already
                                            // logged its event.
                                            if (EventString1Multi[3] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + " " + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                            }

                                            // Position 5 in a first frame only sends alerts.
                                            // TestStatus is not changed here, and no event 6 is
                                            // logged beyond the scan.
                                            if (EventString1Multi[5] == 0x31)
                                            {

                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                            }
                                        }
                                        else
                                        {
                                            // Later frames: EventString1Multi receives this
                                            // machine's stored status and EventString2Multi the
                                            // new one. Each machine is compared only with its own
                                            // history.
                                            if (MachineIndex == 1)
                                            {
                                                MultiEventString11.CopyTo(EventString1Multi, 0);
                                                HeadByte.CopyTo(EventString2Multi, 0);
                                                MachineName = "Machine1";
                                            }

                                            else if (MachineIndex == 2)
                                            {
                                                MultiEventString21.CopyTo(EventString1Multi, 0);
                                                HeadByte.CopyTo(EventString2Multi, 0);
                                                MachineName = "Machine2";
                                            }

                                            else if (MachineIndex == 3)
                                            {
                                                MultiEventString31.CopyTo(EventString1Multi, 0);
                                                HeadByte.CopyTo(EventString2Multi, 0);
                                                MachineName = "Machine3";
                                            }

                                            else if (MachineIndex == 4)
                                            {
                                                MultiEventString41.CopyTo(EventString1Multi, 0);
                                                HeadByte.CopyTo(EventString2Multi, 0);
                                                MachineName = "Machine4";
                                            }


                                            // Power restored for this machine. The cancel rule is
                                            // the same as in Format M, but UPSShutdownMultiTimer
                                            // is stopped. inPFTimer and the OS timer are single
                                            // fields shared by all machine indexes.
                                            if (EventString1Multi[0] == 0x31 && EventString2Multi[0] == 0x30)
                                            {
                                                if (AllSettingData[44] == "True" && (inPFTimer || AllSettingData[61] == "T"))
                                                {
                                                    inPFTimer = false;
                                                    OSShutdownPowerFailueTimer.Enabled = false;
                                                    UPSShutdownMultiTimer.Enabled = false;
                                                    String[] PF_Shutdown_Setting;
                                                    String[] UPS_Shutdown_Setting;

                                                    PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                    UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                    if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSMultiTimer)
                                                    {
                                                        // The UPS cancel passes this machine's index and
                                                        // false, whereas Format M passes "1" and true.
                                                        UPSShutdownClose(MachineIndexTemp.ToString(), false);
                                                    }

                                                    // On this path the stop message is sent but no event
                                                    // 14 is logged; event 9 follows below.
                                                    if (PF_Shutdown_Setting[1] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                    {
                                                        Socket.ServerSendCommand(@"ShutdownPF Stop");
                                                        Thread.Sleep(1000);
                                                    }
                                                }

                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[18].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[34].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                MachineData0.AddEventToBank(MachineName, 9);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }


                                            // Battery recovered for this machine: the countdown is
                                            // cancelled only while inBatLTimer is set. Event 14 is
                                            // logged when either shutdown option is enabled.
                                            if (EventString1Multi[1] == 0x31 && EventString2Multi[1] == 0x30)
                                            {
                                                if (AllSettingData[44] == "True" && inBatLTimer)
                                                {
                                                    inBatLTimer = false;
                                                    OSShutdownBatteryLowTimer.Enabled = false;
                                                    UPSShutdownMultiTimer.Enabled = false;
                                                    String[] BatL_Shutdown_Setting;
                                                    String[] UPS_Shutdown_Setting;

                                                    BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                                    UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                    if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSMultiTimer)
                                                    {
                                                        UPSShutdownClose(MachineIndexTemp.ToString(), false);
                                                    }

                                                    if (BatL_Shutdown_Setting[3] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                    {
                                                        Socket.ServerSendCommand("ShutdownBatL Stop");
                                                        Thread.Sleep(1000);
                                                        MachineData0.AddEventToBank(MachineName, 14);
                                                    }
                                                }
                                            }

                                            // The capacity countdown for this machine is cancelled
                                            // once countCap no longer reports the condition. The
                                            // UPS cancel checks inUPSMultiTimer, which this method
                                            // never sets true.
                                            if (AllSettingData[44] == "True" && inMultiCapCountTimer && !countCap())
                                            {
                                                inMultiCapCountTimer = false;
                                                MultiBatteryCapLowCountTimer.Enabled = false;
                                                OSShutdownBatteryCapLowTimer.Enabled = false;
                                                UPSShutdownMultiTimer.Enabled = false;
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                String[] UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                if ((UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl) && inUPSMultiTimer)
                                                {
                                                    UPSShutdownClose(MachineIndexTemp.ToString(), false);
                                                }

                                                if (BatCapL_Shutdown_Setting[1] == "T" || UPS_Shutdown_Setting[0] == "T")
                                                {
                                                    Socket.ServerSendCommand("ShutdownBatCL Stop");
                                                    Thread.Sleep(1000);
                                                    MachineData0.AddEventToBank(MachineName, 14);
                                                }
                                            }

                                            // Power failure begins on this machine. The order is
                                            // the same as in Format M: alerts, event 1, then the
                                            // OS countdown, with event 12 after the announcement.
                                            if (EventString1Multi[0] == 0x30 && EventString2Multi[0] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                                // Event 1 is logged before the countdown check, so
                                                // it is recorded even when the countdown setting is
                                                // off.
                                                MachineData0.AddEventToBank(MachineName, 1);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                                String sDuration = "";
                                                String[] PF_Shutdown_Setting;
                                                String[] UPS_Shutdown_Setting;

                                                PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                                {
                                                    String tempCheckByte = PF_Shutdown_Setting[2];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        // For example "2" gives 120000 ms and downcount 1.
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                        sDuration = "ShutdownPF:" + tempCheckByte;
                                                        this.OSShutdownPowerFailueTimer.Enabled = true;
                                                        downcount = System.Convert.ToInt16(tempCheckByte) - 1;
                                                    }
                                                    if (sDuration != "")
                                                    {
                                                        Socket.ServerSendCommand(sDuration);
                                                        inPFTimer = true;
                                                        sDuration = "";
                                                        Thread.Sleep(1000);
                                                        // Event 12 follows the announcement and the
                                                        // one-second sleep.
                                                        MachineData0.AddEventToBank(MachineName, 12);
                                                    }
                                                }

                                                // The multi UPS timer is armed with this machine's
                                                // index, which replaces any index set earlier.
                                                if ((PF_Shutdown_Setting[1] == "T") && (UPS_Shutdown_Setting[0] == "T") && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSMultiMinute = UPS_Shutdown_Setting[1];
                                                    UPSMultiNum = MachineIndexTemp;
                                                    UPSShutdownMultiTimer.Interval = 100;
                                                    UPSShutdownMultiTimer.Enabled = true;
                                                    inUPSMultiTimer = false;
                                                }
                                            }

                                            //Ups Low Battery
                                            if (EventString1Multi[1] == 0x30 && EventString2Multi[1] == 0x31)
                                            {
                                                #region Email alert
                                                // Battery low begins on this machine: alerts from
                                                // settings 17 and 33, then event 2, then the
                                                // countdown.
                                                String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                MachineData0.AddEventToBank(MachineName, 2);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                                String sDuration_BatL = "";
                                                String[] BatL_Shutdown_Setting;
                                                String[] UPS_Shutdown_Setting;

                                                BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                                UPS_Shutdown_Setting = AllSettingData[56].Split(new char[] { ',' });

                                                if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                                {
                                                    String tempCheckByte = BatL_Shutdown_Setting[4];
                                                    if (tempCheckByte != "0")
                                                    {
                                                        int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                        this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                        sDuration_BatL = "ShutdownBatL:" + tempCheckByte;
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;
                                                    }
                                                    else if (tempCheckByte == "0")
                                                    {
                                                        // As elsewhere, a "0" delay arms the battery-low
                                                        // timer at 1000 ms.
                                                        this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                        sDuration_BatL = "ShutdownBatL:0";
                                                        this.OSShutdownBatteryLowTimer.Enabled = true;

                                                    }
                                                    if (sDuration_BatL != "")
                                                    {
                                                        Socket.ServerSendCommand(sDuration_BatL);
                                                        inBatLTimer = true;
                                                        sDuration_BatL = "";
                                                        Thread.Sleep(1000);
                                                        MachineData0.AddEventToBank(MachineName, 12);
                                                    }
                                                }

                                                if (BatL_Shutdown_Setting[3] == "T" && UPS_Shutdown_Setting[0] == "T" && (acpiSwitch == false) && (UPSControl))
                                                {
                                                    UPSMultiMinute = UPS_Shutdown_Setting[1];
                                                    UPSMultiNum = MachineIndexTemp;
                                                    UPSShutdownMultiTimer.Interval = 100;
                                                    UPSShutdownMultiTimer.Enabled = true;
                                                    inUPSMultiTimer = false;
                                                }

                                            }
                                            
                                            // The capacity check runs on every compared frame
                                            // while inMultiCapCountTimer is false.
                                            if ((!inMultiCapCountTimer) && (countCap()))
                                            {
                                                if (!IsOnceBatteryCapacityLow)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 16);

                                                    IsOnceBatteryCapacityLow = true;
                                                }
                                                String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                                if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                                {
                                                    this.MultiBatteryCapLowCountTimer.Enabled = true;
                                                    this.MultiBatteryCapLowCountTimer.Interval = 100;
                                                }
                                                
                                            }

                                            // Position 3 changing from '0' to '1' sends alerts and
                                            // logs event 4.
                                            if (EventString1Multi[3] == 0x30 && EventString2Multi[3] == 0x31)
                                            {
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion
                                                MachineData0.AddEventToBank(MachineName, 4);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }

                                            // A test start logs event 6 here.
                                            // BatteryDischargeTestStatus is not consulted in
                                            // Format M+.
                                            if (EventString1Multi[5] == 0x30 && EventString2Multi[5] == 0x31)
                                            {
                                                TestStatus = true;
                                                #region Email alert
                                                String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    string EmailNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    EmailFunction.Email.SendMail(strEmailTo, strEmailFrom, strEmailUser, EmailNetString_G, PrePath);
                                                }
                                                #endregion
                                                #region SMS alert
                                                EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                                if (EmailSetCheckByte[0] == "True")
                                                {
                                                    String SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                                    if (strSMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, strSMSISPInfo[1], "", "", PrePath);
                                                    }
                                                    else
                                                    {
                                                        SMSFuntion.SMS.SendSMS(strSMSISPInfo[0], strSMSPhno[0], strSMSPhno[1], SMSNetString_G, strSMSGetSettingName, "", "", "", PrePath);
                                                    }
                                                }
                                                #endregion

                                                MachineData0.AddEventToBank(MachineName, 6);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                            // The new status is saved back into this machine's own
                                            // snapshot, which becomes the reference for its next
                                            // Q1 frame.
                                            if (MachineIndex == 1)
                                            {
                                                EventString2Multi.CopyTo(MultiEventString11, 0);
                                            }

                                            else if (MachineIndex == 2)
                                            {
                                                EventString2Multi.CopyTo(MultiEventString21, 0);
                                            }

                                            else if (MachineIndex == 3)
                                            {
                                                EventString2Multi.CopyTo(MultiEventString31, 0);
                                            }

                                            else if (MachineIndex == 4)
                                            {
                                                EventString2Multi.CopyTo(MultiEventString41, 0);
                                            }
                                        }
                                        // The Q1 poll repeats until Q1RepeatCount reaches 3. After
                                        // that, Q1RepeatCount restarts at 2, so every second valid Q1
                                        // frame advances to Q2.
                                        if (Q1RepeatCount == 3)
                                        {
                                            Q1RepeatCount = 1;
                                            PollState = 2;
                                        }
                                        // The stage returns to SendByte, and the next request
                                        // follows whatever PollState now holds.
                                        Q1RepeatCount++;
                                        this.stage = StageName.SendByte;
                                    }
                                    else if (sSendFyCommand == "Q2")
                                    {
                                        // This branch is chosen by PollState alone: any reply that
                                        // arrives while Q2 is due, unless it passed the Q1 test
                                        // above, is handled here. PollState always moves on to 3,
                                        // so a missing Q2 reply never reaches the error path.
                                        int MachineFyIndex = MachineIndex;
                                        string GetData = "", NetStringQ2 = "";
                                        byte[] Q2Byte = new byte[10];
                                        if (MachineFyIndex == 1)
                                        {
                                            NetStringQ2 = "M1,Q2Data,";
                                        }
                                        else if (MachineFyIndex == 2)
                                        {
                                            NetStringQ2 = "M2,Q2Data,";
                                        }
                                        else if (MachineFyIndex == 3)
                                        {
                                            NetStringQ2 = "M3,Q2Data,";
                                        }
                                        else if (MachineFyIndex == 4)
                                        {
                                            NetStringQ2 = "M4,Q2Data,";
                                        }
                                        // A valid Q2 reply is 10 bytes, from '(' to a carriage
                                        // return. Anything else is reported as " No Data ".
                                        if ((b.Length == 10) && (b[0] == 0x28) && (b[9] == 0x0d))
                                        {
                                            // Nine bytes are copied into the ten-byte buffer, so
                                            // the decoded text ends in a NUL character instead of
                                            // the carriage return.
                                            for (int count = 0; count < b.Length - 1; count++)
                                            {
                                                Q2Byte[count] = b[count];
                                            }
                                            GetData = System.Text.Encoding.ASCII.GetString(Q2Byte);
                                        }
                                        else
                                        {
                                            // The fixed text keeps the M1 to M4 Q2Data prefix, so
                                            // clients always get a Q2 line for this step.
                                            GetData = " No Data ";
                                        }
                                        NetString = NetStringQ2 + GetData;
                                        PollState = 3;
                                        this.stage = StageName.SendByte;
                                    }
                                    else if ((b.Length == 39) && (b[0] == 0x23 && b[27] == 0x20) && (b[38] == 0x0d))
                                    {
                                        int MachineFyIndex;
                                        for (int count = 0; count < b.Length - 1; count++)
                                        {
                                            if (b[count] == 0x00)
                                                b[count] = 0x20;
                                            i[count] = b[count];


                                        }

                                        IS_String = System.Text.Encoding.ASCII.GetString(i);
                                        MachineFyIndex = MachineIndex;
                                        if (MachineFyIndex == 1)
                                        {
                                            MachineData0.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,IData," + IS_String;
                                        }
                                        else if (MachineFyIndex == 2)
                                        {
                                            MachineData1.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,IData," + IS_String;
                                        }
                                        else if (MachineFyIndex == 3)
                                        {
                                            MachineData2.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,IData," + IS_String;
                                        }
                                        else if (MachineFyIndex == 4)
                                        {
                                            MachineData3.ReceiveToInformation(IS_String, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,IData," + IS_String;
                                        }
                                        PollState = 4;
                                        this.stage = StageName.SendByte;
                                    }
                                    else if ((b.Length == 22) && (b[0] == 0x23 && b[6] == 0x20) && (b[21] == 0x0d))
                                    {
                                        // A Format M+ F frame must be exactly 22 bytes with the
                                        // same markers as in Format M.
                                        int MachineFyIndex;
                                        // Twenty-one bytes are copied, so the carriage return
                                        // stays a zero in the 22-byte buffer.
                                        for (int count = 0; count < b.Length - 1; count++)
                                            f[count] = b[count];
                                        FS = FtoMuiltLan(System.Text.Encoding.ASCII.GetString(f));
                                        Hub.getF(FS);
                                        FSMutil = FtoUI(System.Text.Encoding.ASCII.GetString(f));
                                        MachineFyIndex = MachineIndex;
                                        if (MachineFyIndex == 1)
                                        {
                                            MachineData0.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M1,FData," + FSMutil;
                                        }
                                        else if (MachineFyIndex == 2)
                                        {
                                            MachineData1.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M2,FData," + FSMutil;
                                        }
                                        else if (MachineFyIndex == 3)
                                        {
                                            MachineData2.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M3,FData," + FSMutil;
                                        }
                                        else if (MachineFyIndex == 4)
                                        {
                                            MachineData3.ReceiveToRoating(FS, ConfigData[MachineIndex - 1, 1]);
                                            NetString = "M4,FData," + FSMutil;
                                        }
                                        // PollState returns to 1 and ReciveF is set. The stage
                                        // stays at ReceiveByte. When the save block at the end of
                                        // this case next runs, ReciveF makes it call NextMachine,
                                        // so each machine's Q1, Q2, I, F round ends with a save.
                                        PollState = 1;
                                        ReciveF = true;
                                    }
                                    else
                                    {
                                        // In Format M+ the third error moves to the next machine
                                        // instead of returning to TestCon. Below three errors,
                                        // PollState steps back one, with a floor of 1.
                                        if (ConnectStatus[MachineIndex - 1])
                                        {
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                ConnectStatus[MachineIndex - 1] = false;
                                                NextMachine();
                                                break;
                                            }
                                            PollState--;
                                            if (PollState < 1)
                                            {
                                                PollState = 1;
                                            }
                                            this.stage = StageName.SendByte;
                                        }
                                        else
                                        {
                                            // When the machine is not marked connected, the third
                                            // error stores a lost-machine text that names its
                                            // index, with any index other than 1 to 3 giving M4.
                                            // It then closes the link and moves on. The break
                                            // skips this tick's forwarding.
                                            ErrorCount++;
                                            if (ErrorCount > 2)
                                            {
                                                ErrorCount = 0;
                                                if (MachineIndex == 1)
                                                    NetString = "M1,Machine not connect";
                                                else if (MachineIndex == 2)
                                                    NetString = "M2,Machine not connect";
                                                else if (MachineIndex == 3)
                                                    NetString = "M3,Machine not connect";
                                                else NetString = "M4,Machine not connect";
                                                ConnectStatus[MachineIndex - 1] = false;
                                                this.ConnOBJ.DisConnect();
                                                NextMachine();
                                                break;
                                            }
                                            PollState--;
                                            if (PollState < 1)
                                            {
                                                PollState = 1;
                                            }
                                            this.stage = StageName.SendByte;
                                        }
                                    } 
                                }
                                #endregion
								
                                // NetString is a field and keeps its last value between ticks. It
                                // goes to the local socket whenever that connection is marked
                                // correct and the text is not empty.
                                if (Net.SocketServerOneTcpUser.ConnectCorrect)
                                {
                                    if (NetString != "")
                                    {
                                        Socket.ServerSendCommand(NetString);
                                    }
                                }
                                // The same text goes to the remote server's clients while a remote
                                // client is connected.
                                if (Net.RemoteServerOneTcpUser.NetClientCon)
                                {
                                    if (NetString != "")
                                    {
                                        NetSocketServer.ServerSendCommand(NetString);
                                    }
                                }
                            }
                            else if (b != null)
                            {
                                // A JBUS reply is not parsed; the next read of the cycle follows.
                                this.stage = StageName.SendByte;
                            }
                            else if (b == null)
                            {
                                // No reply at all: the same ErrorCount as for bad frames is used,
                                // and the connected and unconnected cases behave the same, moving
                                // to the next machine after three empty reads. The stage stays at
                                // ReceiveByte, so the next tick reads again without sending a new
                                // request.
                                if (ConnectStatus[MachineIndex - 1])
                                {

                                    ErrorCount++;
                                    if (ErrorCount > 2)
                                    {
                                        ConnectStatus[MachineIndex - 1] = false;
                                        ErrorCount = 0;
                                        NextMachine();
                                        break;
                                    }
                                }
                                else
                                {

                                    ErrorCount++;
                                    if (ErrorCount > 2)
                                    {
                                        ConnectStatus[MachineIndex - 1] = false;
                                        ErrorCount = 0;
                                        NextMachine();
                                        break;
                                    }
                                }
                            }
                            // Data is saved only when logging is on (datalogonoff). One condition
                            // is an open event window, EventTrig above 0, and more than one second
                            // (10,000,000 ticks of 100 ns) since the last save. The other is
                            // M_AddBaseTime seconds passed while ConnOBJ is connected. With
                            // M_AddBaseTime 60 and no events, that means about one save per
                            // minute.
                            if (((EventTrig > 0 && System.DateTime.Now.Ticks - LastAddBaseTime > 10000000L) || ((System.DateTime.Now.Ticks - LastAddBaseTime > 10000000 * M_AddBaseTime) && (ConnOBJ.IsConnect))) && datalogonoff)
                            {
                                // Each save lowers EventTrig by one, so a window opened at 10
                                // closes after ten saves.
                                if (this.EventTrig > 0)
                                    this.EventTrig--;
                                // All four data objects are saved together, then DBDelete runs.
                                // The save does not depend on which machine was just polled.
                                MachineData0.AddToBank();
                                MachineData1.AddToBank();
                                MachineData2.AddToBank();
                                MachineData3.AddToBank();
                                // DBDelete runs after every local save.
                                DBDelete();

                                // NextMachine is held back until a save happens. Clearing ReciveF
                                // first makes the move happen once for each F reply.
                                if (ReciveF == true)
                                {
                                    ReciveF = false;
                                    NextMachine();
                                }

                                // The save time is taken after the save, so the next interval is
                                // counted from the end of it.
                                LastAddBaseTime = System.DateTime.Now.Ticks;
                            }
                        break;
                        // ControlCommand and CheckCommand only hand control on, one tick each, and
                        // reach SendByte on the second tick.
                        case StageName.ControlCommand:
                            this.stage = StageName.CheckCommand;
                            break;
                        case StageName.CheckCommand:
                            this.stage = StageName.SendByte;
                            break;
                    }
                }
                else
                {
                    // In client mode this instance polls no hardware. It reads the latest text
                    // relayed by the remote client.
                    String receivedData = "";
                    byte[] HeadByte = new byte[8];
                    String NetConfigName = ConfigData[0, 0];
                    // The client reconnects first whenever ConState is false.
                    if (!NetSocketClient.ConState)
                    {
                        NetSocketClient.Connect();
                    }
                    // The raw text goes to the local socket unchanged, before any conversion,
                    // while that socket is marked correct and the text is not empty.
                    receivedData = Net.RemoteClient.remoteClientData;
                    if (Net.SocketServerOneTcpUser.ConnectCorrect)
                    {
                        if(Net.RemoteClient.remoteClientData != "")
                            Socket.ServerSendCommand(receivedData);
                    }

                    // Text that reports a lost machine is kept as it is. Any other non-empty text
                    // goes through ConvertUPSString first.
                    if(receivedData.Length != 0 && receivedData.IndexOf("Machine not connect") == -1)
                        receivedData = ConvertUPSString(receivedData);
                    // A Q1 line is 57 characters with '(' at index 10, which matches a
                    // ten-character prefix such as "M1,Q1Data," followed by 46 frame characters
                    // and one more. Adding a carriage return rebuilds a 47-character frame, so
                    // offsets 19 and 38 mean the same as in local mode. Characters 3 and 4 give
                    // the protocol name ("Q1" in that example), and characters 0 and 1 give the
                    // machine.
                    if (receivedData != "" && receivedData.Length == 57 && receivedData.Substring(10, 1) == "(")
                    {
                        String formatString = receivedData.Substring(10, 46) + "\r";
                        String GetConfigName = receivedData.Substring(3, 2);
                        // In Format M, status tracking here covers only lines prefixed M1. Lines
                        // for M2 to M4 skip the event handling and go straight to ReceiveToData
                        // below.
                        if (ForceChange == true)
                        {
                            #region<M>
                            if (receivedData.Substring(0, 2) == "M1")
                            {
                                // The status characters come from offsets 38 to 45 of the rebuilt
                                // frame, the same positions as in a local Q1 frame.
                                HeadByte = Encoding.ASCII.GetBytes(formatString.Substring(38, 8));
                                String[] EmailTo = AllSettingData[8].Split(new char[] { ',' });
                                String[] EmailFrom = AllSettingData[9].Split(new char[] { ',' });
                                String[] EmailUser = AllSettingData[10].Split(new char[] { ',' });
                                String[] SMSISPInfo = AllSettingData[24].Split(new char[] { ',' });
                                String[] SMSUSERNAME = AllSettingData[25].Split(new char[] { ',' });
                                String SMSGetName = AllSettingData[26];
                                // Overload is tested on the rebuilt frame directly, with the same
                                // threshold of 105 and the same EventOverLoad edge flag as in
                                // local mode.
                                int Odvitemp = System.Convert.ToInt16(formatString.Substring(19, 3));
                                if (Odvitemp > 105)
                                {
                                    if (EventOverLoad == false)
                                    {
                                        EventOverLoad = true;
                                        MachineName = "Machine1";
                                        MachineData0.AddEventToBank(MachineName, 8);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                        
                                        #region Emai alert
                                        String[] EmailSetCheckByte = AllSettingData[20].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[36].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                    }
                                }
                                else
                                {
                                    if (EventOverLoad == true)
                                    {
                                        EventOverLoad = false;
                                    }
                                }
                                // The first relayed status becomes the baseline. Positions 2 and 4
                                // are skipped for events, and EventTrig is raised only for
                                // positions that log an event.
                                if (EventString1[0] == 0)
                                {
                                    HeadByte.CopyTo(EventString1, 0);
                                    for (int count = 0; count < 7; count++)
                                    {
                                        if (EventString1[count] == 0x31)
                                        {
                                            MachineName = "Machine1";
                                            if (count != 4 && count != 2)
                                            {
                                                MachineData0.AddEventToBank(MachineName, count + 1);
                                                if (EventTrig == 0)
                                                    EventTrig = 10;
                                            }
                                        }
                                    }
                                    double temprry = System.Convert.ToDouble(formatString.Substring(13, 5));
                                    if (EventString1[0] == 0x31)
                                    {
                                        String[] PF_Shutdown_Setting;
                                        String ShutDown_Overload = "";
                                        PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                        // Client mode starts the same OS countdown and sends the
                                        // same socket message, but it never arms a UPS shutdown
                                        // timer. This baseline power-fail path logs no event 12.
                                        if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                        {
                                            String tempCheckByte = PF_Shutdown_Setting[2];
                                            if (tempCheckByte != "0")
                                            {
                                                int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                ShutDown_Overload = "ShutdownPF:" + tempCheckByte;
                                                this.OSShutdownPowerFailueTimer.Enabled = true;
                                                downcount = System.Convert.ToInt16(tempCheckByte) - 1;
                                            }
                                            if (ShutDown_Overload != "")
                                            {
                                                Socket.ServerSendCommand(ShutDown_Overload);
                                                inPFTimer = true;
                                                ShutDown_Overload = "";
                                                Thread.Sleep(1000);
                                            }
                                        }


                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                    }
                                    // A battery-low character in the first relayed status uses
                                    // parts 3 and 4 of setting 6, as in local mode.
                                    if (EventString1[1] == 0x31)
                                    {
                                        String[] BatL_Shutdown_Setting;
                                        String ShutDown_BatL = "";

                                        BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });


                                        // A battery-low countdown started from the first relayed
                                        // status logs event 12 after its message.
                                        if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                        {
                                            String tempCheckByte = BatL_Shutdown_Setting[4];
                                            if (tempCheckByte != "0")
                                            {
                                                int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                ShutDown_BatL = "ShutdownBatL:" + tempCheckByte;
                                                this.OSShutdownBatteryLowTimer.Enabled = true;
                                            }
                                            else if (tempCheckByte == "0")
                                            {
                                                this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                ShutDown_BatL = "ShutdownBatL:0";
                                                this.OSShutdownBatteryLowTimer.Enabled = true;

                                            }
                                            if (ShutDown_BatL != "")
                                            {
                                                Socket.ServerSendCommand(ShutDown_BatL);
                                                inBatLTimer = true;
                                                ShutDown_BatL = "";
                                                Thread.Sleep(1000);
                                                MachineData0.AddEventToBank(MachineName, 12);

                                            }
                                        }
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion

                                    }
                                    // The capacity handling matches local Format M: event 16 is
                                    // logged once, and the count timer runs at 100 ms when setting
                                    // 59 enables it.
                                    if (!inSingleCapCountTimer && countCap())
                                    {
                                        if (!IsOnceBatteryCapacityLow)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 16);
                                            IsOnceBatteryCapacityLow = true;
                                        }
                                        String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                        if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                        {
                                            this.SingleBatteryCapLowCountTimer.Enabled = true;
                                            this.SingleBatteryCapLowCountTimer.Interval = 100;
                                            MachineData0.AddEventToBank(MachineName, 16);
                                        }
                                    }

                                    // Position 3 in the first relayed status only sends alerts.
                                    if (EventString1[3] == 0x31)
                                    {
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                    }

                                    // TestStatus follows position 5 of the first relayed status: a
                                    // '1' sets it and sends the alerts from settings 22 and 38.
                                    if (EventString1[5] == 0x31)
                                    {
                                        TestStatus = true;
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                    }
                                    // A '0' clears TestStatus only. BatteryDischargeTestStatus is
                                    // not touched in client mode.
                                    if (EventString1[5] == 0x30)
                                    {
                                        TestStatus = false;
                                    }
                                }
                                else
                                {
                                    // Later relayed lines for M1 are compared with EventString1
                                    // exactly as local frames are. The new status is stored at the
                                    // end of the block.
                                    HeadByte.CopyTo(EventString2, 0);
                                    MachineName = "Machine1";
                                    // Power restored: the countdown is cancelled under the same
                                    // setting 44 and setting 61 rule. The stop message is sent as
                                    // soon as that rule holds, with no check of the shutdown
                                    // options and no UPS timer or event 14. Alerts and event 9
                                    // follow.
                                    if (EventString1[0] == 0x31 && EventString2[0] == 0x30)
                                    {
                                        if (AllSettingData[44] == "True" && (inPFTimer || AllSettingData[61] == "T"))
                                        {
                                            inPFTimer = false;
                                            OSShutdownPowerFailueTimer.Enabled = false;
                                            Socket.ServerSendCommand(@"ShutdownPF Stop");
                                            Thread.Sleep(1000);
                                        }
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[18].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[34].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        
                                        MachineData0.AddEventToBank(MachineName, 9);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                    }
                                    // Battery recovered: only a running battery-low countdown is
                                    // cancelled. This path has no alerts and no event.
                                    if (EventString1[1] == 0x31 && EventString2[1] == 0x30)
                                    {
                                        if (AllSettingData[44] == "True" && inBatLTimer)
                                        {
                                            inBatLTimer = false;
                                            OSShutdownBatteryLowTimer.Enabled = false;
                                            Socket.ServerSendCommand("ShutdownBatL Stop");
                                            Thread.Sleep(1000);
                                        }
                                    }
                                    // The capacity countdown stops once countCap no longer reports
                                    // the condition, and the stop message goes out at once.
                                    if (AllSettingData[44] == "True" && inSingleCapCountTimer && !countCap())
                                    {
                                        inSingleCapCountTimer = false;
                                        SingleBatteryCapLowCountTimer.Enabled = false;
                                        OSShutdownBatteryCapLowTimer.Enabled = false;
                                        Socket.ServerSendCommand("ShutdownBatCL Stop");
                                        Thread.Sleep(1000);
                                    }
                                    // Power failure begins: alerts, event 1, then the OS
                                    // countdown. This path logs no event 12.
                                    if (EventString1[0] == 0x30 && EventString2[0] == 0x31)
                                    {
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        MachineData0.AddEventToBank(MachineName, 1);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                        String sDuration = "";
                                        String[] PF_Shutdown_Setting;

                                        PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                        // The countdown starts only when it is enabled, acpiSwitch
                                        // is off and none is running.
                                        if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                        {
                                            String tempCheckByte = PF_Shutdown_Setting[2];
                                            if (tempCheckByte != "0")
                                            {
                                                // For example "1" gives 60000 ms and downcount 0.
                                                int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                                sDuration = "ShutdownPF:" + tempCheckByte;
                                                this.OSShutdownPowerFailueTimer.Enabled = true;
                                                downcount = System.Convert.ToInt16(tempCheckByte) - 1;
                                            }
                                            if (sDuration != "")
                                            {
                                                Socket.ServerSendCommand(sDuration);
                                                inPFTimer = true;
                                                sDuration = "";
                                                Thread.Sleep(1000);
                                            }
                                        }
                                    }

                                    //Ups Low Battery
                                    if (EventString1[1] == 0x30 && EventString2[1] == 0x31)
                                    {
                                        #region Email alert
                                        // Battery low begins: alerts first, then the countdown,
                                        // then event 2, which here comes last.
                                        String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        String sDuration_BatL = "";
                                        String[] BatL_Shutdown_Setting;

                                        BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });
                                        // A "0" delay again gives a 1000 ms timer. This path logs
                                        // no event 12.
                                        if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                        {
                                            String tempCheckByte = BatL_Shutdown_Setting[4];
                                            if (tempCheckByte != "0")
                                            {
                                                int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                                this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                                sDuration_BatL = "ShutdownBatL:" + tempCheckByte;
                                                this.OSShutdownBatteryLowTimer.Enabled = true;
                                            }
                                            else if (tempCheckByte == "0")
                                            {
                                                this.OSShutdownBatteryLowTimer.Interval = 1000;
                                                sDuration_BatL = "ShutdownBatL:0";
                                                this.OSShutdownBatteryLowTimer.Enabled = true;

                                            }
                                            if (sDuration_BatL != "")
                                            {
                                                Socket.ServerSendCommand(sDuration_BatL);
                                                inBatLTimer = true;
                                                sDuration_BatL = "";
                                                Thread.Sleep(1000);
                                            }
                                        }
                                        // Event 2 is logged whether or not a countdown started.
                                        MachineData0.AddEventToBank(MachineName, 2);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                    }
                                    
                                    // The capacity check repeats on each compared line while
                                    // inSingleCapCountTimer is false.
                                    if ((!inSingleCapCountTimer) && (countCap()))
                                    {
                                        if (!IsOnceBatteryCapacityLow)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 16);
                                            IsOnceBatteryCapacityLow = true;
                                        }
                                        String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                        if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                        {
                                            this.SingleBatteryCapLowCountTimer.Enabled = true;
                                            this.SingleBatteryCapLowCountTimer.Interval = 100;
                                            MachineData0.AddEventToBank(MachineName, 16);
                                        }
                                    }

                                    // Position 3 changing from '0' to '1' sends alerts and logs
                                    // event 4.
                                    if (EventString1[3] == 0x30 && EventString2[3] == 0x31)
                                    {
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        MachineData0.AddEventToBank(MachineName, 4);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                    }
                                    // A test start sets TestStatus and always logs event 6 in
                                    // client mode.
                                    if (EventString1[5] == 0x30 && EventString2[5] == 0x31)
                                    {
                                        TestStatus = true;
                                        #region Email alert
                                        String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, NetConfigName + "," + EmailSetCheckByte[1], PrePath);
                                        }
                                        #endregion
                                        #region SMS alert
                                        EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string SMSNetString_G = NetConfigName + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSUSERNAME[0], SMSUSERNAME[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        MachineData0.AddEventToBank(MachineName, 6);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                    }
                                    // The new status becomes the reference for the next relayed M1
                                    // line.
                                    EventString2.CopyTo(EventString1, 0);
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            #region<M+>
                            // Format M+ in client mode keys everything by the M1 to M4 prefix of
                            // the relayed line instead of MachineIndex. Row n - 1 of ConfigData
                            // gives the name, and the MultiEventString arrays hold each machine's
                            // previous status.
                            byte[] EventString1Multi = new byte[8];
                            byte[] EventString2Multi = new byte[8];
                            String NetConfigNametemp = "";
                            String[] EmailTo = AllSettingData[8].Split(new char[] { ',' });
                            String[] EmailFrom = AllSettingData[9].Split(new char[] { ',' });
                            String[] EmailUser = AllSettingData[10].Split(new char[] { ',' });
                            String[] SMSISPInfo = AllSettingData[24].Split(new char[] { ',' });
                            String[] SMSPhno = AllSettingData[25].Split(new char[] { ',' });
                            String SMSGetName = AllSettingData[26];
                            bool Continue;
                            // Continue is true when the machine named by the prefix has no stored
                            // status yet, which means its first byte is still 0. A prefix outside
                            // M1 to M4 gives false.
                            if ((receivedData.Substring(0, 2) == "M1") && MultiEventString11[0] == 0 || (receivedData.Substring(0, 2) == "M2") && MultiEventString21[0] == 0
                                || (receivedData.Substring(0, 2) == "M3") && MultiEventString31[0] == 0 || (receivedData.Substring(0, 2) == "M4") && MultiEventString41[0] == 0)
                            {
                                Continue = true;
                            }
                            else
                                Continue = false;
                            if (Continue)
                            {
                                // The status characters come from offsets 38 to 45 of the rebuilt
                                // frame. They are stored as the baseline for the machine in the
                                // prefix.
                                HeadByte = Encoding.ASCII.GetBytes(formatString.Substring(38, 8));
                                if (receivedData.Substring(0, 2) == "M1")
                                {
                                    MachineName = "Machine1";
                                    NetConfigNametemp = ConfigData[0, 0];
                                    HeadByte.CopyTo(MultiEventString11, 0);
                                    MultiEventString11.CopyTo(EventString1Multi, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M2")
                                {
                                    MachineName = "Machine2";
                                    NetConfigNametemp = ConfigData[1, 0];
                                    HeadByte.CopyTo(MultiEventString21, 0);
                                    MultiEventString21.CopyTo(EventString1Multi, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M3")
                                {
                                    MachineName = "Machine3";
                                    NetConfigNametemp = ConfigData[2, 0];
                                    HeadByte.CopyTo(MultiEventString31, 0);
                                    MultiEventString31.CopyTo(EventString1Multi, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M4")
                                {
                                    MachineName = "Machine4";
                                    NetConfigNametemp = ConfigData[3, 0];
                                    HeadByte.CopyTo(MultiEventString41, 0);
                                    MultiEventString41.CopyTo(EventString1Multi, 0);
                                }
                                // Overload uses the shared EventOverLoad flag. Event 8 is logged
                                // after the alerts.
                                int Odvitemp = System.Convert.ToInt16(formatString.Substring(19, 3));
                                if (Odvitemp > 105)
                                {
                                    if (EventOverLoad == false)
                                    {
                                        EventOverLoad = true;
                                        #region EmailAlert
                                        String[] EmailSetCheckByte = AllSettingData[20].Split(new char[] { ',' });
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                            EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                        }
                                        #endregion
                                        #region SMSAlert
                                        EmailSetCheckByte = AllSettingData[36].Split(new char[] { ',' }, 2);
                                        if (EmailSetCheckByte[0] == "True")
                                        {
                                            String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                            if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                            }
                                            else
                                            {
                                                SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                            }
                                        }
                                        #endregion
                                        // MachineName was set from the prefix above, so the event
                                        // carries that machine's name.
                                        MachineData0.AddEventToBank(MachineName, 8);
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                    }
                                }
                                else
                                {
                                    if (EventOverLoad == true)
                                    {
                                        EventOverLoad = false;
                                    }
                                }


                                // Unlike the local Format M+ first frame, EventTrig is raised for
                                // positions 2 and 4 as well, although they log no event.
                                for (int count = 0; count < 7; count++)
                                {
                                    if (EventString1Multi[count] == 0x31)
                                    {
                                        if (count != 4 && count != 2)
                                        {
                                            MachineData0.AddEventToBank(MachineName, count + 1);
                                        }
                                        if (EventTrig == 0)
                                            EventTrig = 10;
                                        
                                    }
                                }
                                // Power failure in the first relayed status starts the OS
                                // countdown without event 12 and without a UPS timer.
                                if (EventString1Multi[0] == 0x31)
                                {
                                    String[] PF_Shutdown_Setting;
                                    String ShutDown_Overload = "";
                                    PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                    if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                    {
                                        String tempCheckByte = PF_Shutdown_Setting[2];
                                        if (tempCheckByte != "0")
                                        {
                                            int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                            this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                            ShutDown_Overload = "ShutdownPF:" + tempCheckByte;
                                            this.OSShutdownPowerFailueTimer.Enabled = true;
                                            downcount = System.Convert.ToInt16(tempCheckByte) - 1;
                                        }
                                        if (ShutDown_Overload != "")
                                        {
                                            Socket.ServerSendCommand(ShutDown_Overload);
                                            inPFTimer = true;
                                            ShutDown_Overload = "";
                                            Thread.Sleep(1000);
                                        }
                                    }

                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion
                                }
                                // Battery low in the first relayed status also starts its
                                // countdown without event 12.
                                if (EventString1Multi[1] == 0x31)
                                {
                                    String[] BatL_Shutdown_Setting;
                                    String ShutDown_BatL = "";

                                    BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                    // A "0" delay gives a 1000 ms timer, as on every battery-low
                                    // path.
                                    if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                    {
                                        String tempCheckByte = BatL_Shutdown_Setting[4];
                                        if (tempCheckByte != "0")
                                        {
                                            int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                            this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                            ShutDown_BatL = "ShutdownBatL:" + tempCheckByte;
                                            this.OSShutdownBatteryLowTimer.Enabled = true;
                                        }
                                        else if (tempCheckByte == "0")
                                        {
                                            this.OSShutdownBatteryLowTimer.Interval = 1000;
                                            ShutDown_BatL = "ShutdownBatL:0";
                                            this.OSShutdownBatteryLowTimer.Enabled = true;

                                        }
                                        if (ShutDown_BatL != "")
                                        {
                                            Socket.ServerSendCommand(ShutDown_BatL);
                                            inBatLTimer = true;
                                            ShutDown_BatL = "";
                                            Thread.Sleep(1000);
                                        }
                                    }

                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion

                                }
                                // This path starts only the count timer: no event 16 is logged and
                                // the one-shot flag is not used.
                                if (!inMultiCapCountTimer && countCap())
                                {
                                    String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                    if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                    {
                                        this.MultiBatteryCapLowCountTimer.Enabled = true;
                                        this.MultiBatteryCapLowCountTimer.Interval = 100;
                                    }
                                }

                                // Position 3 in the first relayed status only sends alerts.
                                if (EventString1Multi[3] == 0x31)
                                {
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion

                                }

                                // Position 5 sets TestStatus and sends alerts.
                                if (EventString1Multi[5] == 0x31)
                                {
                                    TestStatus = true;
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion

                                }
                                // A '0' at position 5 clears TestStatus.
                                if (EventString1Multi[5] == 0x30)
                                {
                                    TestStatus = false;
                                }
                            }
                            else
                            {
                                // Later relayed lines: the machine's stored status and the new one
                                // are placed side by side for comparison.
                                HeadByte = Encoding.ASCII.GetBytes(formatString.Substring(38, 8));
                                if (receivedData.Substring(0, 2) == "M1")
                                {
                                    MachineName = "Machine1";
                                    NetConfigNametemp = ConfigData[0, 0];
                                    MultiEventString11.CopyTo(EventString1Multi, 0);
                                    HeadByte.CopyTo(EventString2Multi, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M2")
                                {
                                    MachineName = "Machine2";
                                    NetConfigNametemp = ConfigData[1, 0];
                                    MultiEventString21.CopyTo(EventString1Multi, 0);
                                    HeadByte.CopyTo(EventString2Multi, 0);
                                }
                                else if (receivedData.Substring(0, 2) == "M3")
                                {
                                    MachineName = "Machine3";
                                    NetConfigNametemp = ConfigData[2, 0];
                                    MultiEventString31.CopyTo(EventString1Multi, 0);
                                    HeadByte.CopyTo(EventString2Multi, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M4")
                                {
                                    MachineName = "Machine4";
                                    NetConfigNametemp = ConfigData[3, 0];
                                    MultiEventString41.CopyTo(EventString1Multi, 0);
                                    HeadByte.CopyTo(EventString2Multi, 0);
                                }

                                // Power restored: the countdown is cancelled under the setting 44
                                // and setting 61 rule, and the stop message goes out at once.
                                // Event 9 and alerts follow.
                                if (EventString1Multi[0] == 0x31 && EventString2Multi[0] == 0x30)
                                {
                                    if (AllSettingData[44] == "True" && (inPFTimer || AllSettingData[61] == "T"))
                                    {
                                        inPFTimer = false;
                                        OSShutdownPowerFailueTimer.Enabled = false;
                                        Socket.ServerSendCommand(@"ShutdownPF Stop");
                                        Thread.Sleep(1000);
                                    }
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[18].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[34].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion

                                    MachineData0.AddEventToBank(MachineName, 9);
                                    if (EventTrig == 0)
                                        EventTrig = 10;
                                }


                                // Battery recovered: only a running countdown is cancelled. There
                                // are no alerts and no event.
                                if (EventString1Multi[1] == 0x31 && EventString2Multi[1] == 0x30)
                                {
                                    if (AllSettingData[44] == "True" && inBatLTimer)
                                    {
                                        inBatLTimer = false;
                                        OSShutdownBatteryLowTimer.Enabled = false;
                                        Socket.ServerSendCommand("ShutdownBatL Stop");
                                        Thread.Sleep(1000);
                                    }
                                }
                                // The capacity countdown stops once countCap no longer reports the
                                // condition.
                                if (AllSettingData[44] == "True" && inMultiCapCountTimer && !countCap())
                                {
                                    inMultiCapCountTimer = false;
                                    MultiBatteryCapLowCountTimer.Enabled = false;
                                    OSShutdownBatteryCapLowTimer.Enabled = false;
                                    Socket.ServerSendCommand("ShutdownBatCL Stop");
                                    Thread.Sleep(1000);
                                }

                                // Power failure begins: alerts, then the countdown, then event 1.
                                if (EventString1Multi[0] == 0x30 && EventString2Multi[0] == 0x31)
                                {
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[16].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[32].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion
                                    String sDuration = "";
                                    String[] PF_Shutdown_Setting;

                                    PF_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                    if ((PF_Shutdown_Setting[1] == "T") && (acpiSwitch == false) && (!inPFTimer))
                                    {
                                        String tempCheckByte = PF_Shutdown_Setting[2];
                                        if (tempCheckByte != "0")
                                        {
                                            // The minutes-to-milliseconds rule is the same as on
                                            // the other paths.
                                            int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                            this.OSShutdownPowerFailueTimer.Interval = time_Minute;
                                            sDuration = "ShutdownPF:" + tempCheckByte;
                                            this.OSShutdownPowerFailueTimer.Enabled = true;
                                            downcount = System.Convert.ToInt16(tempCheckByte) - 1;
                                        }
                                        if (sDuration != "")
                                        {
                                            Socket.ServerSendCommand(sDuration);
                                            inPFTimer = true;
                                            sDuration = "";
                                            Thread.Sleep(1000);
                                        }
                                    }
                                    // Event 1 is logged after the countdown step here.
                                    MachineData0.AddEventToBank(MachineName, 1);
                                    if (EventTrig == 0)
                                        EventTrig = 10;
                                }

                                //Ups Low Battery
                                if (EventString1Multi[1] == 0x30 && EventString2Multi[1] == 0x31)
                                {
                                    #region Email alert
                                    // Battery low begins: alerts, then the countdown, then event
                                    // 2.
                                    String[] EmailSetCheckByte = AllSettingData[17].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[33].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        String SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion
                                    String sDuration = "";
                                    String[] BatL_Shutdown_Setting;

                                    BatL_Shutdown_Setting = AllSettingData[6].Split(new char[] { ',' });

                                    if ((BatL_Shutdown_Setting[3] == "T") && (acpiSwitch == false) && (!inBatLTimer))
                                    {
                                        String tempCheckByte = BatL_Shutdown_Setting[4];
                                        if (tempCheckByte != "0")
                                        {
                                            int time_Minute = System.Convert.ToInt16(tempCheckByte) * 60 * 1000;
                                            this.OSShutdownBatteryLowTimer.Interval = time_Minute;
                                            sDuration = "ShutdownBatL:" + tempCheckByte;
                                            this.OSShutdownBatteryLowTimer.Enabled = true;
                                        }
                                        else if (tempCheckByte == "0")
                                        {
                                            // A "0" delay gives a 1000 ms timer.
                                            this.OSShutdownBatteryLowTimer.Interval = 1000;
                                            sDuration = "ShutdownBatL:0";
                                            this.OSShutdownBatteryLowTimer.Enabled = true;

                                        }
                                        if (sDuration != "")
                                        {
                                            Socket.ServerSendCommand(sDuration);
                                            inBatLTimer = true;
                                            sDuration = "";
                                            Thread.Sleep(1000);
                                        }
                                    }
                                    MachineData0.AddEventToBank(MachineName, 2);
                                    if (EventTrig == 0)
                                        EventTrig = 10;
                                }
                                
                                // Only the count timer is started. No event 16 is logged on this
                                // path.
                                if ((!inMultiCapCountTimer) && (countCap()))
                                {
                                    String[] BatCapL_Shutdown_Setting = AllSettingData[59].Split(new char[] { ',' });
                                    if ((BatCapL_Shutdown_Setting[1] == "T") && (acpiSwitch == false))
                                    {
                                        this.MultiBatteryCapLowCountTimer.Enabled = true;
                                        this.MultiBatteryCapLowCountTimer.Interval = 100;
                                    }
                                }

                                // Position 3 changing from '0' to '1' sends alerts and logs event
                                // 4.
                                if (EventString1Multi[3] == 0x30 && EventString2Multi[3] == 0x31)
                                {
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[21].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[37].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion
                                    MachineData0.AddEventToBank(MachineName, 4);
                                    if (EventTrig == 0)
                                        EventTrig = 10;
                                }

                                // A test start sets TestStatus and logs event 6.
                                if (EventString1Multi[5] == 0x30 && EventString2Multi[5] == 0x31)
                                {
                                    TestStatus = true;
                                    #region Email alert
                                    String[] EmailSetCheckByte = AllSettingData[22].Split(new char[] { ',' });
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string EmailNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        EmailFunction.Email.SendMail(EmailTo, EmailFrom, EmailUser, EmailNetString_G, PrePath);
                                    }
                                    #endregion
                                    #region SMS alert
                                    EmailSetCheckByte = AllSettingData[38].Split(new char[] { ',' }, 2);
                                    if (EmailSetCheckByte[0] == "True")
                                    {
                                        string SMSNetString_G = NetConfigNametemp + "," + EmailSetCheckByte[1];
                                        if (SMSISPInfo[0].Equals("http://www.clickatell.com/"))
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, SMSISPInfo[1], "", "", PrePath);
                                        }
                                        else
                                        {
                                            SMSFuntion.SMS.SendSMS(SMSISPInfo[0], SMSPhno[0], SMSPhno[1], SMSNetString_G, SMSGetName, "", "", "", PrePath);
                                        }
                                    }
                                    #endregion

                                    MachineData0.AddEventToBank(MachineName, 6);
                                    if (EventTrig == 0)
                                        EventTrig = 10;
                                }
                                // The new status is saved back to the snapshot for the machine in
                                // the prefix.
                                if (receivedData.Substring(0, 2) == "M1")
                                {
                                    EventString2Multi.CopyTo(MultiEventString11, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M2")
                                {
                                    EventString2Multi.CopyTo(MultiEventString21, 0);
                                }
                                else if (receivedData.Substring(0, 2) == "M3")
                                {
                                    EventString2Multi.CopyTo(MultiEventString31, 0);
                                }

                                else if (receivedData.Substring(0, 2) == "M4")
                                {
                                    EventString2Multi.CopyTo(MultiEventString41, 0);
                                }
                            }
                            #endregion
                        }
                    

                        // Every Q1 line, in either format, updates the matching data object with
                        // the rebuilt frame and the protocol name from the prefix. A prefix
                        // outside M1 to M4 updates nothing.
                        if (receivedData.Substring(0, 2) == "M1")
                        {
                            MachineData0.ReceiveToData(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M2")
                        {
                            MachineData1.ReceiveToData(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M3")
                        {
                            MachineData2.ReceiveToData(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M4")
                        {
                            MachineData3.ReceiveToData(formatString, GetConfigName);
                        }
                        // remoteRecive marks that a recognised line arrived in this tick, which
                        // allows the save below.
                        remoteRecive = true;
                    }
                    else if (receivedData != "" && receivedData.Length == 31 && receivedData.Substring(9,1)=="#")
                    {
                        // An F line is 31 characters with '#' at index 9, which matches a
                        // nine-character prefix such as "M1,FData," followed by 22 characters.
                        // Twenty-one of those characters plus a carriage return rebuild a
                        // 22-character frame.
                        String formatString = receivedData.Substring(9, 21) + "\r";
                        // The protocol name is fixed to "Q1" here instead of being read from the
                        // line.
                        String GetConfigName = "Q1";
                        if (receivedData.Substring(0, 2) == "M1")
                        {
                            MachineData0.ReceiveToRoating(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M2")
                        {
                            MachineData1.ReceiveToRoating(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M3")
                        {
                            MachineData2.ReceiveToRoating(formatString, GetConfigName);
                        }
                        else if (receivedData.Substring(0, 2) == "M4")
                        {
                            MachineData3.ReceiveToRoating(formatString, GetConfigName);
                        }
                        remoteRecive = true;
                    }
                    else
                    {
                        // Any other text, including empty text or a lost-machine report, clears
                        // remoteRecive, which blocks the save below.
                        remoteRecive = false;
                    }

                    // Client mode saves only on the M_AddBaseTime interval, and only in a tick
                    // that just received a recognised line. EventTrig is not used here, and
                    // DBDelete is not called.
                    if ((System.DateTime.Now.Ticks - LastAddBaseTime > 10000000 * M_AddBaseTime) && receivedData != "" && remoteRecive)
                    {
                        MachineData0.AddToBank();
                        MachineData1.AddToBank();
                        MachineData2.AddToBank();
                        MachineData3.AddToBank();

                        // The save time is taken after the four saves.
                        LastAddBaseTime = System.DateTime.Now.Ticks;
                    }                        
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Switching the timer back on here restarts polling after every outcome. No other
                // line in this method switches it on.
                PollTimer.Enabled = true;
            }
        }
    }
}
