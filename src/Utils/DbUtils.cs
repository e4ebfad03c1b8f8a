/*
 * Reads typed column values from a DbDataReader row, mapping database NULL to a per-type default
 * (0, empty string, false, DateTime.MinValue), and builds random strings from selectable character
 * pools with one shared Random.
 */
using System;
using System.Text;
using System.Data.Common;

namespace WelsaLia.Utils
{
    public class DbUtils
    {
        public static int GetInt(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
            {
                return 0;
            }
            else
            {
                // Parses the value's text form, so a column holding 7 or "7" gives 7, while "7.5"
                // makes int.Parse throw.
                return int.Parse(reader.GetValue(index).ToString());
            }
        }

        public static double GetDouble(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
            {
                return 0;
            }
            else
            {
                return Double.Parse(reader.GetValue(index).ToString());
            }
        }

        public static string GetString(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
            {
                return "";
            }
            else
            {
                // Unlike the numeric readers, this reads the column directly instead of via its
                // text form.
                return reader.GetString(index);
            }
        }

        public static bool GetBool(DbDataReader reader, int index)
        {
            // NULL reads as 0 and so gives false; any nonzero value, such as 2 or -1, gives true.
            int b = GetInt(reader, index);
            if (b == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public static DateTime GetDateTime(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
            {
                return DateTime.MinValue;
            }
            else
            {
                return reader.GetDateTime(index);
            }
        }
        public static int GetMoney(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
            {
                return 0;
            }
            else
            {
                // A NULL column gives 0 without calling CommonUtils.StringToMoney.
                return CommonUtils.StringToMoney(reader.GetValue(index).ToString());
            }
        }

        private static Random random = new Random();

        /// <summary>
        /// 生成随机字符串：数字、小写、大写、特殊字符按开关加入，custom为自定义字符
        /// </summary>
        public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
        {
            // Custom characters come first, then each enabled set; repeated characters are picked
            // more often, e.g. custom "aa" with useLow gives 'a' 3 chances in 28.
            string chars = custom;
            if (useNum) chars += "0123456789";
            if (useLow) chars += "abcdefghijklmnopqrstuvwxyz";
            if (useUpp) chars += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (useSpe) chars += "!#$%&()*+,-.:;=?@[]^_{|}~";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // Each position takes an index from 0 to chars.Length - 1; a length of 0 returns
                // an empty string.
                sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }
    }
}
