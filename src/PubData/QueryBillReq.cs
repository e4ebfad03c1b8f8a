/*
 * Defines the request and response shapes for bill lookup, invoice creation and loading,
 * authorisation links, card creation, file upload and signature calls. ScriptIgnore marks fields
 * that JavaScriptSerializer, as used by PbUtil, leaves out when writing and reading. So
 * BaseRequest and BaseResponse keep sktno and jlbh local to the process, while derived types add
 * the fields that go on the wire. Several classes create their nested objects in the constructor,
 * so a new instance can be filled field by field and serialised as a full tree without null
 * checks.
 */
using System.Web.Script.Serialization;

namespace WelsaLia.PubData
{
    /// <summary>
    /// Shared base for outgoing requests. Only sign reaches the JSON, because the serializer skips
    /// the four ScriptIgnore fields on both Serialize and Deserialize.
    /// </summary>
    public  class BaseRequest
    {
        [ScriptIgnore]
        public string sktno;
        [ScriptIgnore]
        public int jlbh;
        /// <summary>
        /// sktno_old and jlbh_old are ignored by the serializer like the pair above, so they only
        /// carry values between local callers.
        /// </summary>
        [ScriptIgnore]
        public string sktno_old;
        [ScriptIgnore]
        public int jlbh_old;
        public string sign;
    }
    /// <summary>
    /// Shared base for responses. retCode, retMessage and url travel as JSON, while sktno and jlbh
    /// are ignored and stay null and 0 after Deserialize unless code sets them.
    /// </summary>
    public  class BaseResponse
    {
        [ScriptIgnore]
        public string sktno;
        [ScriptIgnore]
        public int jlbh;
        public string retCode;
        public string retMessage;
        public string url;
    }
    /// <summary>
    /// Sends a single string field, orderinfo, plus the inherited sign.
    /// </summary>
    public class QueryBillReq : BaseRequest
    {
        public string orderinfo;
   }

    public class QueryBillResData
    {
        public string merchantName;
        public string orderNo;
        public string orderTime;
        public string orderMoney;
        public string orderProject;
     }

    public class QueryBillRes : BaseResponse
    {
        public QueryBillResData data;
        /// <summary>
        /// Creating data here gives every QueryBillRes built in code an object to fill. A reply
        /// that omits data keeps this empty instance.
        /// </summary>
        public QueryBillRes()
        {
            data = new QueryBillResData();
        }
    }

    /// <summary>
    /// Describes an earlier ticket together with buyer and invoice contact strings. ticket starts
    /// as an empty TicketInfo, whose own lists and sub-objects already exist.
    /// </summary>
    public class GetOldTicketInfoResponse_pos : BaseResponse
    {
        public TicketInfo ticket;
        public string orderno;
        public string email;
        public string adress;
        public string sf;
        public string qylx;
        public string phoneno;
        public string gddh;
        public string invoicetype;
        public string title;
        public string taxno;
        public string companyname;
        public string orderProject;
        public string status;
        public string tsbz;
        public string kplb;

        public string KPR;
        public string FHR;
        public string SKY;

        public GetOldTicketInfoResponse_pos()
        {
            ticket = new TicketInfo();
        }
    }

    public class CreateInvoiceReq : BaseRequest
    {
        public string orderno;
        public string invoicetype;
        public string title;
        public string taxno;
        public string companyname;
        public string address;
        public string tel;
        public string bank;
        public string account;
        public string email;
        public string phoneno;
    }

    /// <summary>
    /// fpdm and fphm have the same names as the two fields that LoadInvoiceReq sends.
    /// </summary>
    public class CreateInvoiceRes : BaseResponse
    {
        public string fpdm;
        public string fphm;
        public string pdfUrl;
    }

    /// <summary>
    /// Does not derive from BaseRequest, so it carries no sign field.
    /// </summary>
    public class LoadInvoiceReq
    {
        public string fpdm;
        public string fphm;
    }

    public class LoadInvoiceRes : BaseResponse
    {
        public string FILECONTENT;
    }

    /// <summary>
    /// money is an int here, unlike the string orderMoney in QueryBillResData.
    /// </summary>
    public class GetAuthUrlReq
    {
        public string order_id;
        public int money;
        public string redirect_url;
    }

    public class GetAuthUrlRes : BaseResponse
    {
        public string auth_url;
    }

    /// <summary>
    /// Adds s_pappid, a long timestamp, source, ticket and type to the three GetAuthUrlReq fields.
    /// The timestamp's type matches the Int64 that CommonUtils.getTimestamp2 returns.
    /// </summary>
    public class AuthUrlReq
    {
        public string order_id;
        public int money;
        public string redirect_url;
        public string s_pappid;
        public long timestamp;
        public string source;
        public string ticket;
        public int type;
    }

    public class GetAuthDataReq
    {
        public string order_id;
        public string s_pappid;
    }

    public class GetAuthDataRes : BaseResponse
    {
        public string invoice_status;
    }

    public class WXSaveInvoiceReq
    {
        public string order_id;
        public string card_id;
        public string appid;
        public WXSaveInvoiceCardExt card_ext;
        /// <summary>
        /// Constructors chain card_ext, then user_card, then invoice_user_data. A caller can
        /// therefore set req.card_ext.user_card.invoice_user_data.fee directly on a new instance.
        /// </summary>
        public WXSaveInvoiceReq()
        {
            card_ext = new WXSaveInvoiceCardExt();
        }
    }

    public class WXSaveInvoiceCardExt
    {
        public string nonce_str;
        public WXSaveInvoiceInvoiceUserCard user_card;
        public WXSaveInvoiceCardExt()
        {
            user_card = new WXSaveInvoiceInvoiceUserCard();
        }
    }

    public class WXSaveInvoiceInvoiceUserCard
    {
        public  WXSaveInvoiceInvoiceUserData invoice_user_data;
        public WXSaveInvoiceInvoiceUserCard()
        {
            invoice_user_data = new WXSaveInvoiceInvoiceUserData();
        }
    }

    /// <summary>
    /// Holds the same nine invoice values as InvoiceInfoRes, with billing_time as long and fee,
    /// fee_without_tax and tax as int.
    /// </summary>
    public class WXSaveInvoiceInvoiceUserData
    {
        public int fee;
        public string title;
        public long billing_time;
        public string billing_no;
        public string billing_code;
        public int fee_without_tax;
        public int tax;
        public string s_pdf_media_id;
        public string check_code;
    }

    public class InvoiceInfoRes : BaseResponse
    {
        public int fee;
        public string title;
        public long billing_time;
        public string billing_no;
        public string billing_code;
        public int fee_without_tax;
        public int tax;
        public string s_pdf_media_id;
        public string check_code;
        public string url;
    }

    /// <summary>
    /// Like WXCreateCardRes, WXUploadPdfFileRes and WXCardRes, it does not derive from
    /// BaseResponse. Errors arrive in the string fields errcode and errmsg instead of retCode and
    /// retMessage.
    /// </summary>
    public class WXSaveInvoiceRes
    {
        public string errcode;
        public string errmsg;
        public string code;
        public string openid;
        public string unionid;
    }

    /// <summary>
    /// sktno and jlbh are ordinary public fields here. Unlike the ScriptIgnore copies in
    /// BaseRequest, they are serialised.
    /// </summary>
    public class InvoiceInfoReq
    {
        public string sktno;
        public int jlbh;
    }

    public class WXCreateCardReq
    {
        public WXCreateCard invoice_info;
        /// <summary>
        /// Together with the WXCreateCard constructor, this builds invoice_info and its base_info,
        /// giving a complete two-level object before any field is set.
        /// </summary>
        public WXCreateCardReq()
        {
            invoice_info = new WXCreateCard();
        }
    }
    public class WXCreateCard
    {
        public  WXCreateCardBaseInfo base_info;
        public string payee;
        public string type;
        public WXCreateCard()
        {
            base_info = new WXCreateCardBaseInfo();
        }
    }

    public class WXCreateCardBaseInfo
    {
        public string logo_url;
        public string title;
        public string custom_url_sub_title;
        public string promotion_url_name;
        public string custom_url;
        public string custom_url_name;
        public string promotion_url;
        public string promotion_url_sub_title;
    }

    public class WXCreateCardRes
    {
        public string errcode;
        public string errmsg;
        public string card_id;
    }

    public class UploadParameterType
    {
        public string Url;
        public string UploadStream;
        public string FileNameValue;
        public string FileNameKey;
        public string PostParameters;
    }

    public class WXUploadPdfFileRes
    {
        public string errcode;
        public string errmsg;
        public string s_media_id;
    }

    public class WXGetSignatureReq
    {
        public string url;
    }

    /// <summary>
    /// timestamp is an int here, while AuthUrlReq.timestamp is a long.
    /// </summary>
    public class WXGetSignatureRes : BaseResponse
    {
        public string appId;
        public string nonceStr;
        public string signature;
        public int timestamp;
    }

    public class WXContactReq
    {
        /// <summary>
        /// The field is named contact but its type is WXContract. The JSON key follows the field
        /// name.
        /// </summary>
        public WXContract contact;
    }

    public class WXContract
    {
        public string phone;
        public int time_out;
    }

    public class WXCardRes
    {
        public string errcode;
        public string errmsg;
        public string auth_url;
    }

    public class GetTicketRes : BaseResponse
    {
        public string accessToken;
        public string s_pappid;
        public string ticket;
        public string ticket_wxcard;
    }
}
