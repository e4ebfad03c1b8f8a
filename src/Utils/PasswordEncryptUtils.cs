/*
 * Turns a password into a string of digits and back. The text is reversed, each character is XORed
 * with the high byte of a 16-bit running key, and each result is written as three decimal digits.
 * Decryption parses the digits, repeats the key sequence and reverses the text again.
 */
using System;
using System.Linq;
using System.Text;

namespace WelsaLia.Utils
{
    public class PasswordEncryptUtils
    {
        private const int C1 = 21469;
        private const int C2 = 12347;
        private const int KeyWord = 26493;

        private static string Encrypt(string src)

        {
            int key = KeyWord;
            char[] tmp = new char[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                // Only the low byte of each character is used, and key >> 8 is at most 255, so
                // each result is between 0 and 255.
                tmp[i] = (char)(((byte)(src[i])) ^ (key >> 8));
                // The key is fed the output character, and Decrypt feeds it the same value as its
                // input, so both sides get the same keys. The largest product, (255 + 65535) *
                // 21469, still fits in an int.
                key = (((tmp[i]) + key) * C1 + C2) % 65536;
            }
            return new string(tmp);

        }

        private static string Decrypt(string src)
        {
            int key = KeyWord;
            char[] tmp = new char[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                tmp[i] = (char)(((byte)(src[i])) ^ (key >> 8));
                key = (((src[i]) + key) * C1 + C2) % 65536;

            }
            return new string(tmp);


        }

        public static string PasswordEncrypt(String src)
        {


            int size = src.Length;

            char[] tmp = new char[size];
            for (int i = 0; i < size; i++)
            {
                tmp[i] = src[size - i - 1];
            }
            string encryStr = Encrypt(new string(tmp));
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < size; i++)
            {
                // "d3" pads each value to three digits, e.g. 7 becomes "007", so a 5-character
                // password gives 15 digits.
                result.Append(((byte)encryStr[i]).ToString("d3"));
            }
            return result.ToString();


        }

        public static string PasswordDecrypt(String src)
        {

            int size = src.Length;
            string result = "";
            // Empty input, a length not divisible by 3, or a triple that does not parse all give
            // an empty string.
            if (size > 0 && size % 3 == 0)
            {
                size = (int)(size / 3);
                try
                {
                    char[] tmp = new char[size];
                    for (int i = 0; i < size; i++)
                    {
                        tmp[i] = (char)int.Parse(src.Substring(i * 3, 3));
                    }
                    string decryptStr = Decrypt(new string(tmp));
                    char[] decryptBuf = new char[size];
                    for (int i = 0; i < size; i++)
                    {
                        decryptBuf[i] = decryptStr[size - i - 1];
                    }
                    result = new string(decryptBuf);
                }
                catch
                {
                    result = string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
            return result;
        }



    }
}
