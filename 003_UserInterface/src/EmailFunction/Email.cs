/*
 * Sends an email by handing its settings to an external MailTo.exe. SendMail packs the sender,
 * SMTP and recipient arrays into a MailConfig, serializes it to JSON and encrypts it with the
 * EmailandSMS key. It then runs the helper through cmd.exe from the application's startup folder.
 * The helper's console output decides which message box the user sees.
 */
using System;
using System.Windows.Forms;
using Encryption;
using Newtonsoft.Json;
using static UserInterface.Form1;
namespace EmailFunction
{
    public class Email
    {
        /// <summary>
        /// The array layout is fixed by position. From holds a labelled name, an address and a
        /// password, To holds a labelled name, an address and a title, and SMTP holds a labelled
        /// server, a port and an SSL flag. The label prefixes of 5, 3 and 12 characters are cut
        /// off. A shorter string or a non-numeric port makes this block throw before the try, so
        /// the exception reaches the caller rather than a message box.
        /// </summary>
        public static void SendMail(string[] From, string[] SMTP, string[] To, string Body)
        {
            MailConfig mailRequest = new MailConfig
            {            
                FormUserName = From[0].Substring(5).Trim(),
                FormAddress = From[1],
                MailToUserName = To[0].Substring(3).Trim(),
                MailToAddress = To[1],
                MailTitle = To[2],
                StmpServer = SMTP[0].Substring(12, SMTP[0].Length - 12),
                StmpPort = Convert.ToInt32(SMTP[1]),
                Account = From[1],
                Password = From[2],
                EnableSsl = Convert.ToBoolean(SMTP[2]),
                Text = Body
            };

            System.Diagnostics.Process p = new System.Diagnostics.Process();

            try
            {
                string cmd = "cd /d \"" + Application.StartupPath + "\"";
                // The encrypted text is Base64, which has no spaces, so it reaches MailTo.exe as
                // one argument.
                string arg = "MailTo.exe " + AES.Encrypt(EmailJsonData(mailRequest), AES.EncryptionKey.EmailandSMS);
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.StandardInput.WriteLine(cmd);
                p.StandardInput.WriteLine(arg);
                // Writing exit ends the shell so that ReadToEnd can return.
                p.StandardInput.WriteLine("exit");
                string output = p.StandardOutput.ReadToEnd();
                // Success is judged only by the marker MailMSG:OK appearing anywhere in the
                // output. words is the text table imported from Form1.
                if (output.IndexOf("MailMSG:OK") == -1)
                {
                    MessageBox.Show(words[178], words[180]);
                }
                else
                {
                    MessageBox.Show(words[179], words[180]);
                }
            }
            catch
            {
                MessageBox.Show(words[178], words[180]);
            }
            finally
            {
                p.Close();
            }
        }     

        public static string EmailJsonData(MailConfig mailConfig)
        {         
            return JsonConvert.SerializeObject(mailConfig);                 
        }        
    }
    public class MailConfig
    {
        public string FormUserName;
        public string FormAddress;
        public string MailToUserName;
        public string MailToAddress;
        public string MailTitle;
        public string StmpServer;
        public int StmpPort;
        public string Account;
        public string Password;
        public string Text;
        public bool EnableSsl;
    }
}
