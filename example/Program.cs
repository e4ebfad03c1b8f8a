// Runs the invoice flow through the library as a back end would: mono WelsaLia.Example.exe <pdf file> <order id>
using System;
using WelsaLia.Proc;
using WelsaLia.PubData;
using WelsaLia.ServiceReference1;
using WelsaLia.Utils;

namespace WelsaLia.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Both arguments are required: the PDF path goes to the upload step and the order id
            // ties together the auth URL, auth data, save and e-invoice calls, so fewer than two
            // arguments throws before any network call.
            string pdfPath = args[0];
            string orderId = args[1];

            // The token is fetched once, and every later WeChat call receives it, so it must come
            // first.
            string token = WXCardProc.WXCard_GetAccessToken();
            Console.WriteLine("access_token: " + token);

            GetTicketRes tickets = new GetTicketRes();
            // Both tickets come back in one result: the plain ticket is used for the page
            // signature below and ticket_wxcard for the auth URL request.
            WXCardProc.WXCard_GetTicket(token, ref tickets);
            Console.WriteLine("ticket_wxcard: " + tickets.ticket_wxcard + " ticket: " + tickets.ticket + " retCode: " + tickets.retCode);

            WXGetSignatureRes signature = new WXGetSignatureRes();
            // The signature covers this page URL with the order id in its query, so a page opened
            // for another order needs its own signature.
            WXCardProc.WXCard_GetConfigShareProc("http://shop.example/invoice?order=" + orderId, tickets.ticket, ref signature);
            Console.WriteLine("signature: " + signature.signature + " timestamp: " + signature.timestamp + " nonceStr: " + signature.nonceStr + " retCode: " + signature.retCode);

            string s_pappid = "";
            // The invoice platform id fills s_pappid in both the auth URL and the auth data
            // requests.
            WXCardProc.WXCard_GetInvoiceAppId(token, ref s_pappid);
            Console.WriteLine("s_pappid: " + s_pappid);

            AuthUrlReq authReq = new AuthUrlReq();
            authReq.order_id = orderId;
            // Money is in hundredths, so 1250 means 12.50, the same unit as info.fee below.
            authReq.money = 1250;
            authReq.s_pappid = s_pappid;
            authReq.timestamp = CommonUtils.getTimestamp2();
            authReq.source = "web";
            authReq.ticket = tickets.ticket_wxcard;
            authReq.type = 1;
            string auth_url = "";
            // The request goes out serialized by PbUtil rather than as an object, unlike the card
            // and save calls.
            WXCardProc.WXCard_GetAuthurl(token, PbUtil.Serialize(authReq), ref auth_url);
            Console.WriteLine("auth_url: " + auth_url);

            GetAuthDataReq dataReq = new GetAuthDataReq();
            dataReq.order_id = orderId;
            dataReq.s_pappid = s_pappid;
            string invoice_status = "";
            // This must follow the auth URL request for the same order id and s_pappid, because
            // the stub server answers 72038 for an order it issued no auth URL for.
            WXCardProc.WXCard_GetAuthData(token, PbUtil.Serialize(dataReq), ref invoice_status);
            Console.WriteLine("invoice_status: " + invoice_status);

            WXCreateCardReq cardReq = new WXCreateCardReq();
            // The stub server rejects card creation with 40097 when payee or base_info.title is
            // empty.
            cardReq.invoice_info.payee = "示例商场";
            cardReq.invoice_info.base_info.title = "示例商场电子发票";
            WXCreateCardRes card = new WXCreateCardRes();
            WXCardProc.WXCard_CreateCard(token, cardReq, ref card);
            Console.WriteLine("card_id: " + card.card_id + " errcode: " + card.errcode);

            WXUploadPdfFileRes upload = new WXUploadPdfFileRes();
            // The returned s_media_id is passed to the save call, so the upload must succeed
            // first.
            WXCardProc.WXCard_UploadPdfFile(token, pdfPath, ref upload);
            Console.WriteLine("s_media_id: " + upload.s_media_id + " errcode: " + upload.errcode);

            WXSaveInvoiceReq saveReq = new WXSaveInvoiceReq();
            saveReq.order_id = orderId;
            // The card id comes from the card created above, and the stub server rejects an id it
            // did not issue with 40073.
            saveReq.card_id = card.card_id;
            InvoiceInfoRes info = new InvoiceInfoRes();
            // The amounts add up in hundredths: 1106 without tax plus 144 tax gives the 1250 fee.
            info.fee = 1250;
            info.fee_without_tax = 1106;
            info.tax = 144;
            info.title = "个人";
            info.billing_no = "12345678";
            info.billing_code = "044031900111";
            info.billing_time = CommonUtils.getTimestamp2();
            WXSaveInvoiceRes saved = new WXSaveInvoiceRes();
            WXCardProc.WXCard_SaveToWX(token, saveReq, upload.s_media_id, info, ref saved);
            Console.WriteLine("code: " + saved.code + " openid: " + saved.openid + " errcode: " + saved.errcode);

            Console.WriteLine("set_contact errcode: " + WXCardProc.WXCard_SetContract(token));

            EInvSericeClient client = new EInvSericeClient();
            // The SOAP client is separate from the WeChat calls and needs no token; it sends the
            // XML content and a service code and returns the reply text.
            Console.WriteLine("einvCall: " + client.einvCall("<order>" + orderId + "</order>", "FPKJ"));
            client.Close();
        }
    }
}
