/*
 * Plain data carrier filled from JSON by MailJobRunner and read by MailSender. Password arrives
 * DES-encrypted and is replaced with plain text before sending.
 */
using System;

namespace MailService
{
    public class MailSettings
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

        //已經是html格式結合起來的
        public string Text;

        //TLS加密類型
        public Boolean EnableSsl;
    }
}
