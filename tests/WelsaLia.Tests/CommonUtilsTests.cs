/*
 * Tests that fix the expected results of the shared helpers: money conversion and rounding, SQL
 * literals, code-page repair, the byte and password ciphers, DES decryption, discount periods,
 * timestamps, logging and XML. Most facts compare concrete inputs with exact outputs, so the
 * expected values serve as a specification of the helpers. The logging fact reads the day's log
 * file back from disk, and it uses Settings.RunWith to rerun helpers under changed appSettings in
 * a separate AppDomain.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using WelsaLia.PubData;
using WelsaLia.Utils;
using Xunit;

namespace WelsaLia.Tests
{
    public class CommonUtilsTests
    {
        [Fact]
        public void Money()
        {
            // Money is held as integer hundredths: "12.35" becomes 1235, the sign is kept, and an
            // empty string gives 0 rather than throwing.
            Assert.Equal(1235, CommonUtils.StringToMoney("12.35"));
            Assert.Equal(0, CommonUtils.StringToMoney(""));
            Assert.Equal(-1235, CommonUtils.StringToMoney("-12.35"));
            // Halves round away from zero (2.5 to 3, -2.5 to -3), not to even as Math.Round does
            // by default, and the double and decimal overloads must agree.
            Assert.Equal(3, CommonUtils.RoundMoney(2.5));
            Assert.Equal(-3, CommonUtils.RoundMoney(-2.5));
            Assert.Equal(2, CommonUtils.RoundMoney(2.49));
            Assert.Equal(3, CommonUtils.RoundMoney(2.5M));
            Assert.Equal(-3, CommonUtils.RoundMoney(-2.5M));
            Assert.Equal(0, CommonUtils.RoundMoney(0M));
            Assert.Equal(1234, CommonUtils.DoubleToMoney(12.34));
            Assert.Equal(12.34, CommonUtils.MoneyToDouble(1234));
            Assert.Equal(12.34M, CommonUtils.MoneyToDecimal(1234));
            // Truncate is not plain truncation: 2.99999 gives 3 while 2.9 gives 2, so a value just
            // below an integer snaps up to it, and negatives mirror this.
            Assert.Equal(3, MathUtils.Truncate(2.99999));
            Assert.Equal(2, MathUtils.Truncate(2.9));
            Assert.Equal(-2, MathUtils.Truncate(-2.9));
            Assert.Equal(-3, MathUtils.Truncate(-2.99999));
        }

        [Fact]
        public void SqlLiterals()
        {
            DateTime t = new DateTime(2026, 1, 2, 13, 4, 5);
            // A string literal is wrapped in single quotes with inner quotes doubled, and null
            // gives an empty literal.
            Assert.Equal("'O''Neil'", CommonUtils.StringToSql("O'Neil"));
            Assert.Equal("''", CommonUtils.StringToSql(null));
            // Sybase and Oracle forms both render the time as year-month-day with 24-hour hours,
            // wrapped in CONVERT style 109 or in to_date with a matching mask.
            Assert.Equal("CONVERT(char,'2026-01-02 13:04:05',109)", CommonUtils.DateTimeToSqlForSybase(t));
            Assert.Equal("to_date('2026-01-02 13:04:05','yyyy-MM-dd HH24:mi:ss')", CommonUtils.DateTimeToSqlForOracle(t));
            Assert.Equal(CommonUtils.DateTimeToSqlForOracle(t), CommonUtils.DateTimeToSqlForOracle1(t));
            Assert.Equal("hextoraw('0A1B')", CommonUtils.PasswordToSqlForOracle("0A1B"));
            // A two-character class code gives an equality test, while a longer code gives an
            // in-list of the full code followed by its two-character prefixes: "010203" yields
            // '010203','01','0102'.
            Assert.Equal("='01'", CommonUtils.MakeClassCondition("01"));
            Assert.Equal("in ('010203','01','0102')", CommonUtils.MakeClassCondition("010203"));
        }

        [Fact]
        public void CodePages()
        {
            // 数据库按cp850读出的GBK字节，GetChinese还原为中文
            string garbled = Encoding.GetEncoding(850).GetString(Encoding.GetEncoding(936).GetBytes("中文发票"));
            // The input is padded with spaces to show that GetChinese trims them before
            // re-decoding, and null passes through as null.
            Assert.Equal("中文发票", CommonUtils.GetChinese(" " + garbled + " "));
            Assert.Null(CommonUtils.GetChinese(null));
            // TransStr encodes with the first code page and decodes with the second, which
            // reproduces the garbling; cp850ToGbk leaves plain ASCII as it is.
            Assert.Equal(garbled, CommonUtils.TransStr("中文发票", 936, 850));
            Assert.Equal("ABC123", CommonUtils.cp850ToGbk("ABC123"));
            Assert.Equal("中文发票", CommonUtils.cp850ToGbk(garbled));
        }

        [Fact]
        public void ByteCipherRoundTrips()
        {
            byte[] plain = Encoding.UTF8.GetBytes("password123");
            // Encrypt takes bytes but Decrypt returns a string, so the round trip compares against
            // the original text.
            byte[] enc = CommonUtils.Encrypt(plain);
            Assert.NotEqual(plain, enc);
            Assert.Equal("password123", CommonUtils.Decrypt(enc));
        }

        [Fact]
        public void PasswordCipher()
        {
            // Six characters encrypt to 18, and a malformed or empty input decrypts to an empty
            // string instead of throwing.
            string enc = PasswordEncryptUtils.PasswordEncrypt("abc123");
            Assert.Equal(18, enc.Length);
            Assert.Equal("abc123", PasswordEncryptUtils.PasswordDecrypt(enc));
            Assert.Equal("", PasswordEncryptUtils.PasswordDecrypt("1234"));
            Assert.Equal("", PasswordEncryptUtils.PasswordDecrypt(""));
        }

        [Fact]
        public void DesDecryptBF8()
        {
            byte[] key = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
            byte[] plain = Encoding.ASCII.GetBytes("12345678ABCDEFGH");
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.None;
            // The test builds two blocks with single DES in ECB mode without padding, and
            // DesDecryptBF8 takes no key, so it must decrypt with this same key.
            byte[] enc = des.CreateEncryptor(key, key).TransformFinalBlock(plain, 0, plain.Length);
            Assert.Equal(plain, CommonUtils.DesDecryptBF8(enc));
        }

        [Fact]
        public void InDiscountPeriod()
        {
            DateTime now = DateTime.Now;
            // Byte index hour*4 + minute/15 + 1 picks the current 15-minute slot after one leading
            // byte, which is 96 slots plus 1; each byte is a weekday bitmask with bit n for
            // DayOfWeek n. At Tuesday 13:40 the index is 55 and the bit is 2, and clearing only
            // that bit makes the result false.
            byte[] zksd = new byte[97];
            zksd[now.Hour * 4 + now.Minute / 15 + 1] = (byte)(1 << (int)now.DayOfWeek);
            Assert.True(CommonUtils.InDiscountPeriod(zksd));
            zksd[now.Hour * 4 + now.Minute / 15 + 1] = (byte)~(1 << (int)now.DayOfWeek);
            Assert.False(CommonUtils.InDiscountPeriod(zksd));
            // An array too short for the slot gives false rather than an index error.
            Assert.False(CommonUtils.InDiscountPeriod(new byte[1]));
        }

        [Fact]
        public void Time()
        {
            // getTimestamp2 returns Unix seconds as a number and getTimestamp returns them as a
            // string, each checked within two seconds of now.
            long unix = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.InRange(CommonUtils.getTimestamp2(), unix - 2, unix + 2);
            Assert.InRange(long.Parse(CommonUtils.getTimestamp()), unix - 2, unix + 2);
            // The helper counts Monday as 1 and Sunday as 7, unlike DateTime.DayOfWeek; the first
            // date is a Sunday and the second the Monday after it.
            Assert.Equal(7, CommonUtils.DayOfWeek(new DateTime(2026, 12, 13)));
            Assert.Equal(1, CommonUtils.DayOfWeek(new DateTime(2026, 12, 14)));
        }

        public static string ReadLog(string logPath)
        {
            // The log file is named after today's date, and FileShare.ReadWrite lets the test read
            // it while the logger may still hold it open.
            string path = Path.Combine(logPath, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Logs()
        {
            // A unique id lets the assertions find this run's lines in a day log that other runs
            // also append to.
            string id = Guid.NewGuid().ToString("N");
            CommonUtils.WriteLog("log-" + id, "T1");
            CommonUtils.WriteBeginLog("A01", "begin-" + id, "T1");
            CommonUtils.WriteEndLog("A01", "end-" + id, "T1");
            CommonUtils.WriteSqlLog("sql-" + id, "T1");
            string log = ReadLog(ConfigurationManager.AppSettings["logPath"]);
            Assert.Contains("[T1]_", log);
            Assert.Contains("log-" + id, log);
            Assert.Contains("[A01] 请求:\r\ndata:begin-" + id, log);
            Assert.Contains("[A01] 响应:\r\ndata:end-" + id, log);
            Assert.Contains("sql-" + id, log);

            string logPath = Path.Combine(Path.GetTempPath(), id);
            // Because the settings change only inside another AppDomain, the cached appSettings of
            // this domain stay untouched; with debug false the SQL line must be dropped while the
            // ordinary log line is still written.
            Settings.RunWith(() =>
            {
                CommonUtils.WriteSqlLog("nosql", "T1");
                CommonUtils.WriteLog("log", "T1");
            }, "debug", "false", "logPath", logPath);
            log = ReadLog(logPath);
            Assert.Contains("log", log);
            Assert.DoesNotContain("nosql", log);
            Directory.Delete(logPath, true);

            // 两个线程交替写两个目录，每次都换日志文件，不丢行
            string dirA = Path.Combine(Path.GetTempPath(), id + "a"), dirB = Path.Combine(Path.GetTempPath(), id + "b");
            // Parallel.For may use many threads, so the exact counts of 500 per directory show
            // that no line is lost when writes to two files interleave.
            Parallel.For(0, 1000, i => LogFileWriter.Write(i % 2 == 0 ? dirA : dirB, "line"));
            Assert.Equal(500, Regex.Matches(ReadLog(dirA), "line").Count);
            Assert.Equal(500, Regex.Matches(ReadLog(dirB), "line").Count);
            Directory.Delete(dirA, true);
            Directory.Delete(dirB, true);
        }

        [Fact]
        public void Xml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            // Both helpers only create the element with its text, and the caller attaches it, as
            // the single copy of each element in the result shows.
            root.AppendChild(CommonUtils.XmlUtils.AppendChildNode(doc, "fpdm", "0123"));
            root.AppendChild(CommonUtils.XmlUtils.AppendElement(doc, "fphm", "4567"));
            Assert.Equal("<root><fpdm>0123</fpdm><fphm>4567</fphm></root>", root.OuterXml);
            Assert.Equal("4567", CommonUtils.XmlUtils.GetChildNodeValue(root, "fphm"));
            // A missing child gives "0" when the flag is true and an empty string otherwise.
            Assert.Equal("0", CommonUtils.XmlUtils.GetChildNodeValue(root, "je", true));
            Assert.Equal("", CommonUtils.XmlUtils.GetChildNodeValue(root, "je"));

            Payment pay = new Payment();
            pay.Id = 3;
            pay.Name = "现金";
            pay.PayedMoney = 1250;
            // The round trip must keep the Chinese name and integer money, and serializing null
            // gives an empty string.
            string xml = CommonUtils.XmlUtils.SerializeToXml(pay);
            Payment back = CommonUtils.XmlUtils.DeserializeToObject<Payment>(xml);
            Assert.Equal(3, back.Id);
            Assert.Equal("现金", back.Name);
            Assert.Equal(1250, back.PayedMoney);
            Assert.Equal(string.Empty, CommonUtils.XmlUtils.SerializeToXml<Payment>(null));
        }
    }
}
