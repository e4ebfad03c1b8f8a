/*
 * Wraps the WeChat card and electronic-invoice HTTP APIs. Each public static method builds a URL
 * from the configured API base and an access token, then sends the request through Trans (GET or
 * JSON POST) or TransFile (multipart PDF upload). It logs the raw reply, parses it with JObject
 * and copies fields into a ref result object or ref string. The invoice path is: get a token with
 * WXCard_GetAccessToken, upload the PDF with WXCard_UploadPdfFile to get an s_media_id, then pass
 * that and the invoice data to WXCard_SaveToWX. A true result needs both transport success and an
 * errcode of "0", except in WXCard_GetAuthData. The nested FormUpload builds multipart bodies by
 * hand, separately from the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using WelsaLia.PubData;

using System.Configuration;
using Newtonsoft.Json.Linq;
using WelsaLia.Utils;
using RestSharp;
using Method = RestSharp.Method;

namespace WelsaLia.Proc
{
    /// <summary>
    /// Holds no instance state. Every setting (url_wxapi, wxcard_appId, wxcard_secret, url_wx,
    /// wxcard_contact_phone) is read from appSettings when a method runs.
    /// </summary>
    public class WXCardProc
    {
        /// <summary>
        /// 微信接口地址：appSettings的url_wxapi，未配置时为https://api.weixin.qq.com
        /// </summary>
        private static string WXApiUrl
        {
            // The ?? only covers a missing key. A key that is present but empty gives an empty
            // base, so request URLs would begin with the path alone.
            get { return ConfigurationManager.AppSettings["url_wxapi"] ?? "https://api.weixin.qq.com"; }
        }

        /// <summary>
        ///  将电子发票插入用户卡包
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="req"></param>
        /// <param name="s_media_id"></param>
        /// <param name="resData"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static bool WXCard_SaveToWX(string accesstoken,WXSaveInvoiceReq req,string s_media_id,InvoiceInfoRes resData,ref WXSaveInvoiceRes res)
        {
            string url = WXApiUrl + "/card/invoice/insert" + "?access_token=" + accesstoken;

            // The appid sent is always the configured wxcard_appId, which overwrites anything the
            // caller put in req.appid.
            string appId = System.Configuration.ConfigurationManager.AppSettings["wxcard_appId"];

            req.appid = appId;
            WXSaveInvoiceCardExt card_ext = new WXSaveInvoiceCardExt();
            // A new card_ext with a 10-character nonce from DbUtils.GetRandomString replaces any
            // card_ext the caller set on req.
            card_ext.nonce_str = DbUtils.GetRandomString(10, true, true, true, true, "");

            req.card_ext =card_ext;
            WXSaveInvoiceInvoiceUserData data = new WXSaveInvoiceInvoiceUserData();

            // Invoice fields are copied one by one from the InvoiceInfoRes. s_pdf_media_id is
            // expected to be the s_media_id returned by WXCard_UploadPdfFile, which links the card
            // to the uploaded PDF.
            data.billing_code = resData.billing_code;
            data.billing_no = resData.billing_no;
            data.billing_time = resData.billing_time;
            data.check_code = resData.check_code;
            data.fee = resData.fee;
            data.fee_without_tax = resData.fee_without_tax;
            data.s_pdf_media_id = s_media_id;

            data.tax = resData.tax;
            data.title = resData.title;

            // Precondition: card_ext.user_card must already be non-null here, because the new
            // card_ext is dereferenced through it.
            req.card_ext.user_card.invoice_user_data = data;
            
            // Serialized only after every field is set. Trans sends this string as a body labelled
            // application/json.
            string reqBuffer = PbUtil.Serialize(req);

            string response = string.Empty;
            // ret only reflects transport success. The API's own verdict is read from errcode
            // below.
            bool ret = Trans(url,reqBuffer,"POST",ref response);
            if (ret)
            {

                CommonUtils.WriteLog("WXCard_SaveToWX,返回：" + response, "");
                JObject jData = JObject.Parse(response);


                // errcode and errmsg are copied into res before the check, so the caller sees them
                // on both outcomes. code and openid are filled only when errcode is "0".
                res.errcode = jData["errcode"].ToString();
                res.errmsg = jData["errmsg"].ToString();
                if(res.errcode.Equals("0"))
                {
                    res.code = jData["code"].ToString();
                    res.openid = jData["openid"].ToString();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // A transport failure leaves res untouched. The error text is written only to the log
            // inside Trans.
            return false;
        }


        /// <summary>
        /// 获取微信卡券/JsApi 通过接口获取
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static bool WXCard_GetTicket(string accesstoken,ref GetTicketRes res)
        {

            //获取ticket_wxcard
            string url = WXApiUrl + "/cgi-bin/ticket/getticket" + "?access_token=" + accesstoken +
                "&type=wx_card";
            string data = "";

            string response = string.Empty;
            // The first request fetches the wx_card ticket. data stays empty because Trans only
            // logs the body on GET.
            bool ret = Trans(url, data, "GET", ref response);
            if (ret)
            {
              
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                // The token's text is compared, so a numeric 0 in the JSON matches "0".
                if (jData["errcode"].ToString().Equals("0"))
                {
                    res.ticket_wxcard = jData["ticket"].ToString();
                }
                else
                {
                    // On an API error both tickets are cleared and the code and message are kept.
                    // The jsapi request is then never made.
                    res.retCode = jData["errcode"].ToString();
                    res.retMessage = jData["errmsg"].ToString();
                    res.ticket_wxcard = "";
                    res.ticket = "";
                    return false;
                }

            }
            else
            {
                // A transport failure on the first request returns without touching res.
                return false;
            }

            //获取ticket

            url = WXApiUrl + "/cgi-bin/ticket/getticket" + "?access_token=" + accesstoken +
                "&type=jsapi";
            data = "";

            response = string.Empty;
            // The second request fetches the jsapi ticket. It runs only after the wx_card ticket
            // succeeded.
            ret = Trans(url, data, "GET", ref response);
            if (ret)
            {
               
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                if (jData["errcode"].ToString().Equals("0"))
                {
                    res.ticket = jData["ticket"].ToString();
                }
                else
                {
                    res.retCode = jData["errcode"].ToString();
                    res.retMessage = jData["errmsg"].ToString();
                    res.ticket_wxcard = "";
                    res.ticket = "";
                    return false;
                }
            }
            // ret is true here after a successful jsapi reply. If this second request failed in
            // transport, false is returned while ticket_wxcard still holds the first result.
            return ret;

        }
        /// <summary>
        /// 获取jsapi_ticket 
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="jsapi_ticket"></param>
        /// <returns></returns>
        public static bool WXCard_GetJsapiTicket(string accesstoken, ref string jsapi_ticket)
        {

            //获取ticket

            string url = WXApiUrl + "/cgi-bin/ticket/getticket" + "?access_token=" + accesstoken +
                "&type=jsapi";
            string data = "";

            string response = string.Empty;
            // Sends the same jsapi request as the second half of WXCard_GetTicket but returns only
            // the ticket. jsapi_ticket is left unchanged on any failure.
            bool ret = Trans(url, data, "GET", ref response);
            if (ret)
            {
                
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                if (jData["errcode"].ToString().Equals("0"))
                {
                    jsapi_ticket = jData["ticket"].ToString();
                }
                else
                {
                    return false;
                }
            }
            return ret;

        }
        /// <summary>
        /// 微信卡券服务查询ticket
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        public static bool WXCard_WXService_GetTicket(ref GetTicketRes res)
        {

            // Queries a separate ticket service at the url_wx setting. Its reply uses camelCase
            // errCode/errMessage and carries both tickets in one response.
            string url = System.Configuration.ConfigurationManager.AppSettings["url_wx"];
            string data = "";

            string response = string.Empty;
            bool ret = Trans(url, data, "GET", ref response);
            if (ret)
            {
              
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                if (jData["errCode"].ToString().Equals("0"))
                {
                    res.ticket = jData["ticket"].ToString();
                    res.ticket_wxcard = jData["ticket_wxcard"].ToString();
                }
                else
                {

                    // Besides both tickets, this failure path also clears accessToken.
                    res.retCode = jData["errCode"].ToString();
                    res.retMessage = jData["errMessage"].ToString();
                    res.ticket_wxcard = "";
                    res.ticket = "";
                    res.accessToken = "";
                    return false;
                }
            }

            return ret;

        }
        /// <summary>
        /// 创建发票类型卡券
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <returns></returns>
        public static bool WXCard_CreateCard(string accesstoken,WXCreateCardReq req, ref WXCreateCardRes res)
        {

           
            // Returns the card_id of the created invoice card. As in WXCard_SaveToWX, errcode and
            // errmsg are copied whenever a reply arrives.
            string url = WXApiUrl + "/card/invoice/platform/createcard" + "?access_token=" + accesstoken;

            
            string reqBuffer = PbUtil.Serialize(req);

            string response = string.Empty;
            bool ret = Trans(url, reqBuffer, "POST", ref response);
            if (ret)
            {

                CommonUtils.WriteLog("WXCard_CreateCard返回：" + response, "");
                JObject jData = JObject.Parse(response);

                res.errcode = jData["errcode"].ToString();
                res.errmsg = jData["errmsg"].ToString();
                if (res.errcode.Equals("0"))
                {
                    res.card_id = jData["card_id"].ToString();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
       

        /// <summary>
        /// 上传发票类型卡券Pdf文件
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="PdfPath"></param>
        /// <returns></returns>
        public static bool WXCard_UploadPdfFile(string accesstoken,string PdfPath, ref WXUploadPdfFileRes res)
        {

            string url = WXApiUrl + "/card/invoice/platform/setpdf" + "?access_token=" + accesstoken;


            string response = string.Empty;
            // TransFile sends the file at PdfPath as multipart/form-data instead of a JSON body.
            bool ret = TransFile(url, PdfPath, ref response);
            if (ret)
            {

                CommonUtils.WriteLog("WXCard_UploadPdfFile返回：" + response, "");
                JObject jData = JObject.Parse(response);

               res.errcode = jData["errcode"].ToString();
               res.errmsg = jData["errmsg"].ToString();
                if (res.errcode.Equals("0"))
                {
                    // This s_media_id is the value WXCard_SaveToWX later places in s_pdf_media_id.
                    res.s_media_id = jData["s_media_id"].ToString();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// 调起微信卡券
        /// </summary>
        /// <returns></returns>
        public static bool WXCard_GetConfigShareProc(string url, string jsapi_ticket, ref WXGetSignatureRes res)
        {
            int timestamp = 0;
            string nonceStr = "";

            // Uses the same wxcard_appId setting as the token request and invoice insertion.
            res.appId = ConfigurationManager.AppSettings["wxcard_appId"].ToString();

            // Gives seconds since the Unix epoch as an int, via ConvertDateTimeInt.
            timestamp = ConvertDateTimeInt(DateTime.Now);
          
            // Every '#' character is removed from the URL before it is signed.
            string resourceUrl = url.Replace("#", "");

            nonceStr = "kjkjkjkjljkjjjjkj";
            // An empty URL after stripping, for example an input of just "#", fails with
            // RETCODE_DATA_ERROR before any signing.
            if (resourceUrl.Length == 0)
            {
                res.retCode = Constant.RETCODE_DATA_ERROR;
                res.retMessage = "url传递错误" + resourceUrl;
                return false;
            }
            // The signed timestamp is the same one returned in res.timestamp.
            string signature =   GetSignature( jsapi_ticket, timestamp,nonceStr, resourceUrl, out res.retMessage);
            res.nonceStr = nonceStr;
            res.signature = signature;
            res.timestamp = timestamp;
            // Success is judged only by GetSignature leaving its message empty. nonceStr,
            // signature and timestamp are written to res either way.
            return res.retMessage.Length == 0;

          
        }
        /// <summary>
        /// Builds the string to sign and hashes it with GetSha1. Any exception gives an empty
        /// signature, with the exception message in msg.
        /// </summary>
        private static string GetSignature(string jsapi_ticket, Int64 timestamp,string nonceStr,string url, out string msg)
        {
            msg = string.Empty;
            try
            {
                // Keys appear in the order jsapi_ticket, noncestr, timestamp, url, and values are
                // not escaped. For ticket T, nonce N, timestamp 100 and url U, the text is
                // jsapi_ticket=T&noncestr=N&timestamp=100&url=U.
                var text = string.Format("jsapi_ticket={0}&noncestr={1}&timestamp={2}&url={3}", jsapi_ticket, nonceStr,timestamp,url);
               
                return GetSha1(text);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return string.Empty;
            }
        }
        /// <summary>
        /// DateTime时间格式转换为Unix时间戳格式
        /// </summary>
        /// <param name="time"> DateTime时间格式</param>
        /// <returns>Unix时间戳格式</returns>
        private static int ConvertDateTimeInt(System.DateTime time)
        {
            // The epoch is converted into the current time zone so that subtracting it from a
            // local DateTime.Now gives seconds since the Unix epoch.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // The cast truncates fractional seconds: 12.9 seconds gives 12.
            return (int)(time - startTime).TotalSeconds;
        }

        private static string GetSha1(string strSource)
        {
            SHA1CryptoServiceProvider SHA1Hasher = new SHA1CryptoServiceProvider();
          
            // ComputeHash returns 20 bytes, which BitConverter renders as "AB-01-...". Removing
            // the dashes and lowering the case gives 40 lower-case hex characters, computed over
            // the bytes of Encoding.Default.
            return BitConverter.ToString(SHA1Hasher.ComputeHash(Encoding.Default.GetBytes(strSource))).Replace("-", "").ToLower();
        }


        /// <summary>
        /// 接口未通客服处理
        /// </summary>
        /// <returns></returns>
        public static string WXCard_SetContract(string accesstoken)
        {
            string errcode = "";
            CommonUtils.WriteLog("WXCard_SetContract", "");
       
           
            string url = " " + WXApiUrl + "/card/invoice/setbizattr?action=set_contact&access_token="+ accesstoken;

             

            // The request body carries a contact phone from wxcard_contact_phone and a time_out of
            // 10000.
            WXContactReq req = new WXContactReq();
            req.contact = new WXContract();
            req.contact.phone = ConfigurationManager.AppSettings["wxcard_contact_phone"];
            req.contact.time_out= 10000;

            string reqBuffer = PbUtil.Serialize(req);

            string response = string.Empty;
            CommonUtils.WriteLog("WXCard_SetContract 发送："+ reqBuffer, "");

            bool ret = Trans(url, reqBuffer, "POST", ref response);
            if (ret)
            {
                
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                errcode = jData["errcode"].ToString();
            
            }
            // Returns the API errcode text, such as "0", or an empty string when transport failed,
            // so callers can tell the two cases apart.
            return errcode;

        }
        /// <summary>
        /// 获取微信AcessToken
        /// </summary>
        /// <returns></returns>
        public static string WXCard_GetAccessToken()
        {
            string at = string.Empty;
            // The app id and secret both come from config and travel in the query string of a GET.
            string AppId = System.Configuration.ConfigurationManager.AppSettings["wxcard_appId"];
            string Secret = System.Configuration.ConfigurationManager.AppSettings["wxcard_secret"];


            string url = WXApiUrl + "/cgi-bin/token?grant_type=client_credential&appid=" + AppId + "&secret=" + Secret;
            string data = "";
            string response = string.Empty;
            bool ret = Trans(url, data, "GET", ref response);
            if (ret)
            {
               
                JObject jData = JObject.Parse(response);
                // A reply without access_token leaves the result empty. The empty string is the
                // only failure signal this method gives.
                if (response.Contains("access_token"))
                {
                    at = jData["access_token"].ToString();
                }

            }
            return at;

        }
        /// <summary>
        ///  获取开票平台识别码 s_pappid
        ///  //在微信端需要判断开票平台的授权状态，若授权已失效，
        //  需要重新调起授权链接 以下字段将作为get参数添加到授权页面url后。
        ///  0-等待授权，1-已接受授权，2-已拒绝, 3-被禁止（全局错误码 41011，缺少必填参数 s_pappid）
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="s_pappid"></param>
        /// <returns></returns>
        public static bool WXCard_GetInvoiceAppId(string accesstoken,ref string s_pappid)
        {
            string url = WXApiUrl + "/card/invoice/seturl?access_token=" + accesstoken;
            // The body is an empty JSON object. The reply's invoice_url carries the s_pappid
            // parameter.
            string data = "{}";
            string response = string.Empty;

            bool ret = Trans(url, data, "POST", ref response);
            if (ret)
            {
               
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                if (jData["errcode"].ToString().Equals("0"))
                {
                    string invoice_url = jData["invoice_url"].ToString();
                    int nPos = invoice_url.IndexOf("s_pappid");
                    // nPos + 9 skips the eight letters of s_pappid and the '=' after them. For
                    // ...?s_pappid=ABC the result is ABC, since everything up to the end of the
                    // string is taken.
                    s_pappid = invoice_url.Substring(nPos + 9);
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return ret;
        }
        /// <summary>
        ///  获取授权页链接
        ///  //在微信端需要判断开票平台的授权状态，若授权已失效，
        //  需要重新调起授权链接 以下字段将作为get参数添加到授权页面url后
        //  获取授权页链接
        //  s_pdf_media_id 已经上传的电子发票的media_id
        //  title  发票抬头,同 card_id 一同使用时，可以用来唯一定义一份电子发票
        //  fee  必填，发票的总金额,留空时为0
        //order_id  本次开票的 id，该 id 也会带往授权页。同 title ，card_id 一同使
        //用时，可用于唯一定义一份电子发票
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="data"></param>
        /// <param name="auth_url"></param>
        /// <returns></returns>
        public static bool WXCard_GetAuthurl( string accesstoken,string data,ref string auth_url)
        {
            string url = WXApiUrl + "/card/invoice/getauthurl?access_token=" + accesstoken;
            string response = string.Empty;

            // data is caller-built JSON passed through unchanged. auth_url is set only when
            // errcode is "0".
            bool ret = Trans(url, data, "POST", ref response);
            if (ret)
            {
                
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                if (jData["errcode"].ToString().Equals("0"))
                {
                    auth_url = jData["auth_url"].ToString();
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return ret;
        }
        /// <summary>
        ///  获取授权状态invoice_status 
        ///  //在微信端需要判断开票平台的授权状态，若授权已失效，
        //  需要重新调起授权链接 以下字段将作为get参数添加到授权页面url后
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="data"></param>
        /// <param name="invoice_status"></param>
        /// <returns></returns>
        public static bool WXCard_GetAuthData(string accesstoken,string data, ref string invoice_status)
        {
            string url = WXApiUrl + "/card/invoice/getauthdata?access_token=" + accesstoken;
            string response = string.Empty;

            // data is caller-built JSON passed through unchanged. invoice_status is set only on
            // the two accepted codes below.
            bool ret = Trans(url, data, "POST", ref response);
            if (ret)
            {
                
                CommonUtils.WriteLog("返回：" + response, "");
                JObject jData = JObject.Parse(response);
                string errcode = jData["errcode"].ToString();
                string errmsg = jData["errmsg"].ToString();
                if (errcode.Equals("0"))
                {
                    invoice_status = jData["invoice_status"].ToString();
                    return true;
                }
                else if(errcode.Equals("72038"))//超时
                {
                    // Code 72038, marked as a timeout, still returns true with status "0", which
                    // the state list above calls waiting for authorization.
                    invoice_status = "0";
                    return true;
                }
                else
                {
                    return false;
                }

            }
            return ret;
        }

        #region HTTP操作类
       
        /// <summary>
        /// Https证书验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when no SSL policy error was reported, the same
            // outcome as default validation.
            return errors == SslPolicyErrors.None;
        }
        /**
         * 通讯出错：返回false,响应原样返回
         * 通讯正常：返回true,响应原样返回
         */
        private static bool Trans(string url, string data, string method, ref string response)
        {
            try
            {
                CommonUtils.WriteLog("发送:" + data, "");
                byte[] byteArray = Encoding.UTF8.GetBytes(data); //转化
                // The callback is assigned on the static ServicePointManager, so it applies
                // process-wide to later HTTPS requests, not only this one.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                }
                // GET sends no body; data is only logged. WebClient throws on a non-success
                // status, and the catch below turns that into false.
                if (method.Equals("GET"))
                {
                    WebClient webClient = new WebClient();
                    var buff = webClient.DownloadData(url);
                    var result = Encoding.UTF8.GetString(buff);
                    CommonUtils.WriteLog("接收:" + result.Length + "字符", "");
                    response = result;
                }
                else
                {
                    // Any other method sends data as a UTF-8 body with Content-Length equal to the
                    // byte count and a 100-second timeout. GetResponse throws on an HTTP error
                    // status, so those cases also end in the catch.
                    WebRequest webReq = WebRequest.Create(new Uri(url));
                    webReq.Method = method;
                    webReq.ContentType = "application/json";
                    webReq.ContentLength = byteArray.Length;
                    webReq.Timeout = 100000;
                    using (Stream stream = webReq.GetRequestStream())
                    {
                        stream.Write(byteArray, 0, byteArray.Length);
                    }
                    //在这里对接收到的页面内容进行处理 
                    using (StreamReader sr = new StreamReader(webReq.GetResponse().GetResponseStream()))
                    {
                        String responseStr = sr.ReadToEnd().Trim();
                        CommonUtils.WriteLog("接收:" + responseStr, "");
                        response = responseStr;
                    }
                }
            }
            catch (Exception e)
            {
                // On failure response holds this prefixed message rather than JSON. That is why
                // every caller parses only after a true result.
                response = "访问失败：" + e.Message;
                CommonUtils.WriteLog("异常:" + response, "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// RestSharp reports HTTP and network failures inside the response, not as exceptions, so
        /// an unsuccessful response returns false as well, with the error text in response.
        /// </summary>
        private static bool TransFile(string url, string filePath, ref string response)
        {
            try
            {
                // A new RestClient is created per call, and the file is read from filePath and
                // posted under the form field pdf.
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "multipart/form-data");
                
                request.AddFile("pdf", filePath);
                IRestResponse restResponse = client.Execute(request);
                // Content is kept on success. On failure it is replaced just below by the status
                // code and error message.
                response = restResponse.Content;
                if (!restResponse.IsSuccessful)
                {
                    response = "访问失败：" + restResponse.StatusCode + " " + restResponse.ErrorMessage;
                    CommonUtils.WriteLog("异常:" + response, "");
                    return false;
                }
            }
            catch (Exception e)
            {
                response = "访问失败：" + e.Message;
                CommonUtils.WriteLog("异常:" + response, "");
                return false;
            }
            return true;
        }

        #endregion


        /// <summary>
        /// Builds a multipart/form-data body in memory and posts it with HttpWebRequest, returning
        /// the raw response.
        /// </summary>
        public static class FormUpload
        {
            private static readonly Encoding encoding = Encoding.UTF8;
            public static HttpWebResponse MultipartFormDataPost(string postUrl, string userAgent, Dictionary<string, object> postParameters)
            {
                // The boundary is ten dashes followed by a new Guid in N format, which is 32 hex
                // digits. This makes it unique per request and unlikely to occur in the content.
                string formDataBoundary = string.Format("----------{0:N}", Guid.NewGuid());
                string contentType = "multipart/form-data; boundary=" + formDataBoundary;

                byte[] formData = GetMultipartFormData(postParameters, formDataBoundary);

                // The caller owns the returned HttpWebResponse and must dispose it.
                return PostForm(postUrl, userAgent, contentType, formData);
            }

            private static HttpWebResponse PostForm(string postUrl, string userAgent, string contentType, byte[] formData)
            {
                HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;

                if (request == null)
                {
                    throw new NullReferenceException("request is not a http request");
                }

                request.Method = "POST";
                request.ContentType = contentType;
                request.Timeout = 100000;
                request.ContentLength = formData.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(formData, 0, formData.Length);
                    requestStream.Close();
                }

                HttpWebResponse response;

                // An HTTP error status raises WebException, and its Response is returned instead,
                // so callers receive error replies as responses. Response is null when no response
                // was received at all.
                try
                {
                    response = request.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex)
                {
                    response = ex.Response as HttpWebResponse;
                }

                return response;
            }

            /// <summary>
            /// Each part starts with --boundary and its headers, parts are separated by CRLF, and
            /// the body ends with CRLF --boundary-- CRLF. For one value a=1 with boundary B the
            /// bytes spell --B, CRLF, Content-Disposition: form-data; name="a", CRLF CRLF, 1, CRLF,
            /// --B--, CRLF.
            /// </summary>
            private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
            {
                Stream formDataStream = new System.IO.MemoryStream();
                bool needsCLRF = false;

                foreach (var param in postParameters)
                {
                    // Add a CRLF between parameters, skipping it before the first one.
                    if (needsCLRF)
                        formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                    needsCLRF = true;

                    // File parts get a filename and Content-Type header, followed by the raw bytes
                    // with no text conversion.
                    if (param.Value is FileParameter)
                    {
                        FileParameter fileToUpload = (FileParameter)param.Value;

                        // Add just the first part of this param, since we will write the file data directly to the Stream
                        string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\";\r\nContent-Type: {3}\r\n\r\n",
                            boundary,
                            param.Key,
                            fileToUpload.FileName ?? param.Key,
                            fileToUpload.ContentType ?? "application/octet-stream");

                        formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                        // Write the file data directly to the Stream, rather than serializing it to a string.
                        formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                    }
                    else
                    {
                        // Any other value is written through string.Format, so its ToString text
                        // is what gets sent.
                        string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                            boundary,
                            param.Key,
                            param.Value);
                        formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                    }
                }

                // Add the end of the request.  Start with a newline
                string footer = "\r\n--" + boundary + "--\r\n";
                formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

                // Dump the Stream into a byte[]
                formDataStream.Position = 0;
                // The whole MemoryStream is copied back into one array, from position 0 to its
                // length.
                byte[] formData = new byte[formDataStream.Length];
                formDataStream.Read(formData, 0, formData.Length);
                formDataStream.Close();

                return formData;
            }

            /// <summary>
            /// Holds the raw bytes of one file part. When the header is written, a null FileName
            /// falls back to the parameter key and a null ContentType to application/octet-stream.
            /// </summary>
            public class FileParameter
            {
                public byte[] File { get; set; }
                public string FileName { get; set; }
                public string ContentType { get; set; }
                /// <summary>
                /// The shorter constructors chain to the three-argument one, passing null for any
                /// value not given.
                /// </summary>
                public FileParameter(byte[] file) : this(file, null) { }
                public FileParameter(byte[] file, string filename) : this(file, filename, null) { }
                public FileParameter(byte[] file, string filename, string contenttype)
                {
                    File = file;
                    FileName = filename;
                    ContentType = contenttype;
                }
            }
        }
    }
}
