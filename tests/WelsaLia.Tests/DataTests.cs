/*
 * Tests for the DbUtils getters over an in-memory DataTable, for the PbUtil serialization of
 * request objects and for TicketInfo totals. The reader walks three rows, holding normal values,
 * all DBNull and zeros, which fixes how each getter maps nulls, money and booleans.
 */
using System;
using System.Data;
using System.Data.Common;
using WelsaLia.PubData;
using WelsaLia.Utils;
using Xunit;

namespace WelsaLia.Tests
{
    public class DataTests
    {
        [Fact]
        public void DbReaderValues()
        {
            DataTable table = new DataTable();
            table.Columns.Add("i", typeof(int));
            table.Columns.Add("d", typeof(double));
            table.Columns.Add("s", typeof(string));
            table.Columns.Add("t", typeof(DateTime));
            table.Columns.Add("m", typeof(decimal));
            table.Rows.Add(5, 1.25, "abc", new DateTime(2026, 1, 2), 12.34M);
            table.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            table.Rows.Add(0, 0, "", new DateTime(2026, 1, 2), 0M);
            DbDataReader reader = table.CreateDataReader();

            Assert.True(reader.Read());
            Assert.Equal(5, DbUtils.GetInt(reader, 0));
            Assert.Equal(1.25, DbUtils.GetDouble(reader, 1));
            Assert.Equal("abc", DbUtils.GetString(reader, 2));
            Assert.Equal(new DateTime(2026, 1, 2), DbUtils.GetDateTime(reader, 3));
            // The decimal 12.34 comes back as 1234 hundredths.
            Assert.Equal(1234, DbUtils.GetMoney(reader, 4));
            // GetBool reads an int column as true when it is nonzero, while DBNull and 0 give
            // false.
            Assert.True(DbUtils.GetBool(reader, 0));

            Assert.True(reader.Read());
            // DBNull becomes 0, an empty string or DateTime.MinValue instead of throwing.
            Assert.Equal(0, DbUtils.GetInt(reader, 0));
            Assert.Equal(0, DbUtils.GetDouble(reader, 1));
            Assert.Equal("", DbUtils.GetString(reader, 2));
            Assert.Equal(DateTime.MinValue, DbUtils.GetDateTime(reader, 3));
            Assert.Equal(0, DbUtils.GetMoney(reader, 4));
            Assert.False(DbUtils.GetBool(reader, 0));

            Assert.True(reader.Read());
            Assert.False(DbUtils.GetBool(reader, 0));
        }

        [Fact]
        public void JsonLeavesScriptIgnoreOut()
        {
            QueryBillReq req = new QueryBillReq();
            req.sktno = "001";
            req.jlbh = 12;
            req.sign = "s1";
            req.orderinfo = "单号1";
            string json = PbUtil.Serialize(req);
            // The sktno and jlbh fields never appear in the output, so after the round trip sktno
            // is null while the other fields survive.
            Assert.DoesNotContain("sktno", json);
            Assert.DoesNotContain("jlbh", json);
            QueryBillReq back = PbUtil.Deserialize<QueryBillReq>(json);
            Assert.Equal("s1", back.sign);
            Assert.Equal("单号1", back.orderinfo);
            Assert.Null(back.sktno);
        }

        [Fact]
        public void TicketTotals()
        {
            TicketInfo ticket = new TicketInfo();
            Goods a = new Goods();
            a.SaleMoney = 1000;
            a.Discount = 150;
            a.SaleCount = 2;
            Goods b = new Goods();
            b.SaleMoney = 500;
            b.SaleCount = 1.5;
            ticket.GoodList.Add(a);
            ticket.GoodList.Add(b);
            // The discount is subtracted and the count does not multiply: 1000 - 150 + 500 = 1350,
            // and the goods count is 2 + 1.5 = 3.5.
            Assert.Equal(1350, ticket.getTotalMoney());
            Assert.Equal(1350, ticket.getTicketTotalMoney());
            Assert.Equal(3.5, ticket.GetGoodsCount());
        }
    }
}
