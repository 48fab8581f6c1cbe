using Newtonsoft.Json;

namespace EmailFunction
{
    /// <summary>
    /// 服務端的郵件通知: 交給程式資料夾中的 MailTo.exe 寄出 (與 UI 的 EmailFunction.Email 相同的參數與加密)
    /// </summary>
    public class Email
    {
        /// <summary>
        /// From (設定第 8 行): 標籤+寄件者名稱, 寄件地址, DES 加密的密碼; SMTP (第 9 行): 標籤+伺服器, 埠號, SSL;
        /// To (第 10 行): 標籤+收件者名稱, 收件地址 (以 ; 分隔), 主旨. 標籤各為 5 / 12 / 3 字.
        /// </summary>
        public static void SendMail(string[] From, string[] SMTP, string[] To, string Body, string ProgramPath)
        {
            //與 MailTo.exe 共用 MailSettings: 欄位名稱即它讀取的 JSON 鍵名
            MailService.MailSettings mailRequest = new MailService.MailSettings
            {
                FormUserName = From[0].Substring(5).Trim(),
                FormAddress = From[1],
                MailToUserName = To[0].Substring(3).Trim(),
                MailToAddress = To[1],
                MailTitle = To[2],
                StmpServer = SMTP[0].Substring(12, SMTP[0].Length - 12),
                StmpPort = System.Convert.ToInt32(SMTP[1]),
                Account = From[1],
                Password = From[2],
                EnableSsl = System.Convert.ToBoolean(SMTP[2]),
                Text = Body
            };

            string parameter = "\"" + Encryption.AES.Encrypt(JsonConvert.SerializeObject(mailRequest), Encryption.AES.EncryptionKey.EmailandSMS) + "\"";

            //指定執行檔為 MailTo.exe
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = System.IO.Path.Combine(ProgramPath, "MailTo.exe");
            p.StartInfo.Arguments = parameter;
            p.StartInfo.WorkingDirectory = ProgramPath;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();

            string result = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }
    }
}
