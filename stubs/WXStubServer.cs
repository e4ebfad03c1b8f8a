// A stand-in for the WeChat card and invoice API and for the in-house WeChat ticket service, for
// runs and tests on a machine that can't reach them. It is not the real service: it keeps the
// tokens, tickets, cards, PDFs and orders it issued in memory and answers from what it receives.
// It also serves the e-invoice SOAP stand-in (EInvStub) on the path /einv.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace WelsaLia.Stubs
{
    public class WXStubServer
    {
        private HttpListener listener = new HttpListener();
        private string prefix;
        private string appId;
        private string secret;
        private string pappid = NewId();
        private HashSet<string> tokens = new HashSet<string>();
        private HashSet<string> cardTickets = new HashSet<string>();
        private HashSet<string> cards = new HashSet<string>();
        private HashSet<string> media = new HashSet<string>();
        private HashSet<string> orders = new HashSet<string>();

        public WXStubServer(string prefix, string appId, string secret)
        {
            this.prefix = prefix;
            this.appId = appId;
            this.secret = secret;
        }

        public void Start()
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                MemoryStream body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                string path = ctx.Request.Url.AbsolutePath;
                string reply;
                if (path == "/einv")
                {
                    reply = EInvStub.Answer(body.ToArray());
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                }
                else
                {
                    JObject answer = Answer(path, ctx.Request.QueryString, ctx.Request.ContentType, body.ToArray());
                    if (answer == null)
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    reply = answer == null ? "" : answer.ToString();
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private JObject Answer(string path, NameValueCollection query, string contentType, byte[] body)
        {
            if (path == "/cgi-bin/token")
            {
                // Unlike the WeChat token endpoint, this stub ignores grant_type and checks only
                // appid and secret.
                if (query["appid"] != appId || query["secret"] != secret)
                {
                    return Result(40125, "invalid appsecret");
                }
                string token = NewId();
                tokens.Add(token);
                // Tokens in this stub never expire and older ones stay valid for the whole run,
                // unlike WeChat, where a token lapses after expires_in seconds.
                return new JObject { { "access_token", token }, { "expires_in", 7200 } };
            }
            if (path == "/wxservice/getticket")
            {
                string cardTicket = NewId();
                cardTickets.Add(cardTicket);
                return new JObject { { "errCode", "0" }, { "errMessage", "" }, { "ticket", NewId() }, { "ticket_wxcard", cardTicket } };
            }
            if (!tokens.Contains(query["access_token"] ?? ""))
            {
                return Result(40001, "invalid credential, access_token is invalid or not latest");
            }
            JObject res = Result(0, "ok");
            if (path == "/cgi-bin/ticket/getticket")
            {
                string ticket = NewId();
                if (query["type"] == "wx_card")
                {
                    cardTickets.Add(ticket);
                }
                else if (query["type"] != "jsapi")
                {
                    return Result(40097, "invalid args");
                }
                // This stub leaves out the expires_in field that WeChat sends with a ticket, and
                // its tickets never lapse.
                res["ticket"] = ticket;
                return res;
            }
            if (path == "/card/invoice/platform/setpdf")
            {
                if (!HasFile(contentType, body, "pdf"))
                {
                    return Result(40097, "invalid args, pdf is missing");
                }
                string mediaId = NewId();
                media.Add(mediaId);
                res["s_media_id"] = mediaId;
                return res;
            }
            if (path == "/card/invoice/seturl")
            {
                res["invoice_url"] = prefix + "invoice?action=list&s_pappid=" + pappid;
                return res;
            }
            JObject req = JObject.Parse(Encoding.UTF8.GetString(body));
            switch (path)
            {
                case "/card/invoice/platform/createcard":
                    if (string.IsNullOrEmpty((string)req.SelectToken("invoice_info.payee")) || string.IsNullOrEmpty((string)req.SelectToken("invoice_info.base_info.title")))
                    {
                        return Result(40097, "invalid args, payee and title are required");
                    }
                    string cardId = "p" + NewId();
                    cards.Add(cardId);
                    res["card_id"] = cardId;
                    return res;
                case "/card/invoice/insert":
                    if (!cards.Contains((string)req["card_id"]))
                    {
                        return Result(40073, "invalid card id");
                    }
                    if ((string)req["appid"] != appId)
                    {
                        return Result(40013, "invalid appid");
                    }
                    if (!media.Contains((string)req.SelectToken("card_ext.user_card.invoice_user_data.s_pdf_media_id")))
                    {
                        return Result(40007, "invalid media_id");
                    }
                    res["code"] = NewId().Substring(0, 12);
                    res["openid"] = "o" + NewId();
                    return res;
                case "/card/invoice/setbizattr":
                    if (query["action"] != "set_contact" || string.IsNullOrEmpty((string)req.SelectToken("contact.phone")))
                    {
                        return Result(40097, "invalid args, contact.phone is required");
                    }
                    return res;
                case "/card/invoice/getauthurl":
                    if ((string)req["s_pappid"] != pappid || !cardTickets.Contains((string)req["ticket"]))
                    {
                        return Result(40097, "invalid args, s_pappid or ticket");
                    }
                    orders.Add((string)req["order_id"]);
                    res["auth_url"] = prefix + "auth?s_pappid=" + pappid + "&order_id=" + Uri.EscapeDataString((string)req["order_id"]);
                    return res;
                case "/card/invoice/getauthdata":
                    if (!orders.Contains((string)req["order_id"]))
                    {
                        return Result(72038, "order not authorized");
                    }
                    res["invoice_status"] = "1";
                    return res;
            }
            return null;
        }

        private static JObject Result(int errcode, string errmsg)
        {
            return new JObject { { "errcode", errcode }, { "errmsg", errmsg } };
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        // True when the multipart body has a part of that name that carries a file.
        private static bool HasFile(string contentType, byte[] body, string name)
        {
            int pos = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (pos < 0)
            {
                return false;
            }
            string boundary = "--" + contentType.Substring(pos + 9).Split(';')[0].Trim('"');
            string text = Encoding.GetEncoding(28591).GetString(body);
            foreach (string part in text.Split(new string[] { boundary }, StringSplitOptions.None))
            {
                int end = part.IndexOf("\r\n\r\n");
                if (end > 0 && part.Substring(0, end).Contains("name=\"" + name + "\"") && part.Substring(0, end).Contains("filename=") && part.Length > end + 6)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
