/*
 * Encrypts and decrypts strings with AES in CBC mode and PKCS7 padding, using a key and IV held as
 * UTF-8 text and picked by a CryptoProfile. Each Encrypt or Decrypt call first runs SetKeyAndIv to
 * load the profile's pair into the static myKey and myIV. It then runs CheckLength to validate
 * their sizes and builds a fresh Aes transform. Ciphertext travels as Base64, and EncryptAll and
 * DecryptAll apply the single-string methods to each element of an array.
 */
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;


namespace MailService
{
    /// <summary>
    /// 請選擇加密類型，加密類型是使用128位元加密( UTF-8 )
    /// <para>已內置設備參數，不須給定 Key 與 IV 即可直接使用 </para>
    /// </summary>
    public static class AesHelper
    {
        /// <summary>
        /// The key and IV texts for each profile are read from ResourceStrings once, when the type
        /// is initialized.
        /// </summary>
        private static readonly string UPSKey = ResourceStrings.UpsKeyText();

        private static readonly string UPSIV = ResourceStrings.UpsIvText();

        private static readonly string EmailandSMSKey = ResourceStrings.EmailAndSmsKeyText();

        private static readonly string EmailandSMSIV = ResourceStrings.EmailAndSmsIvText();

        /// <summary>
        /// 請設定加密類型
        /// </summary>
        public enum CryptoProfile
        {
            UPSmonitoring,
            EmailandSMS,
        }

        /// <summary>
        /// Every caller shares these. SetKeyAndIv sets them, and Encrypt or Decrypt reads them
        /// right after; both methods set them again on every call.
        /// </summary>
        private static string myKey;

        private static string myIV;



        /// <summary>
        /// 依加密類型設置 Key 與 IV
        /// </summary>
        /// <param name="type">加密類型</param>
        public static void SetKeyAndIv(CryptoProfile type)
        {
            switch (type)
            {
                case CryptoProfile.UPSmonitoring:
                    myKey = UPSKey;
                    myIV = UPSIV;
                    break;
                case CryptoProfile.EmailandSMS:
                    myKey = EmailandSMSKey;
                    myIV = EmailandSMSIV;
                    break;
                // Reached only for a value outside the two named members, such as an int cast to
                // CryptoProfile.
                default:
                    throw new ArgumentException(ResourceStrings.UnknownProfileMessage());
            }
        }


        /// <summary>
        /// Works in place: each element is overwritten with its Base64 ciphertext, and the same
        /// array is returned. Null elements become NullPlaceholder() first, because UTF-8 encoding
        /// of a null string throws.
        /// </summary>
        public static string[] EncryptAll(string[] array, CryptoProfile encryptionType)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == null) array[i] = ResourceStrings.NullPlaceholder();

                array[i] = Encrypt(array[i], encryptionType);

            }

            return array;
        }

        /// <summary>
        /// 解密資料
        /// </summary>
        public static string[] DecryptAll(string[] array, CryptoProfile encryptionType)
        {
            // Also works in place. An element that fails to decode or decrypt stays as it was,
            // because Decrypt returns its input on failure.
            for (int i = 0; i < array.Length; i++) array[i] = Decrypt(array[i], encryptionType);

            return array;
        }

        private static void CheckLength(string key, string iv)
        {
            List<int> SpecLengthList = new List<int> { 128, 192, 256 };

            // Sizes are counted in bits of the UTF-8 encoding. A 16-character ASCII string gives
            // 16 × 8 = 128, while a non-ASCII character takes more than one byte and shifts the
            // count.
            int keyLength = Encoding.UTF8.GetBytes(key).Length * 8;

            int ivLength = Encoding.UTF8.GetBytes(iv).Length * 8;

            if (!SpecLengthList.Contains(keyLength) || !SpecLengthList.Contains(ivLength))
            {
                throw new Exception(ResourceStrings.InvalidKeySizeMessage());
            }
        }

        /// <summary>
        /// 加密
        /// </summary>
        public static string Encrypt(string content, CryptoProfile encryptionType)
        {
            SetKeyAndIv(encryptionType);

            CheckLength(myKey, myIV);

            Aes encryptionService = Aes.Create();
            encryptionService.Mode = CipherMode.CBC;
            //填充模式
            encryptionService.Padding = PaddingMode.PKCS7;

            ICryptoTransform transform = encryptionService.CreateEncryptor(Encoding.UTF8.GetBytes(myKey), Encoding.UTF8.GetBytes(myIV));

            byte[] source = Encoding.UTF8.GetBytes(content);
            // PKCS7 always adds padding, so the output rounds up to the next 16-byte block. For
            // example, 5 input bytes become 16 and 16 become 32, which Base64 turns into 24 and 44
            // characters.
            byte[] destination = transform.TransformFinalBlock(source, 0, source.Length);

            return Convert.ToBase64String(destination);
        }

        /// <summary>
        /// 解密
        /// </summary>
        public static string Decrypt(string cipherData, CryptoProfile encryptionType)
        {
            SetKeyAndIv(encryptionType);

            CheckLength(myKey, myIV);

            Aes encryptionService = Aes.Create();
            encryptionService.Mode = CipherMode.CBC;
            //填充模式
            encryptionService.Padding = PaddingMode.PKCS7;

            ICryptoTransform decryptor = encryptionService.CreateDecryptor(Encoding.UTF8.GetBytes(myKey), Encoding.UTF8.GetBytes(myIV));

            byte[] destination;

            // Input that is not Base64, or whose padding does not check out under this key, lands
            // in the catch and comes back unchanged. Callers therefore cannot tell a failed
            // decryption from plain input.
            try
            {
                byte[] encryptedSource = Convert.FromBase64String(cipherData);

                destination = decryptor.TransformFinalBlock(encryptedSource, 0, encryptedSource.Length);
            }
            catch
            {
                return cipherData;
            }


            return Encoding.UTF8.GetString(destination);
        }
    }
}
