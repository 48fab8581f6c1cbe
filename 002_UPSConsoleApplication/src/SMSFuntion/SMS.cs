/*
 * Sends a text message by handing its settings to an external SMSTo.exe in the given program
 * folder. Three known provider URLs are first mapped to the codes "0", "1" or "2", and any other
 * value is passed on unchanged. All fields are serialized to JSON, encrypted with the EmailandSMS
 * key and passed as one quoted command-line argument. The call blocks until that program exits.
 */
using Newtonsoft.Json;

namespace SMSFuntion
{
    public class SMS
    {
        //=============================================================
        public static void SendSMS(string SMSCompany, string SenderPhone, string Password, string SMSContent, string RecipientPhone, string APIID, string SMSSubject, string APIKEY, string ProgramPath)
        {
            //判斷使用哪家簡訊公司
            if (SMSCompany == "http://www.every8d.com/") SMSCompany = "0";
            else if (SMSCompany == "http://www.VOIPcheap.com") SMSCompany = "1";
            else if (SMSCompany == "http://www.clickatell.com/") SMSCompany = "2";

            //各公司產生自己的JSON格式傳入參數  
            SMSConfig sMSConfig = new SMSConfig { SMSCompany = SMSCompany, SenderPhone = SenderPhone, SMSSubject = SMSSubject, SMSContent = SMSContent, RecipientPhone = RecipientPhone, Password = Password, APIID = APIID, APIKEY = APIKEY };

            // The quotes keep the whole encrypted text as a single argument.
            string parameter = "\"" + Encryption.AES.Encrypt(SMSJsonData(sMSConfig), Encryption.AES.EncryptionKey.EmailandSMS) + "\"";

            //啟用一個程序
            System.Diagnostics.Process p = new System.Diagnostics.Process();

            //指定執行檔為 SMSTo.exe
            p.StartInfo.FileName = System.IO.Path.Combine(ProgramPath, "SMSTo.exe");
            p.StartInfo.Arguments = parameter;
            //設定工作路徑
            p.StartInfo.WorkingDirectory = ProgramPath;

            //關閉Shell的使用
            p.StartInfo.UseShellExecute = false;
            //重定向標準輸入
            p.StartInfo.RedirectStandardInput = true;
            //重定向標準輸出
            p.StartInfo.RedirectStandardOutput = true;
            //重定向錯誤輸出 
            p.StartInfo.RedirectStandardError = true;
            //設置不顯示窗口
            p.StartInfo.CreateNoWindow = true;

            //啟動程序
            p.Start();

            // Reading standard output to the end before WaitForExit keeps the child from blocking
            // on a full output pipe.
            string result = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Close();
        }
        //=============================================================
        public static string SMSJsonData(SMSConfig sMSConfig)
        {
            // JSON property names are the SMSConfig property names, as Json.NET uses by default.
            return JsonConvert.SerializeObject(sMSConfig);
        }
    }



    //===========================================================================
    public class SMSConfig
    {
        /// <summary>
        /// Holds the provider code after SendSMS's mapping, or the caller's original string when it
        /// matched none of the three URLs.
        /// </summary>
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
