/*
 * These tests drive WXCardProc's WeChat invoice-card calls against a stub server and check both
 * the success payloads and the error codes that reach callers. InvoiceFlow chains the calls. An
 * access token feeds the ticket, app id, auth URL, auth status, card creation, PDF upload and save
 * steps, and each result is passed into a later request. Settings.RunWith takes a delegate plus
 * key/value pairs. The delegate stores its outcome in the AppDomain "result" slot, and the tests
 * expect RunWith to return that value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using WelsaLia.Proc;
using WelsaLia.PubData;
using WelsaLia.Utils;
using Xunit;

namespace WelsaLia.Tests
{
    public class WXCardProcTests
    {
        public WXCardProcTests()
        {
            // xUnit builds a new instance for every test, so the stub is started before each test
            // rather than once for the class.
            Settings.StartStub();
        }

        [Fact]
        public void InvoiceFlow()
        {
            string token = WXCardProc.WXCard_GetAccessToken();
            Assert.NotEqual("", token);

            GetTicketRes tickets = new GetTicketRes();
            // A successful call fills both ticket fields, and ticket_wxcard is the one later
            // passed into the auth-URL request.
            Assert.True(WXCardProc.WXCard_GetTicket(token, ref tickets));
            Assert.NotEmpty(tickets.ticket);
            Assert.NotEmpty(tickets.ticket_wxcard);

            string s_pappid = "";
            Assert.True(WXCardProc.WXCard_GetInvoiceAppId(token, ref s_pappid));
            Assert.NotEqual("", s_pappid);

            AuthUrlReq authReq = new AuthUrlReq();
            authReq.order_id = "SO20261213001";
            // This amount matches info.fee further down, so the saved invoice describes the same
            // order total.
            authReq.money = 1250;
            authReq.s_pappid = s_pappid;
            authReq.timestamp = CommonUtils.getTimestamp2();
            authReq.source = "web";
            authReq.ticket = tickets.ticket_wxcard;
            authReq.type = 1;
            string auth_url = "";
            Assert.True(WXCardProc.WXCard_GetAuthurl(token, PbUtil.Serialize(authReq), ref auth_url));
            // The returned URL must carry the order id that was requested, which ties the later
            // status and save calls to this order.
            Assert.Contains("order_id=SO20261213001", auth_url);

            GetAuthDataReq dataReq = new GetAuthDataReq();
            dataReq.order_id = authReq.order_id;
            dataReq.s_pappid = s_pappid;
            string invoice_status = "";
            Assert.True(WXCardProc.WXCard_GetAuthData(token, PbUtil.Serialize(dataReq), ref invoice_status));
            // This order has gone through the auth-URL step, so its status reads "1";
            // UnknownOrderReadsAsWaiting shows an unseen order reading "0".
            Assert.Equal("1", invoice_status);

            WXCreateCardReq cardReq = new WXCreateCardReq();
            cardReq.invoice_info.payee = "测试商场";
            cardReq.invoice_info.base_info.title = "测试商场电子发票";
            WXCreateCardRes card = new WXCreateCardRes();
            Assert.True(WXCardProc.WXCard_CreateCard(token, cardReq, ref card));
            Assert.NotEmpty(card.card_id);

            // The temp file holds only a minimal PDF header and trailer, which is enough for the
            // upload. It is deleted once the media id is captured for SaveToWX.
            string pdf = Path.GetTempFileName();
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            WXUploadPdfFileRes upload = new WXUploadPdfFileRes();
            Assert.True(WXCardProc.WXCard_UploadPdfFile(token, pdf, ref upload));
            Assert.NotEmpty(upload.s_media_id);
            File.Delete(pdf);

            WXSaveInvoiceReq saveReq = new WXSaveInvoiceReq();
            saveReq.order_id = authReq.order_id;
            saveReq.card_id = card.card_id;
            InvoiceInfoRes info = new InvoiceInfoRes();
            // The split is consistent: 1106 without tax plus 144 tax gives the 1250 fee.
            info.fee = 1250;
            info.fee_without_tax = 1106;
            info.tax = 144;
            info.title = "个人";
            info.billing_no = "12345678";
            info.billing_code = "044031900111";
            info.billing_time = CommonUtils.getTimestamp2();
            WXSaveInvoiceRes saved = new WXSaveInvoiceRes();
            Assert.True(WXCardProc.WXCard_SaveToWX(token, saveReq, upload.s_media_id, info, ref saved));
            Assert.Equal("0", saved.errcode);
            Assert.NotEmpty(saved.code);
            Assert.NotEmpty(saved.openid);

            // The same request object is reused with an unknown card id. The call then returns
            // false and the stub's 40073 code surfaces in saved.errcode.
            saveReq.card_id = "unknown";
            Assert.False(WXCardProc.WXCard_SaveToWX(token, saveReq, upload.s_media_id, info, ref saved));
            Assert.Equal("40073", saved.errcode);
        }

        [Fact]
        public void JsapiTicket()
        {
            string ticket = "";
            Assert.True(WXCardProc.WXCard_GetJsapiTicket(WXCardProc.WXCard_GetAccessToken(), ref ticket));
            Assert.NotEqual("", ticket);
        }

        [Fact]
        public void WXServiceTicket()
        {
            GetTicketRes res = new GetTicketRes();
            Assert.True(WXCardProc.WXCard_WXService_GetTicket(ref res));
            Assert.NotEmpty(res.ticket);
            Assert.NotEmpty(res.ticket_wxcard);
        }

        [Fact]
        public void ConfigSignature()
        {
            WXGetSignatureRes res = new WXGetSignatureRes();
            Assert.True(WXCardProc.WXCard_GetConfigShareProc("http://shop.test/invoice?id=1", "TICKET1", ref res));
            Assert.Equal("wxtestappid0001", res.appId);
            // The timestamp may differ from the test's own clock by up to five in either
            // direction, which allows for a slow call.
            Assert.InRange(res.timestamp, CommonUtils.getTimestamp2() - 5, CommonUtils.getTimestamp2() + 5);
            // This rebuilds the JS-SDK signature string with its keys in alphabetical order and
            // joined by '&'. Its SHA-1, written as lowercase hex with the dashes removed, must
            // equal res.signature.
            string text = "jsapi_ticket=TICKET1&noncestr=" + res.nonceStr + "&timestamp=" + res.timestamp + "&url=http://shop.test/invoice?id=1";
            string sha1 = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            Assert.Equal(sha1, res.signature);

            res = new WXGetSignatureRes();
            // A malformed URL makes the call return false with retCode "02" instead of producing a
            // signature.
            Assert.False(WXCardProc.WXCard_GetConfigShareProc("##", "TICKET1", ref res));
            Assert.Equal("02", res.retCode);
        }

        [Fact]
        public void SetContract()
        {
            Assert.Equal("0", WXCardProc.WXCard_SetContract(WXCardProc.WXCard_GetAccessToken()));
        }

        [Fact]
        public void FormUploadPostsFile()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("remark", "测试");
            parameters.Add("pdf", new WXCardProc.FormUpload.FileParameter(Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"), "invoice.pdf", "application/pdf"));
            // This hits the setpdf endpoint directly under the configured API base, so FormUpload
            // is tested apart from WXCard_UploadPdfFile.
            string url = ConfigurationManager.AppSettings["url_wxapi"] + "/card/invoice/platform/setpdf?access_token=" + WXCardProc.WXCard_GetAccessToken();
            using (HttpWebResponse response = WXCardProc.FormUpload.MultipartFormDataPost(url, "WelsaLia", parameters))
            {
                JObject reply = JObject.Parse(new StreamReader(response.GetResponseStream()).ReadToEnd());
                Assert.Equal("0", reply["errcode"].ToString());
                Assert.NotEmpty(reply["s_media_id"].ToString());
            }
        }

        [Fact]
        public void RefusedSecretGivesNoToken()
        {
            // A refused secret must give an empty token rather than throw.
            object token = Settings.RunWith(() => AppDomain.CurrentDomain.SetData("result", WXCardProc.WXCard_GetAccessToken()), "wxcard_secret", "wrong");
            Assert.Equal("", token);
        }

        [Fact]
        public void BadTokenClearsTickets()
        {
            GetTicketRes res = new GetTicketRes();
            res.ticket = "old";
            res.ticket_wxcard = "old";
            // A failed ticket call must overwrite stale values, setting both tickets to empty and
            // surfacing the stub's 40001 code.
            Assert.False(WXCardProc.WXCard_GetTicket("badtoken", ref res));
            Assert.Equal("40001", res.retCode);
            Assert.Equal("", res.ticket);
            Assert.Equal("", res.ticket_wxcard);
        }

        [Fact]
        public void UnknownOrderReadsAsWaiting()
        {
            GetAuthDataReq req = new GetAuthDataReq();
            req.order_id = "unknown";
            string invoice_status = "";
            // An unknown order still counts as a successful query, but its status reads "0"
            // (waiting).
            Assert.True(WXCardProc.WXCard_GetAuthData(WXCardProc.WXCard_GetAccessToken(), PbUtil.Serialize(req), ref invoice_status));
            Assert.Equal("0", invoice_status);
        }

        [Fact]
        public void NothingListeningFails()
        {
            // Both API base URLs point at port 1 on loopback, so every connection is refused. All
            // eight calls must report false rather than throw.
            object ok = Settings.RunWith(() =>
            {
                WXCreateCardRes res = new WXCreateCardRes();
                GetTicketRes tickets = new GetTicketRes();
                WXUploadPdfFileRes upload = new WXUploadPdfFileRes();
                string text = "";
                AppDomain.CurrentDomain.SetData("result", new bool[] {
                    WXCardProc.WXCard_CreateCard("token", new WXCreateCardReq(), ref res),
                    WXCardProc.WXCard_GetTicket("token", ref tickets),
                    WXCardProc.WXCard_GetJsapiTicket("token", ref text),
                    WXCardProc.WXCard_WXService_GetTicket(ref tickets),
                    WXCardProc.WXCard_GetInvoiceAppId("token", ref text),
                    WXCardProc.WXCard_GetAuthurl("token", "{}", ref text),
                    WXCardProc.WXCard_GetAuthData("token", "{}", ref text),
                    WXCardProc.WXCard_UploadPdfFile("token", Path.GetTempFileName(), ref upload) });
            }, "url_wxapi", "http://127.0.0.1:1", "url_wx", "http://127.0.0.1:1/wxservice/getticket");
            // new bool[8] is eight false values, one for each call in order.
            Assert.Equal(new bool[8], ok);
        }
    }
}
