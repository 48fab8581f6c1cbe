/*
 * Loads the program's encrypted settings file into shared fields and rotates polling among up to
 * four configured machines. ReadConfig finds the file beside the running assembly through
 * SearchPath, decrypts every line, and fills flags, lookup-derived values, MachineCount and the
 * per-machine ConfigData table. NextMachine then relies on MachineCount to cycle MachineIndex and
 * restart the polling state for the chosen machine.
 */
using System;
using System.Text;
using System.Management;
using System.IO;
using System.Security;
using System.Reflection;
using System.Security.Cryptography;
using NetFwTypeLib;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        private void NextMachine()
        {
            MachineIndex++;
            // Wraps past the last configured machine: with MachineCount "3", index 3 becomes 4, is
            // reset to 1 and gives "Machine1".
            if (MachineIndex > Convert.ToInt16(MachineCount))
            {
                MachineIndex = 1;
            }
            // Only indices 1 to 4 get a name; a higher index leaves MachineName as it was.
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
            // Each switch restarts the poll cycle at the connection test stage.
            Q1RepeatCount = 1;
            PollState = 1;
            stage = StageName.TestCon;
        }

        private void ReadConfig()
        {
            PrePath = SearchPath();
            string TmpData;
            // If this file is absent, the method returns with every setting field left unchanged.
            string ConfigFile = "\\config.co";
            if (File.Exists(PrePath + ConfigFile))
            {
                using (StreamReader Rd = new StreamReader(PrePath + ConfigFile, System.Text.Encoding.Default))
                {
                    AllSettingData = File.ReadAllLines(PrePath + ConfigFile);
                    // The positions used below are fixed line numbers of the decrypted file, so it
                    // must have at least 61 lines or the indexing throws.
                    AllSettingData = Encryption.AES.DecryptStringArray(AllSettingData, Encryption.AES.EncryptionKey.UPSmonitoring);
                    AllSettingData[8] = AllSettingData[8].Replace(' ', '_'); //把空格全換成底線

                    string[] warn = AllSettingData[53].Split(',');
                    if (warn[0] == "T") { datalogonoff = true; } else { datalogonoff = false; }
                    M_AddBaseTime = DBTimeIndex[Convert.ToInt16(warn[1])];
                    if (AllSettingData[45] == "True") { acpiSwitch = true; }
                    else { acpiSwitch = false; }
                    if (AllSettingData[48] == "2") { hiberateSwitch = true; }
                    else { hiberateSwitch = false; }

                    string[] switchState = AllSettingData[56].Split(',');
                    if (switchState[0] == "T") { UPSControl = true; }
                    else { UPSControl = false; }
                    setCount = DBLimitIndex[Convert.ToInt16(AllSettingData[60].ToString())];
                    if (setCount > 0) setLimit = true; else setLimit = false;
                    MachineCount = AllSettingData[1];
                    for (int i = 0; i > Convert.ToInt16(MachineCount); i++)
                    {
                        ConnectStatus[i] = true;
                    }
                    ConfigData = new string[Convert.ToInt16(MachineCount), 5];

                    for (int i = 3; i < (3 + Convert.ToInt16(MachineCount)); i++)
                    {
                        TmpData = AllSettingData[i - 1];
                        string[] TmpSets = TmpData.Split(',');
                        for (int j = 0; j < 5; j++)
                        {
                            ConfigData[i - 3, j] = TmpSets[j];
                        }
                    }

                    // The new array holds one false entry per machine.
                    ConnectStatus = new Boolean[Convert.ToInt16(MachineCount)];
                }
            }
        }

        private string SearchPath()
        {
            string PrePath = "";
            try
            {
                Assembly Ass = Assembly.GetExecutingAssembly();
                string Tmppath = Ass.Location;
                // This is the program folder with no trailing separator, so ConfigFile's leading
                // backslash joins correctly.
                PrePath = Tmppath.Substring(0, Tmppath.LastIndexOf(Path.DirectorySeparatorChar));
                return PrePath;
            }
            catch
            {
                // Any failure resolving the assembly location falls back to this fixed install
                // folder.
                PrePath = "C:\\Program Files\\SMARTWATT";
                return PrePath;
            }
        }

    }
}
