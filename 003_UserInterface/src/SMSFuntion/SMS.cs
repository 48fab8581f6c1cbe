/*
 * Sends a text message through an external SMSTo.exe. SendSMS gathers its arguments into an
 * SMSConfig, serializes it to JSON and encrypts it with the EmailandSMS key. It then runs the
 * helper via cmd.exe in the startup folder and shows success or failure based on the helper's
 * output.
 */
using System;
using System.Windows.Forms;
using Encryption;
using Newtonsoft.Json;
using static UserInterface.Form1;
namespace SMSFuntion
{
    public class SMS
    {
        /// <summary>
        /// Password, APIID and APIKEY default to null, and Newtonsoft's default settings write them
        /// as JSON nulls.
        /// </summary>
        public static void SendSMS(string SMSCompany, string SenderPhone, string SMSSubject, string SMSContent, string RecipientPhone, string Password = null, string APIID = null, string APIKEY = null)
        {
            SMSConfig sMSConfig = new SMSConfig
            {
                SMSCompany = SMSCompany,
                SenderPhone = SenderPhone,
                SMSSubject = SMSSubject,
                SMSContent = SMSContent,
                RecipientPhone = RecipientPhone,
                Password = Password,
                APIID = APIID,
                APIKEY = APIKEY
            };           

            string cmd = "cd /d \"" + Application.StartupPath + "\"";
            // Serialization and encryption happen before the try, so an encryption error reaches
            // the caller instead of the failure message box.
            string arg = "SMSTo.exe " + AES.Encrypt(SMSJsonData(sMSConfig), AES.EncryptionKey.EmailandSMS);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
           
            try
            {
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                // Same shell sequence as the email sender: change drive and folder, run the helper
                // with the encrypted argument, then exit so that ReadToEnd returns.
                p.StandardInput.WriteLine(cmd);
                p.StandardInput.WriteLine(arg);
                p.StandardInput.WriteLine("exit");

                string output = p.StandardOutput.ReadToEnd();

                // Success requires the marker SMSMSG:OK somewhere in the captured output. A
                // missing marker or any exception shows the failure text words[167].
                if (output.IndexOf("SMSMSG:OK") == -1)
                {
                    MessageBox.Show(words[167], words[176]);
                }
                else
                {
                    MessageBox.Show(words[168], words[176]);
                }
            }
            catch
            {
                MessageBox.Show(words[167], words[176]);
            }
            finally
            {
                p.Close();
            }
        }

        public static string SMSJsonData(SMSConfig sMSConfig)
        {           
            return JsonConvert.SerializeObject(sMSConfig);                   
        }
    }
    /// <summary>
    /// Property names become the JSON keys the helper receives, so renaming one changes the message
    /// format.
    /// </summary>
    public class SMSConfig
    {
        public string SMSCompany { get; set; }
        public string SenderPhone { get; set; }
        public string Password { get; set; }       
        public string APIID { get; set; }
        public string APIKEY { get; set; }
        public string SMSSubject { get; set; }
        public string SMSContent { get; set; }
        public string RecipientPhone { get; set; }      
    }
}
