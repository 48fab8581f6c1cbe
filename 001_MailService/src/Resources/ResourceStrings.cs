/*
 * Holds the program's fixed strings in one byte array and hands them out through named accessors.
 * The static constructor allocates the 20-slot cache and transforms every byte of encodedBytes
 * once. Each accessor then returns its cached string or calls DecodeAt, which reads a UTF-8 slice
 * at a fixed offset and length and stores the result in its slot. The transform depends on each
 * byte's absolute position, so a slice only means anything after the whole array has been
 * processed; the static constructor ensures this before any accessor runs.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class ResourceStrings
    {
        /// <summary>
        /// After the static constructor runs, this holds the transformed bytes that every slice is
        /// read from.
        /// </summary>
        internal static byte[] encodedBytes;
        /// <summary>
        /// One slot per accessor, indexed 0 to 19, where null means the string has not been decoded
        /// yet.
        /// </summary>
        internal static string[] cache;
        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8 and stores the result under index.
        /// Later calls for the same slot then find it in cache and skip decoding.
        /// </summary>
        private static string DecodeAt(int index, int offset, int length)
        {
            string text = Encoding.UTF8.GetString(encodedBytes, offset, length);
            cache[index] = text;
            return text;
        }
        /// <summary>
        /// The slices sit back to back, and each offset is the previous offset plus its length. For
        /// example, SmtpPortField starts at 25 + 57 = 82 and SmtpSendUsingField at 82 + 61 = 143. A
        /// new entry would append its bytes and take the next offset.
        /// </summary>
        public static string SuccessMessage() => cache[0] ?? DecodeAt(0, 0, 10);
        public static string FailureMessage() => cache[1] ?? DecodeAt(1, 10, 15);
        public static string EmptyValue() => cache[2] ?? DecodeAt(2, 25, 0);
        public static string SmtpServerField() => cache[3] ?? DecodeAt(3, 25, 57);
        public static string SmtpPortField() => cache[4] ?? DecodeAt(4, 82, 61);
        public static string SmtpSendUsingField() => cache[5] ?? DecodeAt(5, 143, 56);
        public static string SmtpSendUsingValue() => cache[6] ?? DecodeAt(6, 199, 1);
        public static string SmtpAuthenticateField() => cache[7] ?? DecodeAt(7, 200, 63);
        public static string SmtpAuthenticateValue() => cache[8] ?? DecodeAt(8, 263, 1);
        public static string SmtpUserField() => cache[9] ?? DecodeAt(9, 264, 59);
        public static string SmtpPasswordField() => cache[10] ?? DecodeAt(10, 323, 59);
        public static string SmtpSslField() => cache[11] ?? DecodeAt(11, 382, 57);
        public static string PortSeparator() => cache[12] ?? DecodeAt(12, 439, 1);
        public static string UnknownProfileMessage() => cache[13] ?? DecodeAt(13, 440, 22);
        public static string NullPlaceholder() => cache[14] ?? DecodeAt(14, 462, 1);
        public static string InvalidKeySizeMessage() => cache[15] ?? DecodeAt(15, 463, 115);
        /// <summary>
        /// Each of the four AES key and IV slices is 16 bytes long, and AesHelper's static fields
        /// read them.
        /// </summary>
        public static string UpsKeyText() => cache[16] ?? DecodeAt(16, 578, 16);
        public static string UpsIvText() => cache[17] ?? DecodeAt(17, 594, 16);
        public static string EmailAndSmsKeyText() => cache[18] ?? DecodeAt(18, 610, 16);
        public static string EmailAndSmsIvText() => cache[19] ?? DecodeAt(19, 626, 16);
        /// <summary>
        /// Runs once, before the first member access; the accessors rely on it having created cache
        /// and transformed encodedBytes.
        /// </summary>
        static ResourceStrings()
        {
            cache = new string[20];
            encodedBytes = new byte[] { 231, 202, 193, 197, 227, 252, 235, 151, 237, 232, 237, 192, 207, 203, 233, 246, 253, 129, 254, 216, 215, 211, 201, 207, 215, 219, 196, 197, 198, 141, 155, 154, 249, 232, 224, 236, 227, 238, 255, 163, 239, 234, 227, 243, 233, 244, 235, 227, 238, 181, 251, 246, 243, 176, 255, 249, 253, 188, 243, 254, 248, 241, 253, 242, 159, 153, 137, 157, 135, 128, 130, 194, 145, 142, 148, 145, 149, 130, 150, 147, 159, 137, 144, 141, 138, 143, 198, 210, 221, 128, 147, 153, 147, 154, 149, 134, 228, 166, 161, 170, 188, 160, 191, 162, 164, 183, 238, 162, 169, 170, 235, 166, 190, 180, 247, 186, 177, 177, 186, 180, 181, 166, 162, 176, 162, 190, 187, 187, 5, 88, 69, 93, 94, 92, 73, 95, 84, 70, 82, 81, 73, 85, 80, 77, 78, 79, 72, 3, 17, 16, 79, 94, 90, 86, 93, 80, 69, 25, 89, 92, 105, 121, 103, 122, 97, 105, 120, 35, 97, 108, 109, 46, 101, 99, 107, 42, 121, 116, 118, 127, 119, 120, 105, 111, 115, 103, 121, 126, 120, 56, 103, 112, 4, 15, 29, 26, 7, 1, 11, 95, 10, 23, 20, 17, 92, 72, 75, 22, 25, 19, 29, 20, 31, 12, 82, 16, 27, 16, 2, 30, 5, 24, 18, 1, 100, 40, 39, 36, 97, 44, 40, 34, 109, 32, 47, 47, 32, 46, 35, 48, 40, 58, 44, 48, 49, 49, 115, 46, 63, 39, 32, 48, 35, 35, 60, 48, 196, 223, 193, 202, 207, 219, 201, 156, 202, 215, 212, 209, 156, 136, 139, 214, 217, 211, 221, 212, 223, 204, 146, 208, 219, 208, 194, 222, 197, 216, 210, 193, 164, 232, 231, 228, 161, 236, 232, 226, 173, 224, 239, 239, 224, 238, 227, 240, 232, 250, 236, 240, 241, 241, 179, 238, 247, 253, 244, 228, 229, 242, 230, 251, 139, 134, 141, 129, 154, 155, 156, 215, 205, 204, 147, 130, 142, 130, 137, 132, 137, 213, 149, 144, 157, 141, 147, 142, 157, 149, 132, 223, 149, 152, 153, 218, 169, 175, 167, 230, 173, 160, 162, 171, 171, 164, 181, 179, 167, 179, 173, 170, 180, 244, 171, 188, 176, 187, 172, 188, 161, 160, 167, 190, 164, 179, 188, 161, 94, 91, 18, 6, 1, 92, 79, 69, 71, 78, 65, 82, 8, 74, 77, 70, 72, 84, 75, 86, 88, 75, 18, 94, 93, 94, 31, 82, 82, 88, 27, 86, 101, 101, 110, 96, 105, 122, 126, 108, 118, 106, 111, 111, 41, 116, 105, 113, 106, 110, 107, 124, 109, 108, 112, 39, 91, 125, 102, 112, 122, 126, 112, 53, 15, 5, 11, 27, 23, 31, 24, 4, 13, 13, 64, 10, 3, 30, 68, 14, 31, 2, 158, 241, 232, 22, 10, 154, 232, 247, 153, 228, 193, 146, 206, 211, 174, 243, 197, 172, 210, 231, 125, 127, 122, 33, 41, 53, 53, 164, 196, 196, 107, 98, 106, 59, 55, 43, 47, 190, 210, 210, 98, 100, 96, 53, 61, 33, 217, 78, 45, 31, 74, 23, 1, 73, 26, 35, 69, 33, 45, 72, 24, 41, 82, 7, 0, 92, 59, 26, 91, 39, 54, 216, 213, 200, 150, 213, 221, 193, 249, 177, 243, 226, 235, 246, 206, 228, 246, 208, 233, 251, 227, 250, 168, 236, 236, 187, 250, 240, 234, 236, 166, 230, 251, 229, 210, 248, 226, 196, 253, 239, 143, 150, 189, 185, 189, 130, 131, 131, 139, 151, 143, 147, 143, 137, 131, 174, 159, 130, 173, 169, 173, 146, 147, 147, 155, 135, 159, 131, 159, 153, 147, 170, 131, 157, 156, 166, 139, 162, 173, 164, 174, 162, 174, 165, 149, 138, 151, 142, 191, 162, 140, 182, 155, 178, 189, 180, 190, 178, 190, 181, 133, 154, 135, 138, 99, 125 };
            // Each byte is XORed in place with its own index and 0xAA. Past index 255, the cast
            // back to byte keeps only the low 8 bits of the result. For example, byte 300 is
            // effectively combined with 300 & 0xFF = 44 as well as 0xAA.
            for (int i = 0; i < encodedBytes.Length; i++) encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 0xAA);
        }
    }
}
