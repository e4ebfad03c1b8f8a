/*
 * Static helpers for Unix timestamps, SQL literal text for Sybase and Oracle, int money in
 * hundredths, code-page re-reading of strings, a rolling XOR byte transform, a quarter-hour and
 * weekday bit check, a department-prefix SQL condition, config-driven logging, XML helpers and a
 * fixed-key DES decryption. The only shared state is the static key array, and each call stands
 * alone. Money flows as int hundredths: StringToMoney and DoubleToMoney scale by 100 on the way
 * in, and MoneyToDouble and MoneyToDecimal divide by 100 on the way out.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace WelsaLia.Utils
{
    public class CommonUtils
    {
        /// <summary>
        /// Seconds since the Unix epoch in UTC, as a string. Convert.ToInt64 rounds the fractional
        /// seconds to the nearest whole second instead of truncating; getTimestamp2 returns the
        /// same value as Int64.
        /// </summary>
        public static String getTimestamp()
        {
            return (Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds)).ToString();
        }

        public static Int64 getTimestamp2()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// Returns SQL text rather than a parameter. The date is formatted on a 24-hour clock and
        /// wrapped in a CONVERT call, ready to be concatenated into a statement.
        /// </summary>
        public static String DateTimeToSqlForSybase(DateTime value)
        {
            return "CONVERT(char,'" + value.ToString("yyyy-MM-dd HH:mm:ss") + "',109)";
        }

        /// <summary>
        /// Doubles each single quote and wraps the text in quotes, so it's becomes 'it''s'. A null
        /// value yields '' because null concatenates as empty.
        /// </summary>
        public static String StringToSql(String value)
        {
            return "'" + (value == null ? value : value.Replace("'", "''")) + "'";
        }
        /// <summary>
        /// An empty string returns 0 without parsing. Otherwise double.Parse, which follows the
        /// current culture, reads the value and RoundMoney scales it, so "12.34" becomes about
        /// 1234.0, then plus 0.5 truncates to 1234.
        /// </summary>
        public static int StringToMoney(string value)
        {
            if (value.Equals(""))
            {
                return 0;
            }

            return RoundMoney(double.Parse(value) * 100);
        }

        /// <summary>
        /// Rounds half away from zero by adding or subtracting 0.5 before the cast truncates toward
        /// zero. So 1.5 gives 2, 1.4 gives 1 and -1.5 gives -2.
        /// </summary>
        public static int RoundMoney(double money)
        {
            if (money > 0)
                return (int)(money + 0.5);
            else if (money == 0)
                return 0;
            else
                return (int)(money - 0.5);
        }

        /// <summary>
        /// Trims the text and re-reads its code page 850 bytes as code page 936. Null returns null.
        /// </summary>
        public static string GetChinese(object value)
        {
            if (value == null) return null;
            return TransStr(value.ToString().Trim(), 850, 936);
        }

        /// <summary>
        /// Encodes with the source code page and decodes the same bytes with the target one.
        /// Characters the source page cannot represent are replaced while encoding, so the round
        /// trip can lose them.
        /// </summary>
        public static string TransStr(string scr, int scrCodepage, int desCodepage)
        {
            if (scr == null) return scr;
            byte[] src = Encoding.GetEncoding(scrCodepage).GetBytes(scr);
            return Encoding.GetEncoding(desCodepage).GetString(src);
        }


        /// <summary>
        /// Decimal overload with the same half-away-from-zero rule, so -2.5M gives -3.
        /// </summary>
        public static int RoundMoney(decimal money)
        {
            if (money > 0)
                return (int)(money + 0.5M);
            else if (money == 0)
                return 0;
            else
                return (int)(money - 0.5M);
        }

        /// <summary>
        /// The to_date format mask matches the yyyy-MM-dd HH:mm:ss text. DateTimeToSqlForOracle1
        /// returns the identical string.
        /// </summary>
        public static String DateTimeToSqlForOracle(DateTime value)
        {
            return "to_date('" + value.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-MM-dd HH24:mi:ss')";
        }

        /// <summary>
        /// Expects pass to already be hex text; it is placed between the quotes as given.
        /// </summary>
        public static String PasswordToSqlForOracle(String pass)
        {
            return "hextoraw('" + pass + "')";
        }

        /// <summary>
        /// Reverses Encrypt. Shift binds tighter than ^, so each byte is XORed with the key's high
        /// byte, and the key then advances from the encrypted input byte, the same byte Encrypt fed
        /// it. The result is decoded with Encoding.Default.
        /// </summary>
        public static string Decrypt(byte[] s)
        {
            ushort k = 0x677D;
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                b[i] = (byte)(s[i] ^ k >> 8);
                k = (ushort)((s[i] + k) * 0x53DD + 0x303B);
            }
            return Encoding.Default.GetString(b, 0, b.Length);
        }

        /// <summary>
        /// Uses the same key start and update as Decrypt but feeds the key the output byte b[i].
        /// Changing either update stops old data from decrypting. The output length equals the
        /// input length.
        /// </summary>
        public static byte[] Encrypt(byte[] s)
        {
            ushort k = 0x677D;
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                b[i] = (byte)(s[i] ^ k >> 8);
                k = (ushort)((b[i] + k) * 0x53DD + 0x303B);
            }
            return b;
        }

        //判断优惠活动时间是否可用
        public static bool InDiscountPeriod(byte[] zksd)
        {
            int h = DateTime.Now.Hour;
            int m = DateTime.Now.Minute;
            // The index is one plus the quarter-hour slot of the day, so 09:40 gives 9 * 4 + 40 /
            // 15 + 1 = 39 and zksd[0] is never read. An array too short for the index returns
            // false; a full day needs 97 bytes.
            if ((h * 4 + (m / 15) + 1) >= zksd.Length) return false;
            //判断15分钟时间段是否在zksd内
            byte b = zksd[h * 4 + (m / 15) + 1];
            //判断本周本日是否可用
            int pos = (int)DateTime.Now.DayOfWeek;
            // Bit n of the slot byte allows weekday n, with Sunday as 0. For example, a Wednesday
            // tests 1 << 3 = 8.
            return (b & (1 << pos)) > 0;
        }

        /// <summary>
        /// Matches the code and each of its even-length prefixes. "010203" gives in
        /// ('010203','01','0102'), and a code of two characters or fewer, such as "01", gives
        /// ='01'.
        /// </summary>
        public static string MakeClassCondition(string DeptId)
        {
            string str = "'" + DeptId + "'";

            for (int i = 2; i < DeptId.Length; i += 2)
            {
                str = str + ",'" + DeptId.Substring(0, i) + "'";
            }
            if (DeptId.Length <= 2)
            {
                str = "=" + str;
            }
            else
            {
                str = "in (" + str + ")";
            }
            return str;
        }

        /// <summary>
        /// decimal.Round rounds midpoints to even, so 0.125 gives 12 here, where RoundMoney would
        /// give 13.
        /// </summary>
        public static Int32 DoubleToMoney(double money)
        {
            return decimal.ToInt32(decimal.Round(decimal.Multiply(new decimal(money), 100)));
        }

        /// <summary>
        /// Inverse of the hundredths scaling: 1234 gives 12.34, and the 100.0 divisor keeps the
        /// division from being an integer one.
        /// </summary>
        public static double MoneyToDouble(int money)
        {
            return money / 100.0;
        }

        public static decimal MoneyToDecimal(int money)
        {
            return money / new decimal(100);
        }

        /// <summary>
        /// Reads logPath on every call. The header of terminal and millisecond time is separated
        /// from the message by a lone carriage return.
        /// </summary>
        public static void WriteLog(string msg, string terminal)
        {
            String path = ConfigurationManager.AppSettings["logPath"];

            LogFileWriter.Write(path, "[" + terminal + "]_" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\r" + msg + "\r\n");
        }

        /// <summary>
        /// Writes only when the debug app setting is exactly "true", compared case-sensitively.
        /// Otherwise the message is dropped.
        /// </summary>
        public static void WriteSqlLog(string msg, string terminal)
        {
            if (ConfigurationManager.AppSettings["debug"] == "true")
            {
                String path = ConfigurationManager.AppSettings["logPath"];

                LogFileWriter.Write(path, "[" + terminal + "]_" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\r\n" + msg + "\r\n");
            }
        }
        /// <summary>
        /// Adds appCode and a request label to the usual header. WriteEndLog does the same with a
        /// response label.
        /// </summary>
        public static void WriteBeginLog(string appCode, string msg, string terminal)
        {
            String path = ConfigurationManager.AppSettings["logPath"];
            LogFileWriter.Write(path, "[" + terminal + "]_" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  [" + appCode + "] 请求:\r\ndata:" + msg + "\r\n");

        }
        public static void WriteEndLog(string appCode, string msg, string terminal)
        {
            String path = ConfigurationManager.AppSettings["logPath"];
            LogFileWriter.Write(path, "[" + terminal + "]_" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  [" + appCode + "] 响应:\r\ndata:" + msg + "\r\n");
        }
        public static String DateTimeToSqlForOracle1(DateTime value)
        {
            return "to_date('" + value.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-MM-dd HH24:mi:ss')";
        }

        /// <summary>
        /// Maps Sunday to 7 and keeps Monday to Saturday as 1 to 6, unlike InDiscountPeriod, which
        /// counts Sunday as 0.
        /// </summary>
        public static int DayOfWeek(DateTime now)
        {
            if (now.DayOfWeek == System.DayOfWeek.Sunday)
            {
                return 7;
            }
            return (int)now.DayOfWeek;
        }

        // 用Encoding的静态方法进行转换，  
        public static string cp850ToGbk(string str)
        {
            System.Text.Encoding gbk = System.Text.Encoding.GetEncoding("gbk");
            System.Text.Encoding codingCp850 = System.Text.Encoding.GetEncoding("cp850");
            byte[] temp = codingCp850.GetBytes(str);
            return gbk.GetString(temp);
        }

        public class XmlUtils
        {
            /// <summary>
            /// Creates the element with its text but does not attach it, so the caller must append
            /// the returned node. AppendElement does the same.
            /// </summary>
            public static XmlNode AppendChildNode(XmlDocument doc, string nodeName, string nodeText)
            {
                XmlElement node = doc.CreateElement(nodeName);
                node.InnerText = nodeText;

                return node;
            }

            public static XmlElement AppendElement(XmlDocument doc, string elementName, string elementText)
            {
                XmlElement node = doc.CreateElement(elementName); //创建一个<node>节点
                node.InnerText = elementText; //设置文本节点

                return node;
            }

            /// <summary>
            /// Looks only at direct children and returns the first whose Name equals targetName
            /// exactly, case-sensitive and prefix included. With no match it returns "0" when
            /// isDigital is set, otherwise an empty string.
            /// </summary>
            public static string GetChildNodeValue(XmlNode parentNode, string targetName, bool isDigital = false)
            {
                foreach (XmlNode childNode in parentNode.ChildNodes)
                {
                    if (targetName.Equals(childNode.Name))
                    {
                        return childNode.InnerText;
                    }
                }

                if (isDigital)
                {
                    return "0";
                }

                return "";
            }

            /// <summary>
            /// 序列化对象为XML
            /// </summary>
            /// <typeparam name="T">被序列化的对象类型</typeparam>
            /// <param name="myObject">被序列化的对象</param>
            /// <returns></returns>
            public static string SerializeToXml<T>(T myObject)
            {
                // A null object yields an empty string instead of XML.
                if (myObject != null)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Writes UTF-8 without indentation. The text is then read back line by
                        // line and joined without separators, so line breaks inside element text
                        // are lost.
                        XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                        xmlTextWriter.Formatting = Formatting.None;
                        xmlSerializer.Serialize(xmlTextWriter, myObject);
                        ms.Position = 0;

                        StringBuilder stringBuilder = new StringBuilder();
                        using (StreamReader streamReader = new StreamReader(ms, System.Text.Encoding.UTF8))
                        {
                            string linestr;
                            while ((linestr = streamReader.ReadLine()) != null)
                            {
                                stringBuilder.Append(linestr);
                            }
                            streamReader.Close();
                        }
                        xmlTextWriter.Close();

                        return stringBuilder.ToString();
                    }
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// 反序列化xml为对象
            /// </summary>
            /// <typeparam name="T">对象类型</typeparam>
            /// <param name="xml">Xml字符串</param>
            /// <returns></returns>
            public static T DeserializeToObject<T>(string xml)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                using (StringReader stringReader = new StringReader(xml))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTD processing prohibited and no resolver, input containing a DOCTYPE
                    // fails with an exception instead of being read.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    T obj;
                    using (XmlReader xmlReader = XmlReader.Create(stringReader, settings))
                    {
                        obj = (T)xmlSerializer.Deserialize(xmlReader);
                    }
                    stringReader.Close();

                    return obj;
                }
            }
        }

        /// <summary>
        /// Fixed 8-byte DES key; DesDecryptBF8 also passes it as the IV.
        /// </summary>
        private static byte[] btKey = new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };

        /// <summary>
        /// Decrypts with DES in ECB mode without padding, so inData must be whole 8-byte blocks or
        /// FlushFinalBlock throws. The output length equals the input length, ECB ignores the IV,
        /// and the catch rethrows the original exception.
        /// </summary>
        public static byte[] DesDecryptBF8(byte[] inData)
        {
            byte[] key = btKey;
            var DES = new DESCryptoServiceProvider();
            DES.Mode = CipherMode.ECB;
            DES.Padding = PaddingMode.None;
            using (MemoryStream mStream = new MemoryStream())
            {
                try
                {
                    using (CryptoStream cStream = new CryptoStream(mStream,
                        DES.CreateDecryptor(btKey, key),
                        CryptoStreamMode.Write))
                    {
                        cStream.Write(inData, 0, inData.Length);
                        cStream.FlushFinalBlock();
                    }
                    return mStream.ToArray();
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
