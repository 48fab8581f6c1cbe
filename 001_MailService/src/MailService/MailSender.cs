/*
 * Sends one HTML email described by a MailSettings. Send picks a transport by port: 465 goes to
 * SendWithWebMail through the older System.Web.Mail API, and any other port goes to
 * SendWithNetMail through SmtpClient. Both read every address, server and credential from the
 * settings object given to the constructor, which MailSender keeps but never changes.
 */
using Resources;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Timers;
using System.Web.Mail;

namespace MailService
{
    public class MailSender
    {
        private readonly MailSettings _mailSet;

        public MailSender(MailSettings mailSet)
        {
            _mailSet = mailSet;
        }

        public void Send(string bodyHtml)
        {
            // Because && binds tighter than ||, this returns when the body equals EmptyValue(), or
            // when CheckSet() fails and the body is null; in any other case sending goes ahead.
            if (!CheckSet() && bodyHtml == null || bodyHtml == ResourceStrings.EmptyValue()) { return; }

            try
            {
                // The test is true for every port except 465, so the else branch runs only for
                // 465. SmtpClient's EnableSsl uses STARTTLS, which is not the implicit TLS that
                // port expects.
                if (_mailSet.StmpPort == 587 || _mailSet.StmpPort == 25 || _mailSet.StmpPort != 465)
                {
                    SendWithNetMail(bodyHtml);
                }

                else if (_mailSet.StmpPort == 465)
                {
                    SendWithWebMail(bodyHtml);
                }

            }
            catch (Exception)
            {

                // Rethrows with the original stack trace, leaving the caller to decide how to
                // report the failure.
                throw;
            }


        }

        private void SendWithNetMail(string bodyHtml)
        {
            try
            {

                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();

                mail.From = new MailAddress(_mailSet.FormAddress, _mailSet.FormUserName);
                mail.To.Add(new MailAddress(_mailSet.MailToAddress, _mailSet.MailToUserName));

                mail.Priority = System.Net.Mail.MailPriority.Normal;
                mail.Subject = _mailSet.MailTitle;
                mail.Body = bodyHtml;
                // The body is sent as HTML in UTF-8, and it is the already assembled markup passed
                // in from MailSettings.Text.
                mail.IsBodyHtml = true;
                mail.BodyEncoding = System.Text.Encoding.UTF8;

                SmtpClient client = new SmtpClient(_mailSet.StmpServer, _mailSet.StmpPort);

                client.Credentials = new NetworkCredential(_mailSet.Account, _mailSet.Password);
                client.EnableSsl = _mailSet.EnableSsl;
                client.Send(mail);

                client.Dispose();
                mail.Dispose();
            }
            catch
            {
                throw;
            }
        }

        [Obsolete("使用較舊的微軟函式來支援 port465")]
        private void SendWithWebMail(string bodyHtml)
        {
            var message = new System.Web.Mail.MailMessage();

            // Server, port, authentication and SSL are passed as named message fields rather than
            // properties. The field names and fixed values are read from ResourceStrings.
            message.Fields.Add(ResourceStrings.SmtpServerField(), _mailSet.StmpServer);
            message.Fields.Add(ResourceStrings.SmtpPortField(), _mailSet.StmpPort);
            message.Fields.Add(ResourceStrings.SmtpSendUsingField(), ResourceStrings.SmtpSendUsingValue());
            message.Fields.Add(ResourceStrings.SmtpAuthenticateField(), ResourceStrings.SmtpAuthenticateValue());
            message.Fields.Add(ResourceStrings.SmtpUserField(), _mailSet.Account);
            message.Fields.Add(ResourceStrings.SmtpPasswordField(), _mailSet.Password);
            message.Fields.Add(ResourceStrings.SmtpSslField(), _mailSet.EnableSsl.ToString());

            message.From = new MailAddress(_mailSet.FormAddress, _mailSet.FormUserName).ToString();
            message.To = new MailAddress(_mailSet.MailToAddress, _mailSet.MailToUserName).ToString();
            message.Subject = _mailSet.MailTitle;

            message.BodyFormat = MailFormat.Html;
            message.Body = bodyHtml;

            // SmtpMail.SmtpServer is static, so this value is shared by every send in the process
            // and is set again before each one.
            SmtpMail.SmtpServer = _mailSet.StmpServer + ResourceStrings.PortSeparator() + _mailSet.StmpPort.ToString();
            SmtpMail.Send(message);
        }

        /// <summary>
        /// 確認寄件地址，收件地址，收件者名稱，主旨，對外伺服器是否為空值
        /// </summary>
        private bool CheckSet()
        {
            // Checks seven string settings for null or EmptyValue(); FormUserName is not among
            // them. The port must also be above zero. The loop keeps going after a miss, but any
            // single miss makes the result false.
            bool rtn = true;

            var list = new List<string> { _mailSet.FormAddress, _mailSet.MailToUserName, _mailSet.MailToAddress, _mailSet.MailTitle, _mailSet.StmpServer, _mailSet.Account, _mailSet.Password };

            foreach (var value in list)
            {
                if (value == null || value.Equals(ResourceStrings.EmptyValue()))
                {
                    rtn = false;
                }
            }

            if (_mailSet.StmpPort <= 0)
            {
                rtn = false;
            }

            return rtn;
        }
    }
}
