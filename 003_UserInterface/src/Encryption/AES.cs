/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, producing and accepting
 * Base64 text. Callers pick one of two fixed key/IV pairs by enum. Encrypt and Decrypt each load
 * that pair into shared static fields through SetKeyAndIV, check the lengths, then build a
 * transform. The array helpers apply the same calls element by element, in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Encryption
{
    public static class AES
    {//AES加密與解密
     //產生16/24/32組的密文金鑰

        private static string myKey;
        /// <summary>
        /// myKey and myIV hold whichever pair the latest Encrypt or Decrypt selected, and every
        /// such call sets them again before use.
        /// </summary>
        private static string myIV;
        private static readonly string UPSKey = "YOUR_UPS_KEY_16B"; //16字，128bits
        private static readonly string UPSIV = "YOUR_UPS_IV_16BY"; //16字，128bits

        private static readonly string EmailandSMSKey = "YOUR_MSG_KEY_16B"; //16字，128bits
        private static readonly string EmailandSMSIV = "YOUR_MSG_IV_16BY"; //16字，128bits

        public enum EncryptionKey
        {
            UPSmonitoring,
            EmailandSMS
        }

        /// <summary>
        /// Any value outside the two enum members, such as a cast integer, throws
        /// ArgumentException.
        /// </summary>
        public static void SetKeyAndIV(EncryptionKey key)
        {
            switch (key)
            {
                case EncryptionKey.UPSmonitoring:
                    myKey = UPSKey;
                    myIV = UPSIV;
                    break;
                case EncryptionKey.EmailandSMS:
                    myKey = EmailandSMSKey;
                    myIV = EmailandSMSIV;
                    break;
                default:
                    throw new ArgumentException("Invalid encryption key");
            }
        }

        /// <summary>
        /// Overwrites the passed array and returns the same instance. Null elements become a single
        /// space first, so Encrypt never receives null.
        /// </summary>
        public static string[] EncryptStringArray(string[] text, EncryptionKey key)
        {
            for (int i = 0; i < text.Count(); i++)
            {
                if (text[i] == null) text[i] = " ";
                text[i] = Encrypt(text[i], key);
            }
            return text;
        }

        /// <summary>
        /// Decrypts in place. Elements that are not valid ciphertext come back unchanged, because
        /// Decrypt returns its input on failure.
        /// </summary>
        public static string[] DecryptStringArray(string[] text, EncryptionKey key)
        {
            for (int i = 0; i < text.Count(); i++)
            {
                text[i] = Decrypt(text[i], key);
            }
            return text;
        }

        private static void Validate_KeyIV_Length(string key, string iv)
        {
            var validBitSizeList = new List<int>() { 128, 192, 256 };
            // The bit size is the UTF-8 byte count times 8, so a 16-character ASCII string gives
            // 128 bits. Non-ASCII characters take more bytes and change the count.
            var keyBitSize = System.Text.Encoding.UTF8.GetBytes(key).Length * 8;
            var ivBitSize = System.Text.Encoding.UTF8.GetBytes(iv).Length * 8;
            if (!validBitSizeList.Contains(keyBitSize) || !validBitSizeList.Contains(ivBitSize))
            {
                throw new Exception($"key或iv的長度不在128bits、192bits、256bits其中一個，輸入的key bits:{keyBitSize},iv bits:{ivBitSize}");
            }
        }
        //將使用的key與IV作為type AES物件的設定

        public static string Encrypt(string plain_text, EncryptionKey key)
        {
            SetKeyAndIV(key);
            Validate_KeyIV_Length(myKey, myIV);
            Aes aesAlgo = Aes.Create();
            aesAlgo.Mode = CipherMode.CBC;
            aesAlgo.Padding = PaddingMode.PKCS7;
            ICryptoTransform encryptor = aesAlgo.CreateEncryptor(System.Text.Encoding.UTF8.GetBytes(myKey), System.Text.Encoding.UTF8.GetBytes(myIV)); //輸出文字為base64
            byte[] plain_Bytes = Encoding.UTF8.GetBytes(plain_text);
            // PKCS7 pads to the next 16-byte block and adds a full block when the input is already
            // aligned. A 20-byte UTF-8 input encrypts to 32 bytes, shown as 44 Base64 characters,
            // and a 16-byte input also gives 32 bytes.
            byte[] encrypt_Bytes = encryptor.TransformFinalBlock(plain_Bytes, 0, plain_Bytes.Length);
            return Convert.ToBase64String(encrypt_Bytes);
        }

        public static string Decrypt(string base64String, EncryptionKey key)
        {
            SetKeyAndIV(key);
            Validate_KeyIV_Length(myKey, myIV);
            Aes aesAlgo = Aes.Create();
            aesAlgo.Mode = CipherMode.CBC;
            aesAlgo.Padding = PaddingMode.PKCS7;
            ICryptoTransform decryptor = aesAlgo.CreateDecryptor(System.Text.Encoding.UTF8.GetBytes(myKey), System.Text.Encoding.UTF8.GetBytes(myIV));
            byte[] decrypt_Bytes;

            try
            {
                // Invalid Base64 or bad padding lands in the catch, which returns the input as-is.
                // Callers therefore cannot tell plain text passed through from a successful
                // decrypt.
                byte[] encrypt_Bytes = Convert.FromBase64String(base64String);
                decrypt_Bytes = decryptor.TransformFinalBlock(encrypt_Bytes, 0, encrypt_Bytes.Length);
            }
            catch 
            {
                return base64String;
            }

            return Encoding.UTF8.GetString(decrypt_Bytes);
        }
    }
}
