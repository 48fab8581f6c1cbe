// STAND-IN for SMSTo.exe, the SMS helper, whose code and whose providers' web services are not
// here. It takes its one argument as both SMS.cs files build it (the SMSConfig JSON, AES-encrypted
// with the EmailandSMS key), appends the message to outbox.txt beside itself instead of sending it,
// and prints SMSMSG:OK, the text both callers look for; input it cannot read gets SMSMSG:Failure.
using System;
using System.IO;
using Encryption;
using Newtonsoft.Json;
using SMSFuntion;

static class Program
{
    static void Main(string[] args)
    {
        try
        {
            SMSConfig sms = JsonConvert.DeserializeObject<SMSConfig>(AES.Decrypt(args[0], AES.EncryptionKey.EmailandSMS));
            if (string.IsNullOrEmpty(sms.RecipientPhone) || sms.SMSContent == null) throw new ArgumentException("no recipient or message");
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt"), string.Join("\t", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                sms.SMSCompany, sms.SenderPhone, sms.RecipientPhone, sms.SMSSubject, sms.SMSContent) + Environment.NewLine);
            Console.WriteLine("SMSMSG:OK");
        }
        catch (Exception)
        {
            Console.WriteLine("SMSMSG:Failure");
        }
    }
}
