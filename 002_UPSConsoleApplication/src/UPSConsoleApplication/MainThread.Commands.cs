/*
 * Builds the next outgoing command frame and leaves it in the SendCommandBytes field; MakeSendByte
 * returns nothing. ConnPro picks the encoding: CR-terminated ASCII commands for "Q1" and
 * "Command", a list of register-access fields for "JBUS", and no frame for "new".
 * AllSettingData[1] then picks between frames with no address byte and frames that carry a binary
 * machine number before the CR. With no command string, calls step through polling enquiries
 * driven by the shared PollState and Q1RepeatCount fields, so the order of repeated calls matters.
 * A command string is translated by its first letter, and some shutdown commands also log events
 * and start an OS shutdown. Inputs that match no case leave the previous frame in
 * SendCommandBytes.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Configuration.Install;
using System.Security.Cryptography;
using System.Timers;

namespace UPSConsoleApplication
{
    internal partial class MainThread
    {
        /// <summary>
        /// 要送出的指令集合(Byte)
        /// </summary>
        private void MakeSendByte(string ConnPro, string GUIServerRequest_SetCommand)  // "Q1"
        {
            // An unrecognised ConnPro matches no case, so the previous frame stays in place.
            // Besides SendCommandBytes, this method may also change PollState, Q1RepeatCount and
            // BatteryDischargeTestStatus, and it may trigger event logging and shutdown calls.
            switch (ConnPro)
            {
                case "Q1":
                    // Only the exact text "1" selects the frames with no address byte. Any other
                    // value, null included, goes to the chain branch below. AllSettingData must
                    // have at least two entries for this lookup.
                    if (AllSettingData[1] == "1")//"ServerFirstOrPortA"
                    {
                        // Null and the empty string are treated the same. For PollState 1 to 4,
                        // each call of this kind builds exactly one polling frame.
                        if (GUIServerRequest_SetCommand == null || GUIServerRequest_SetCommand == "")//收到NULL代表1秒鐘不到，主程式開始傳送，500msec進入一次
                        {
                            // PollState is a class field that the JBUS branch also reads and
                            // advances. Values outside 1 to 4 build nothing here, so the caller
                            // sees the previous frame again.
                            switch (PollState)
                            {
                                case 1:
                                    SendCommandBytes = new byte[3];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'Q';
                                    SendCommandBytes[1] = (byte)'1';
                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                    // Polling cycle for one unit: state 1 builds "Q1" on three
                                    // calls in a row, then "I", "F" and "Q5" once each. Starting
                                    // from Q1RepeatCount 1, the calls go 1→2, then 2→3, then 3 resets
                                    // to 0, moves to state 2 and becomes 1. So the third Q1 is
                                    // still built on the call that changes state. That makes six
                                    // calls per cycle, about three seconds at one call every 500
                                    // ms.
                                    if (Q1RepeatCount >= 3)
                                    {
                                        Q1RepeatCount = 0;
                                        PollState = 2;
                                    }
                                    // Runs after the check, so a reset to 0 leaves Q1RepeatCount at 1
                                    // for the next cycle.
                                    Q1RepeatCount = Q1RepeatCount + 1;
                                    break;
                                case 2:
                                    // The "I" enquiry is a single letter plus CR, two bytes in
                                    // all. The next call moves on to "F".
                                    SendCommandBytes = new byte[2];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'I';
                                    SendCommandBytes[1] = 0x0D;//CR(Enter)
                                    PollState = 3;
                                    break;
                                case 3:
                                    // The "F" enquiry has the same two-byte shape as "I". The next
                                    // call builds "Q5", which closes the cycle.
                                    SendCommandBytes = new byte[2];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'F';
                                    SendCommandBytes[1] = 0x0D;//CR(Enter)
                                    PollState = 4;
                                    break;
                                case 4:
                                    SendCommandBytes = new byte[3];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'Q';
                                    SendCommandBytes[1] = (byte)'5';
                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                    // Resetting both counters puts the machine back at its
                                    // starting point. The next three calls then send "Q1" before
                                    // "I" comes round again.
                                    Q1RepeatCount = 1;
                                    PollState = 1;
                                    break;
                            }
                        }
                        else // != NULL 代表遠端有發送指令進來
                        {
                            if (GUIServerRequest_SetCommand != "")
                            {
                                // The command is dispatched on its first character alone. Later
                                // characters are read by fixed index, so each branch needs a
                                // string long enough for the indexes it uses, or Substring or the
                                // indexer throws. First letters other than T, Q, S, R and C build
                                // nothing.
                                switch (GUIServerRequest_SetCommand.Substring(0, 1))
                                {
                                    case "T":
                                        // An exact "T" gives the two-byte frame 'T',0x0D.
                                        // BatteryDischargeTestStatus is set only by "TL" and
                                        // cleared by the other two T forms, so it reflects the
                                        // last T command built in this single-unit branch.
                                        if (GUIServerRequest_SetCommand == "T")
                                        {
                                            SendCommandBytes = new byte[2];
                                            SendCommandBytes[0] = (byte)'T';
                                            SendCommandBytes[1] = 0x0D;//CR(Enter)
                                            BatteryDischargeTestStatus = false;
                                        }
                                        else
                                        {
                                            // Any other T command needs a second character. "TL"
                                            // gives 'T','L',CR. Otherwise characters 1 and 2 are
                                            // copied, so the command needs at least three
                                            // characters: for example "T10" becomes
                                            // 'T','1','0',0x0D, and anything after index 2 is
                                            // ignored.
                                            if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                            {
                                                SendCommandBytes = new byte[3];
                                                SendCommandBytes[0] = (byte)'T';
                                                SendCommandBytes[1] = (byte)'L';
                                                SendCommandBytes[2] = 0x0D;//CR(Enter)
                                                BatteryDischargeTestStatus = true;
                                            }
                                            else
                                            {
                                                SendCommandBytes = new byte[4];
                                                SendCommandBytes[0] = (byte)'T';
                                                // The cast keeps the low 8 bits of the char, so
                                                // ASCII digits reach the frame as their character
                                                // codes.
                                                SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                                SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                                SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                BatteryDischargeTestStatus = false;
                                            }
                                        }
                                        break;
                                    case "Q":
                                        // Every command starting with 'Q' gives the same two
                                        // bytes, 'Q' and CR. Any characters after the 'Q' are
                                        // ignored.
                                        SendCommandBytes = new byte[2];
                                        SendCommandBytes[0] = (byte)'Q';
                                        SendCommandBytes[1] = 0x0D;//CR(Enter)
                                        break;
                                    case "S":
                                        // shutdownDelayMin comes from the second comma-separated
                                        // field of AllSettingData[56], left-padded with '0' to two
                                        // characters. For example, "x,5" gives "05". The split
                                        // must give at least two fields, or dd[1] throws
                                        // IndexOutOfRangeException. A field of two or more
                                        // characters is kept as it is, and only its first two
                                        // characters reach a frame.
                                        string shutdownDelayMin = String.Empty;
                                        string[] dd = AllSettingData[56].Split(Convert.ToChar(","));
                                        shutdownDelayMin = dd[1].PadLeft(2, '0');
                                        double delayMinutes = 0.0;
                                        // The S form is chosen by total length. Length 11 with 'R'
                                        // at index 6 works out a restart count from the stored
                                        // times. Length 6 uses the configured delay. Length 8 with
                                        // 'R' at index 3 copies the command's own digits. Any
                                        // other length copies characters 1 and 2. An 11-character
                                        // command without that 'R', or an 8-character one without
                                        // its 'R', builds nothing.
                                        if (GUIServerRequest_SetCommand.Length == 11)
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(6, 1) == "R")
                                            {
                                                // tmpSTime and tmpRTime are parsed whole with
                                                // Convert.ToDateTime, which follows the current
                                                // culture and throws FormatException on text it
                                                // cannot read. RDate is the signed span from STime
                                                // to RTime, so it is negative when RTime is earlier.
                                                DateTime STime = Convert.ToDateTime(tmpSTime);
                                                DateTime RTime = Convert.ToDateTime(tmpRTime);
                                                TimeSpan RDate = RTime - STime;

                                                // A delay string that starts with '.' counts as one
                                                // minute in the subtraction below. Its two
                                                // characters still go unchanged into bytes 1 and 2
                                                // of the frame.
                                                if (shutdownDelayMin[0] == '.')
                                                {
                                                    delayMinutes = 1; //強迫開機前,加1分鐘緩衝
                                                }
                                                else
                                                {
                                                    delayMinutes = Convert.ToDouble(shutdownDelayMin);
                                                }
                                                // Worked example: STime 22:00 and RTime 23:30 give
                                                // 90 minutes. With shutdownDelayMin "02", ExtraTime
                                                // is 88, ToString gives "88", and PadLeft makes
                                                // "0088", so bytes 4 to 7 become '0','0','8','8'.
                                                // PadLeft only adds characters on the left and never
                                                // shortens, which is why large values are clamped
                                                // before DD is indexed.
                                                double ExtraTime = RDate.TotalMinutes - delayMinutes;
                                                string DD = ExtraTime.ToString().PadLeft(4, '0');

                                                // The frame is nine bytes: 'S', the two delay
                                                // characters, a literal 'R', four restart
                                                // characters, then CR.
                                                SendCommandBytes = new byte[9];
                                                SendCommandBytes[0] = (byte)'S';
                                                SendCommandBytes[1] = (byte)shutdownDelayMin[0];
                                                SendCommandBytes[2] = (byte)shutdownDelayMin[1];
                                                SendCommandBytes[3] = (byte)'R';
                                                // A result of zero or less, which includes RTime
                                                // earlier than STime, is sent as "0001" instead of a
                                                // zero or negative count.
                                                if (ExtraTime <= 0)
                                                {
                                                    SendCommandBytes[4] = Convert.ToByte('0');
                                                    SendCommandBytes[5] = Convert.ToByte('0');
                                                    SendCommandBytes[6] = Convert.ToByte('0');
                                                    SendCommandBytes[7] = Convert.ToByte('1');
                                                }
                                                else if (ExtraTime > 9999)
                                                {
                                                    SendCommandBytes[4] = Convert.ToByte('9');
                                                    SendCommandBytes[5] = Convert.ToByte('9');
                                                    SendCommandBytes[6] = Convert.ToByte('9');
                                                    SendCommandBytes[7] = Convert.ToByte('9');
                                                }
                                                else
                                                {
                                                    SendCommandBytes[4] = (byte)DD[0];
                                                    SendCommandBytes[5] = (byte)DD[1];
                                                    SendCommandBytes[6] = (byte)DD[2];
                                                    SendCommandBytes[7] = (byte)DD[3];
                                                }
                                                SendCommandBytes[8] = 0x0D;//CR(Enter)
                                                // With RunSchedule true, events 7 and 12 are added
                                                // to MachineData0's bank for MachineName, and
                                                // BeforeUPSShutdownSend runs, all before OSShutdown.
                                                // SendCommandBytes already holds the new frame when
                                                // these calls run.
                                                if (RunSchedule == true)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 7);
                                                    MachineData0.AddEventToBank(MachineName, 12);
                                                    BeforeUPSShutdownSend();
                                                }
                                                // OSShutdown runs whether or not RunSchedule is set.
                                                // It is a plain call inside this method, so the
                                                // caller only gets control, and the frame, back
                                                // after OSShutdown returns.
                                                OSShutdown();
                                            }
                                        }
                                        else
                                        {
                                            if (GUIServerRequest_SetCommand.Length == 6)
                                            {
                                                // Length 6 ignores the command's own characters
                                                // after 'S' and takes the delay from settings. For
                                                // example, a setting of "3" gives 'S','0','3',0x0D.
                                                // The same logging, BeforeUPSShutdownSend and
                                                // OSShutdown sequence follows as in the timed case.
                                                SendCommandBytes = new byte[4];
                                                SendCommandBytes[0] = (byte)'S';
                                                SendCommandBytes[1] = (byte)shutdownDelayMin[0];
                                                SendCommandBytes[2] = (byte)shutdownDelayMin[1];
                                                SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                if (RunSchedule == true)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 7);
                                                    MachineData0.AddEventToBank(MachineName, 12);
                                                    BeforeUPSShutdownSend();
                                                }
                                                OSShutdown();
                                            }
                                            else if (GUIServerRequest_SetCommand.Length == 8)
                                            {
                                                // An 8-character command with 'R' at index 3 is
                                                // copied through with only CR added. For example,
                                                // "S02R0120" becomes
                                                // 'S','0','2','R','0','1','2','0',0x0D. This path
                                                // and the fallback below call neither the event
                                                // logging nor OSShutdown.
                                                if (GUIServerRequest_SetCommand.Substring(3, 1) == "R")
                                                {
                                                    SendCommandBytes = new byte[9];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                                    SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                                    SendCommandBytes[3] = (byte)'R';
                                                    SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                                    SendCommandBytes[5] = (byte)GUIServerRequest_SetCommand[5];
                                                    SendCommandBytes[6] = (byte)GUIServerRequest_SetCommand[6];
                                                    SendCommandBytes[7] = (byte)GUIServerRequest_SetCommand[7];
                                                    SendCommandBytes[8] = 0x0D;//CR(Enter)
                                                }
                                            }
                                            else
                                            {
                                                // Any other S length copies the two characters after
                                                // 'S', so the command needs at least three
                                                // characters. For example, "S5" throws when index 2
                                                // is read.
                                                SendCommandBytes = new byte[4];
                                                SendCommandBytes[0] = (byte)'S';
                                                SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                                SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                                SendCommandBytes[3] = 0x0D;//CR(Enter)
                                            }
                                        }
                                        break;
                                    case "R":
                                        // When the second character is 'f', the frame is
                                        // 'R','f',CR and the rest of the string is ignored.
                                        // Otherwise the characters at indexes 1 to 4 are copied,
                                        // so the command needs at least five. For example, "R0120"
                                        // becomes 'R','0','1','2','0',0x0D. A bare "R" throws from
                                        // Substring(1,1).
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                        {
                                            SendCommandBytes = new byte[3];
                                            SendCommandBytes[0] = (byte)'R';
                                            SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                            SendCommandBytes[2] = 0x0D;//CR(Enter)
                                        }
                                        else
                                        {
                                            SendCommandBytes = new byte[6];
                                            SendCommandBytes[0] = (byte)'R';
                                            SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                            SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                            SendCommandBytes[3] = (byte)GUIServerRequest_SetCommand[3];
                                            SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                            SendCommandBytes[5] = 0x0D;//CR(Enter)
                                        }
                                        break;
                                    case "C":
                                        // Only a two-character command can become "CT". Two
                                        // characters ending in anything other than 'T' build
                                        // nothing. Every other length, a bare "C" included, gives
                                        // 'C',0x0D.
                                        if (GUIServerRequest_SetCommand.Length == 2)
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                            {
                                                SendCommandBytes = new byte[3];
                                                SendCommandBytes[0] = (byte)'C';
                                                SendCommandBytes[1] = (byte)'T';
                                                SendCommandBytes[2] = 0x0D;//CR(Enter)
                                            }
                                        }
                                        else
                                        {
                                            SendCommandBytes = new byte[2];
                                            SendCommandBytes[0] = (byte)'C';
                                            SendCommandBytes[1] = 0x0D;//CR(Enter)
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    else//若Machine index  多機串接設備指令編碼
                    {
                        // machineNO goes into frames as a raw binary value, not as an ASCII digit.
                        // So unit "2" becomes byte 0x02 before CR, while every other character in
                        // these frames is ASCII text.
                        byte machineNO = 1;

                        // Chain-mode polling. This branch only reads PollState and never advances
                        // it, so the same enquiry is built on each call until PollState changes.
                        if (GUIServerRequest_SetCommand == null || GUIServerRequest_SetCommand == "")//收到NULL代表1秒鐘不到，主程式開始傳送，500msec進入一次
                        {
                            // The unit number comes from column 3 of ConfigData row
                            // MachineIndex-1, so MachineIndex is 1-based and must be at least 1.
                            // Any text other than "1" to "4" keeps the default of 1.
                            if (ConfigData[MachineIndex - 1, 3] == "1")
                            {
                                machineNO = 1;
                            }
                            else if (ConfigData[MachineIndex - 1, 3] == "2")
                            {
                                machineNO = 2;
                            }
                            else if (ConfigData[MachineIndex - 1, 3] == "3")
                            {
                                machineNO = 3;
                            }
                            else if (ConfigData[MachineIndex - 1, 3] == "4")
                            {
                                machineNO = 4;
                            }

                            switch (PollState)
                            {
                                case 1:
                                    SendCommandBytes = new byte[4];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'Q';
                                    SendCommandBytes[1] = (byte)'1';
                                    SendCommandBytes[2] = (byte)machineNO;
                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                    break;
                                case 2:
                                    SendCommandBytes = new byte[4];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'Q';
                                    SendCommandBytes[1] = (byte)'2';
                                    SendCommandBytes[2] = (byte)machineNO;
                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                    break;
                                case 3:
                                    SendCommandBytes = new byte[3];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'I';
                                    SendCommandBytes[1] = (byte)machineNO;
                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                    break;
                                case 4:
                                    SendCommandBytes = new byte[3];
                                    // "Q1"Enquiry Protocol
                                    SendCommandBytes[0] = (byte)'F';
                                    SendCommandBytes[1] = (byte)machineNO;
                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                    break;
                            }
                        }
                        else // != NULL 代表遠端有發送指令進來
                        {
                            // The command arrives as "command,machine". Without a comma,
                            // MachineNNo has one element and MachineNNo[1] throws. Only "0" to "4"
                            // change machineNO; any other text leaves it at 1.
                            string[] MachineNNo = GUIServerRequest_SetCommand.Split(Convert.ToChar(","));
                            if (MachineNNo[1] == "1")
                            {
                                machineNO = 1;
                            }
                            else if (MachineNNo[1] == "2")
                            {
                                machineNO = 2;
                            }
                            else if (MachineNNo[1] == "3")
                            {
                                machineNO = 3;
                            }
                            else if (MachineNNo[1] == "4")
                            {
                                machineNO = 4;
                            }
                            else if (MachineNNo[1] == "0")
                            {
                                machineNO = 0;
                            }
                            // Rebuilding the string drops any third or later fields. For example,
                            // "S,2,x" becomes "S,2", length 3. The parameter is a local copy, so
                            // this only affects the length and index checks in the S case below,
                            // not the caller's string.
                            GUIServerRequest_SetCommand = MachineNNo[0] + "," + MachineNNo[1];
                            // An empty command part builds nothing and leaves SendCommandBytes as it
                            // was.
                            if (MachineNNo[0] != "")
                            {
                                switch (MachineNNo[0].Substring(0, 1))
                                {
                                    case "T":
                                        if (MachineNNo[0] == "T")
                                        {
                                            // Machine 0 builds the frame without an address byte.
                                            // The T, C and shorter S forms follow this pattern. Q,
                                            // R and the length-8 and length-11 S forms always add
                                            // the machine byte, so for them machine 0 becomes a
                                            // literal 0x00.
                                            if (machineNO == 0)
                                            {
                                                SendCommandBytes = new byte[2];
                                                SendCommandBytes[0] = (byte)'T';
                                                SendCommandBytes[1] = 0x0D;//CR(Enter)
                                            }
                                            else
                                            {
                                                SendCommandBytes = new byte[3];
                                                SendCommandBytes[0] = (byte)'T';
                                                SendCommandBytes[1] = (byte)machineNO;
                                                SendCommandBytes[2] = 0x0D;//CR(Enter)
                                            }
                                        }
                                        else
                                        {
                                            // "TL" gets the machine byte before CR, as do the
                                            // two-digit forms. For example, "T10,2" gives
                                            // 'T','1','0',0x02,0x0D. A two-digit form with machine
                                            // 0 still carries the byte 0x00.
                                            // BatteryDischargeTestStatus is never changed in this
                                            // branch.
                                            if (MachineNNo[0].Substring(1, 1) == "L")
                                            {
                                                if (machineNO == 0)
                                                {
                                                    SendCommandBytes = new byte[3];
                                                    SendCommandBytes[0] = (byte)'T';
                                                    SendCommandBytes[1] = (byte)'L';
                                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                                }
                                                else
                                                {
                                                    SendCommandBytes = new byte[4];
                                                    SendCommandBytes[0] = (byte)'T';
                                                    SendCommandBytes[1] = (byte)'L';
                                                    SendCommandBytes[2] = (byte)machineNO;
                                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                }
                                            }
                                            else
                                            {
                                                SendCommandBytes = new byte[5];
                                                SendCommandBytes[0] = (byte)'T';
                                                SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                                SendCommandBytes[2] = (byte)MachineNNo[0][2];
                                                SendCommandBytes[3] = (byte)machineNO;
                                                SendCommandBytes[4] = 0x0D;//CR(Enter)
                                            }
                                        }
                                        break;
                                    case "Q":
                                        // Example: "Q,3" gives 'Q',0x03,0x0D. Characters after the
                                        // 'Q' in the command part are ignored.
                                        SendCommandBytes = new byte[3];
                                        SendCommandBytes[0] = (byte)'Q';
                                        SendCommandBytes[1] = (byte)machineNO;
                                        SendCommandBytes[2] = 0x0D;//CR(Enter)
                                        break;
                                    case "S":
                                        string shutdownDelayMin = String.Empty;
                                        // The delay is read and padded exactly as in the
                                        // single-unit S case, with the same need for at least two
                                        // fields in AllSettingData[56].
                                        string[] dd = AllSettingData[56].Split(Convert.ToChar(","));
                                        shutdownDelayMin = dd[1].PadLeft(2, '0');
                                        double delayMinutes = 0.0;
                                        // These lengths count the rebuilt "command,machine"
                                        // string. With a one-character machine field, 11 means a
                                        // nine-character command part and 6 a four-character one.
                                        // The later length-8 test measures the command part alone.
                                        if (GUIServerRequest_SetCommand.Length == 11)
                                        {
                                            if (GUIServerRequest_SetCommand.Substring(6, 1) == "R")
                                            {
                                                // Unlike the single-unit branch, only the text
                                                // before the first comma of tmpSTime and tmpRTime is
                                                // parsed, so those fields may carry extra
                                                // comma-separated data.
                                                DateTime STime = Convert.ToDateTime(tmpSTime.Split(Convert.ToChar(","))[0]);
                                                DateTime RTime = Convert.ToDateTime(tmpRTime.Split(Convert.ToChar(","))[0]);
                                                TimeSpan RDate = RTime - STime;
                                                //判斷是否為小數點
                                                if (shutdownDelayMin[0] == '.')
                                                {
                                                    delayMinutes = 1; //強迫開機前,加1分鐘緩衝
                                                }
                                                else
                                                {
                                                    delayMinutes = Convert.ToDouble(shutdownDelayMin);
                                                }
                                                // The arithmetic and clamping match the single-unit
                                                // form. The frame is one byte longer because the
                                                // machine byte sits at index 8, between the four
                                                // digits and CR. For example, unit 2, delay "02" and
                                                // 88 minutes give
                                                // 'S','0','2','R','0','0','8','8',0x02,0x0D.
                                                double ExtraTime = RDate.TotalMinutes - delayMinutes;
                                                string DD = ExtraTime.ToString().PadLeft(4, '0');

                                                SendCommandBytes = new byte[10];
                                                SendCommandBytes[0] = (byte)'S';
                                                SendCommandBytes[1] = (byte)shutdownDelayMin[0];
                                                SendCommandBytes[2] = (byte)shutdownDelayMin[1];
                                                SendCommandBytes[3] = (byte)'R';
                                                if (ExtraTime <= 0)
                                                {
                                                    SendCommandBytes[4] = Convert.ToByte('0');
                                                    SendCommandBytes[5] = Convert.ToByte('0');
                                                    SendCommandBytes[6] = Convert.ToByte('0');
                                                    SendCommandBytes[7] = Convert.ToByte('1');
                                                }
                                                else if (ExtraTime > 9999)
                                                {
                                                    SendCommandBytes[4] = Convert.ToByte('9');
                                                    SendCommandBytes[5] = Convert.ToByte('9');
                                                    SendCommandBytes[6] = Convert.ToByte('9');
                                                    SendCommandBytes[7] = Convert.ToByte('9');
                                                }
                                                else
                                                {
                                                    SendCommandBytes[4] = (byte)DD[0];
                                                    SendCommandBytes[5] = (byte)DD[1];
                                                    SendCommandBytes[6] = (byte)DD[2];
                                                    SendCommandBytes[7] = (byte)DD[3];
                                                }
                                                SendCommandBytes[8] = (byte)machineNO;
                                                SendCommandBytes[9] = 0x0D;//CR(Enter)
                                                if (RunSchedule == true)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 7);
                                                    MachineData0.AddEventToBank(MachineName, 12);
                                                    BeforeUPSShutdownSend();
                                                }
                                                OSShutdown();
                                            }
                                        }
                                        else
                                        {
                                            // This uses the configured delay. Machine 0 gives a
                                            // four-byte frame; any other unit adds its byte at
                                            // index 3, making five.
                                            if (GUIServerRequest_SetCommand.Length == 6)
                                            {
                                                if (machineNO == 0)
                                                {
                                                    SendCommandBytes = new byte[4];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)shutdownDelayMin[0];
                                                    SendCommandBytes[2] = (byte)shutdownDelayMin[1];
                                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                }
                                                else
                                                {
                                                    SendCommandBytes = new byte[5];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)shutdownDelayMin[0];
                                                    SendCommandBytes[2] = (byte)shutdownDelayMin[1];
                                                    SendCommandBytes[3] = (byte)machineNO;
                                                    SendCommandBytes[4] = 0x0D;//CR(Enter)
                                                }

                                                if (RunSchedule == true)
                                                {
                                                    MachineData0.AddEventToBank(MachineName, 7);
                                                    MachineData0.AddEventToBank(MachineName, 12);
                                                    BeforeUPSShutdownSend();
                                                }
                                                OSShutdown();
                                            }
                                            else if (MachineNNo[0].Length == 8)
                                            {
                                                // For an eight-character command part, the 'R' test
                                                // decides only whether a frame is built. OSShutdown
                                                // below runs either way, and the RunSchedule logging
                                                // is skipped.
                                                if (MachineNNo[0].Substring(3, 1) == "R")
                                                {
                                                    SendCommandBytes = new byte[10];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                                    SendCommandBytes[2] = (byte)MachineNNo[0][2];
                                                    SendCommandBytes[3] = (byte)'R';
                                                    SendCommandBytes[4] = (byte)MachineNNo[0][4];
                                                    SendCommandBytes[5] = (byte)MachineNNo[0][5];
                                                    SendCommandBytes[6] = (byte)MachineNNo[0][6];
                                                    SendCommandBytes[7] = (byte)MachineNNo[0][7];
                                                    SendCommandBytes[8] = (byte)machineNO;
                                                    SendCommandBytes[9] = 0x0D;//CR(Enter)
                                                }
                                                OSShutdown();
                                            }
                                            else
                                            {
                                                // The fallback copies indexes 1 and 2 of the command
                                                // part, which needs at least three characters. It
                                                // then calls OSShutdown without the RunSchedule
                                                // logging.
                                                if (machineNO == 0)
                                                {
                                                    SendCommandBytes = new byte[4];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                                    SendCommandBytes[2] = (byte)MachineNNo[0][2];
                                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                }
                                                else
                                                {
                                                    SendCommandBytes = new byte[5];
                                                    SendCommandBytes[0] = (byte)'S';
                                                    SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                                    SendCommandBytes[2] = (byte)MachineNNo[0][2];
                                                    SendCommandBytes[3] = (byte)machineNO;
                                                    SendCommandBytes[4] = 0x0D;//CR(Enter)
                                                }
                                                OSShutdown();
                                            }
                                        }
                                        break;
                                    case "R":
                                        // Both R forms always carry the machine byte, so "Rf,0"
                                        // gives 'R','f',0x00,0x0D. The longer form copies four
                                        // characters and needs at least five in the command part.
                                        // For example, "R0120,4" gives
                                        // 'R','0','1','2','0',0x04,0x0D.
                                        if (MachineNNo[0].Substring(1, 1) == "f")
                                        {
                                            SendCommandBytes = new byte[4];
                                            SendCommandBytes[0] = (byte)'R';
                                            SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                            SendCommandBytes[2] = (byte)machineNO;
                                            SendCommandBytes[3] = 0x0D;//CR(Enter)
                                        }
                                        else
                                        {
                                            SendCommandBytes = new byte[7];
                                            SendCommandBytes[0] = (byte)'R';
                                            SendCommandBytes[1] = (byte)MachineNNo[0][1];
                                            SendCommandBytes[2] = (byte)MachineNNo[0][2];
                                            SendCommandBytes[3] = (byte)MachineNNo[0][3];
                                            SendCommandBytes[4] = (byte)MachineNNo[0][4];
                                            SendCommandBytes[5] = (byte)machineNO;
                                            SendCommandBytes[6] = 0x0D;//CR(Enter)
                                        }
                                        break;
                                    case "C":
                                        // Only "CT" and a bare "C" build a frame. Any other
                                        // command part starting with 'C' leaves SendCommandBytes
                                        // unchanged.
                                        if (MachineNNo[0].Length == 2)
                                        {
                                            if (MachineNNo[0].Substring(1, 1) == "T")
                                            {
                                                if (machineNO == 0)
                                                {
                                                    SendCommandBytes = new byte[3];
                                                    SendCommandBytes[0] = (byte)'C';
                                                    SendCommandBytes[1] = (byte)'T';
                                                    SendCommandBytes[2] = 0x0D;//CR(Enter)
                                                }
                                                else
                                                {
                                                    SendCommandBytes = new byte[4];
                                                    SendCommandBytes[0] = (byte)'C';
                                                    SendCommandBytes[1] = (byte)'T';
                                                    SendCommandBytes[2] = (byte)machineNO;
                                                    SendCommandBytes[3] = 0x0D;//CR(Enter)
                                                }
                                            }
                                        }
                                        else if (MachineNNo[0].Length == 1)
                                        {
                                            if (machineNO == 0)
                                            {
                                                SendCommandBytes = new byte[2];
                                                SendCommandBytes[0] = (byte)'C';
                                                SendCommandBytes[1] = 0x0D;//CR(Enter)
                                            }
                                            else
                                            {
                                                SendCommandBytes = new byte[3];
                                                SendCommandBytes[0] = (byte)'C';
                                                SendCommandBytes[1] = (byte)machineNO;
                                                SendCommandBytes[2] = 0x0D;//CR(Enter)

                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case "JBUS":
                    // The JBUS request is built as six boxed int fields in an ArrayList, not
                    // written straight into SendCommandBytes. The list is passed on to MyJBus
                    // after the switch.
                    ArrayList arr = new ArrayList();
                    arr.Clear();

                    // JBUS fields are built only when AllSettingData[1] is "1". Any other value
                    // adds nothing and leaves PollState as it was.
                    if (AllSettingData[1] == "1")//"ServerFirstOrPortA"
                    {
                        // The slave address is the fourth comma-separated field of
                        // AllSettingData[2]. Fewer than four fields throws
                        // IndexOutOfRangeException. Convert.ToInt16 throws FormatException on
                        // non-numeric text and OverflowException outside -32768 to 32767.
                        string[] MachineNNo = AllSettingData[2].Split(Convert.ToChar(","));
                        int slaveAddress = Convert.ToInt16(MachineNNo[3]);
                        // States 1 to 5 each use function code 3. The fields are slave, function,
                        // start register high and low byte, then count high and low byte. For
                        // example, state 4 covers 48 registers from 16·256+96 = 0x1060. The five
                        // blocks are 0x1000 (12), 0x1020 (4), 0x1040 (4), 0x1060 (48) and 0x10E0
                        // (32), and each call advances PollState by one.
                        switch (PollState)
                        {
                            case 1:
                                arr.Add(slaveAddress);
                                arr.Add(3);
                                arr.Add(16);
                                arr.Add(0);
                                arr.Add(0);
                                arr.Add(12);
                                PollState = 2;
                                break;
                            case 2:
                                arr.Add(slaveAddress);
                                arr.Add(3);
                                arr.Add(16);
                                arr.Add(32);
                                arr.Add(0);
                                arr.Add(4);
                                PollState = 3;
                                break;
                            case 3:
                                arr.Add(slaveAddress);
                                arr.Add(3);
                                arr.Add(16);
                                arr.Add(64);
                                arr.Add(0);
                                arr.Add(4);
                                PollState = 4;
                                break;
                            case 4:
                                arr.Add(slaveAddress);
                                arr.Add(3);
                                arr.Add(16);
                                arr.Add(96);
                                arr.Add(0);
                                arr.Add(48);
                                PollState = 5;
                                break;
                            case 5:
                                arr.Add(slaveAddress);
                                arr.Add(3);
                                arr.Add(16);
                                arr.Add(224);
                                arr.Add(0);
                                arr.Add(32);
                                PollState = 6;
                                break;
                            // State 6 uses function 6 on address 21·256+176 = 0x15B0 with value 1.
                            // It does not advance PollState, so it repeats on every later call until
                            // PollState is changed.
                            case 6:
                                arr.Add(slaveAddress);
                                arr.Add(6);
                                arr.Add(21);
                                arr.Add(176);
                                arr.Add(0);
                                arr.Add(1);
                                break;
                        }
                        // AddCRC takes the list by reference, and ArrayToByte runs after it. Both
                        // run even when PollState matched no case and the list is still empty.
                        MyJBus.AddCRC(ref arr);
                        MyJBus.ArrayToByte(arr);
                    }
                    break;
                // Encodes remote commands only; there is no polling here. An empty command leaves
                // SendCommandBytes unchanged.
                case "Command":
                    // The same AllSettingData[1] test splits single-unit and chain encoding, but
                    // no PollState or Q1RepeatCount is read or changed anywhere in this protocol.
                    if (AllSettingData[1] == "1")//"ServerFirstOrPortA"
                    {
                        // Unlike the Q1 branch, null is not checked here; only the empty string is
                        // skipped. A null command reaches Substring, which throws
                        // NullReferenceException.
                        if (GUIServerRequest_SetCommand != "")
                        {
                            switch (GUIServerRequest_SetCommand.Substring(0, 1))
                            {
                                // The T forms match the single-unit Q1 branch byte for byte, but
                                // BatteryDischargeTestStatus is not changed here.
                                case "T":
                                    if (GUIServerRequest_SetCommand == "T")
                                    {
                                        SendCommandBytes = new byte[2];
                                        SendCommandBytes[0] = (byte)'T';
                                        SendCommandBytes[1] = 0x0D;//CR(Enter)
                                    }
                                    else
                                    {
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                        {
                                            SendCommandBytes = new byte[3];
                                            SendCommandBytes[0] = (byte)'T';
                                            SendCommandBytes[1] = (byte)'L';
                                            SendCommandBytes[2] = 0x0D;//CR(Enter)
                                        }
                                        else
                                        {
                                            SendCommandBytes = new byte[4];
                                            SendCommandBytes[0] = (byte)'T';
                                            SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                            SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                            SendCommandBytes[3] = 0x0D;//CR(Enter)
                                        }
                                    }
                                    break;
                                case "Q":
                                    SendCommandBytes = new byte[2];
                                    SendCommandBytes[0] = (byte)'Q';
                                    SendCommandBytes[1] = 0x0D;//CR(Enter)
                                    break;
                                case "S":
                                    // The command needs at least seven characters for this check.
                                    // With 'R' at index 6, the nine-byte frame takes characters 1,
                                    // 2 and 4 to 7, with a literal 'R' at byte 3. Otherwise only
                                    // characters 1 and 2 are used. Neither form reads the settings
                                    // or clamps values, and both end with the RunSchedule logging
                                    // and OSShutdown.
                                    if (GUIServerRequest_SetCommand.Substring(6,1) == "R")
                                    {
                                        SendCommandBytes = new byte[9];
                                        SendCommandBytes[0] = (byte)'S';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        SendCommandBytes[3] = (byte)'R';
                                        SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                        SendCommandBytes[5] = (byte)GUIServerRequest_SetCommand[5];
                                        SendCommandBytes[6] = (byte)GUIServerRequest_SetCommand[6];
                                        SendCommandBytes[7] = (byte)GUIServerRequest_SetCommand[7];
                                        SendCommandBytes[8] = 0x0D;//CR(Enter)
                                        if (RunSchedule == true)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 7);
                                            MachineData0.AddEventToBank(MachineName, 12);
                                            BeforeUPSShutdownSend();
                                        }
                                        OSShutdown();
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[4];
                                        SendCommandBytes[0] = (byte)'S';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        SendCommandBytes[3] = 0x0D;//CR(Enter)
                                        if (RunSchedule == true)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 7);
                                            MachineData0.AddEventToBank(MachineName, 12);
                                            BeforeUPSShutdownSend();
                                        }
                                        OSShutdown();
                                    }
                                    break;
                                case "R":
                                    // The R forms match the single-unit Q1 branch: 'f' as the
                                    // second character gives three bytes, otherwise characters 1
                                    // to 4 are copied, which needs at least five.
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                    {
                                        SendCommandBytes = new byte[3];
                                        SendCommandBytes[0] = (byte)'R';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = 0x0D;//CR(Enter)
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[6];
                                        SendCommandBytes[0] = (byte)'R';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        SendCommandBytes[3] = (byte)GUIServerRequest_SetCommand[3];
                                        SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                        SendCommandBytes[5] = 0x0D;//CR(Enter)
                                    }
                                    break;
                                case "C":
                                    // The length test guards Substring, so a bare "C" gives
                                    // 'C',0x0D instead of throwing. Both C forms add event 14 for
                                    // MachineName whether or not RunSchedule is set.
                                    if (GUIServerRequest_SetCommand.Length > 1 && GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                    {
                                        SendCommandBytes = new byte[3];
                                        SendCommandBytes[0] = (byte)'C';
                                        SendCommandBytes[1] = (byte)'T';
                                        SendCommandBytes[2] = 0x0D;//CR(Enter)
                                        MachineData0.AddEventToBank(MachineName, 14);
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[2];
                                        SendCommandBytes[0] = (byte)'C';
                                        SendCommandBytes[1] = 0x0D;//CR(Enter)
                                        MachineData0.AddEventToBank(MachineName, 14);
                                    }
                                    break;
                            }
                        }
                    }
                    else//若Multi index  多機串接設備指令編碼
                    {
                        // Each case allocates a frame with two spare slots at the end, filled
                        // afterwards with the machine byte and CR.
                        if (GUIServerRequest_SetCommand != "")
                        {
                            string[] MachineNNo = GUIServerRequest_SetCommand.Split(Convert.ToChar(","));
                            byte machineNO = 1;
                            // There is no "0" case here, so "0" and any other unmatched text leave
                            // machineNO at 1. Every frame in this branch therefore carries a unit
                            // byte from 1 to 4.
                            if (MachineNNo[1] == "1")
                            {
                                machineNO = 1;
                            }
                            else if (MachineNNo[1] == "2")
                            {
                                machineNO = 2;
                            }
                            else if (MachineNNo[1] == "3")
                            {
                                machineNO = 3;
                            }
                            else if (MachineNNo[1] == "4")
                            {
                                machineNO = 4;
                            }

                            // The dispatch reads the whole string, not MachineNNo[0]. For a bare
                            // letter followed by a comma, index 1 is ','. So "T,2" is caught by
                            // the MachineNNo[0] test, while "C,2" falls to the plain C form.
                            switch (GUIServerRequest_SetCommand.Substring(0, 1))
                            {
                                case "T":
                                    if (MachineNNo[0] == "T")
                                    {
                                        SendCommandBytes = new byte[3];
                                        SendCommandBytes[0] = (byte)'T';
                                    }
                                    else
                                    {
                                        // For "TL,3" the frame is 'T','L',0x03,0x0D. A two-digit
                                        // form such as "T10,3" gives 'T','1','0',0x03,0x0D.
                                        if (GUIServerRequest_SetCommand.Substring(1, 1) == "L")
                                        {
                                            SendCommandBytes = new byte[4];
                                            SendCommandBytes[0] = (byte)'T';
                                            SendCommandBytes[1] = (byte)'L';
                                        }
                                        else
                                        {
                                            SendCommandBytes = new byte[5];
                                            SendCommandBytes[0] = (byte)'T';
                                            SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                            SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        }
                                    }
                                    break;
                                case "Q":
                                    SendCommandBytes = new byte[3];
                                    SendCommandBytes[0] = (byte)'Q';
                                    break;
                                case "S":
                                    // The command needs at least seven characters for this check.
                                    // The shorter form copies characters 1 and 2, so "S05,2" gives
                                    // 'S','0','5',0x02,0x0D. Neither form uses the settings delay.
                                    if (GUIServerRequest_SetCommand.Substring(6, 1) == "R")
                                    {
                                        SendCommandBytes = new byte[10];
                                        SendCommandBytes[0] = (byte)'S';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        SendCommandBytes[3] = (byte)'R';
                                        SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                        SendCommandBytes[5] = (byte)GUIServerRequest_SetCommand[5];
                                        SendCommandBytes[6] = (byte)GUIServerRequest_SetCommand[6];
                                        SendCommandBytes[7] = (byte)GUIServerRequest_SetCommand[7];
                                        if (RunSchedule == true)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 7);
                                            MachineData0.AddEventToBank(MachineName, 12);
                                            BeforeUPSShutdownSend();
                                        }
                                        // Instead of calling OSShutdown directly, this enables
                                        // OSShutdownPowerOffTimer. This method therefore returns
                                        // with the frame before any shutdown step that the timer
                                        // drives.
                                        OSShutdownPowerOffTimer.Enabled = true;
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[5];
                                        SendCommandBytes[0] = (byte)'S';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        if (RunSchedule == true)
                                        {
                                            MachineData0.AddEventToBank(MachineName, 7);
                                            MachineData0.AddEventToBank(MachineName, 12);
                                            BeforeUPSShutdownSend();
                                        }
                                        OSShutdownPowerOffTimer.Enabled = true;
                                    }
                                    break;
                                case "R":
                                    // With 'f' second, the frame is 'R','f', then the machine byte
                                    // and CR. Otherwise characters 1 to 4 are copied, which needs
                                    // at least five.
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "f")
                                    {
                                        SendCommandBytes = new byte[4];
                                        SendCommandBytes[0] = (byte)'R';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[7];
                                        SendCommandBytes[0] = (byte)'R';
                                        SendCommandBytes[1] = (byte)GUIServerRequest_SetCommand[1];
                                        SendCommandBytes[2] = (byte)GUIServerRequest_SetCommand[2];
                                        SendCommandBytes[3] = (byte)GUIServerRequest_SetCommand[3];
                                        SendCommandBytes[4] = (byte)GUIServerRequest_SetCommand[4];
                                    }
                                    break;
                                case "C":
                                    // For "CT,2" the frame is 'C','T',0x02,0x0D. Any other second
                                    // character, a comma included, gives 'C', the machine byte and
                                    // CR.
                                    if (GUIServerRequest_SetCommand.Substring(1, 1) == "T")
                                    {
                                        SendCommandBytes = new byte[4];
                                        SendCommandBytes[0] = (byte)'C';
                                        SendCommandBytes[1] = (byte)'T';
                                    }
                                    else
                                    {
                                        SendCommandBytes = new byte[3];
                                        SendCommandBytes[0] = (byte)'C';
                                    }
                                    break;
                            }
                            // These run after the switch for every command. The frame sizes above
                            // leave exactly these two slots free. For example, "R1234,3" gives
                            // 'R','1','2','3','4',0x03,0x0D.
                            SendCommandBytes[SendCommandBytes.Length - 2] =  machineNO;
                            SendCommandBytes[SendCommandBytes.Length - 1] = 0x0D;//CR(Enter)
                        }
                    }
                    break;
                case "new":
                    // This name is recognised, but no frame is built, and SendCommandBytes keeps its
                    // previous contents.
                    break;
            }
        }
    }
}
