/*
 * Command-line mail job. It decrypts its arguments, reads MailSettings from the first one as JSON,
 * decrypts the password with DecryptText, and then sends the HTML Text separately to each address
 * in the semicolon-separated MailToAddress. It writes one line to the console: a success or a
 * failure message.
 */
using System;
using System.Text;
using Resources;
using Encryption;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace MailService
{
    internal class MailJobRunner
    {
        private static void Main(string[] args)
        {
            args = AES.DecryptStringArray(args, AES.EncryptionKey.EmailandSMS);

            var jsonData = JsonConvert.DeserializeObject<MailSettings>(args[0]);

            string[] addressArr = jsonData.MailToAddress.Split(';');

            try
            {
                //把收到的暗碼解密
                jsonData.Password = DecryptText(jsonData.Password);

                // The same settings object is reused, with MailToAddress overwritten for each
                // recipient. For example, "one; ;two" gives two sends, and the blank entry is
                // skipped. An exception on any recipient stops the remaining sends and prints only
                // the failure message.
                for (int i = 0; i < addressArr.Length; i++)
                {
                    if (addressArr[i].Trim().Length == 0) continue;

                    jsonData.MailToAddress = addressArr[i].Trim();

                    MailSender sendMail = new MailSender(jsonData);

                    sendMail.Send(jsonData.Text);
                }

                //寄送成功，回傳成功訊息
                Console.WriteLine(ResourceStrings.SuccessMessage());
            }
            catch (Exception)
            { 
                //寄送失敗，回傳失敗訊息
                Console.WriteLine(ResourceStrings.FailureMessage());
            }
        }

        /// <summary>
        /// 解密option 的 password屬性
        /// </summary>
        public static string DecryptText(string cipherText)
        {
            byte[] Key = new byte[]
            {
                0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF
            };

            byte[] IV = new byte[]
            {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };

            // Decrypts Base64 text with DES under the fixed 8-byte key and IV above, using the
            // provider's default CBC mode and PKCS7 padding. Bad Base64 or bad padding throws, and
            // Main reports that as a failure.
            byte[] cipheredTextByte = Convert.FromBase64String(cipherText);

            // Create an DESCryptoServiceProvider object
            // with the specified key and IV.
            var des = new DESCryptoServiceProvider();
            var decryptor = des.CreateDecryptor(Key, IV);

            byte[] final = decryptor.TransformFinalBlock(cipheredTextByte, 0, cipheredTextByte.Length);

            return Encoding.UTF8.GetString(final);
        }
    }
}
