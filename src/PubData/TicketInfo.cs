/*
 * Models one sale ticket in memory: goods lines, several payment detail lists, coupon data, the
 * member and person, header values such as shop, POS and times, the Fpdm/Fphm pair also used by
 * the invoice requests, and a set of Old* fields. Every list and sub-object is created when a
 * TicketInfo is constructed, so readers can iterate without null checks unless a setter assigns
 * null. Money is kept in int fields. The two total methods derive an amount from GoodList, while
 * TotalMoney only holds whatever callers store.
 */
using System.Collections.Generic;

namespace WelsaLia.PubData
{
    public class TicketInfo
    {
        /// <summary>
        /// Collections and objects are initialised inline. A setter can replace them with another
        /// instance or with null, and the getter then returns exactly that.
        /// </summary>
        private List<Goods> goodList = new List<Goods>();
        private List<O2OPayDetail> wxItemList = new List<O2OPayDetail>();
        private List<O2OPayDetail> zfbItemList = new List<O2OPayDetail>();
        private List<CashCardItem> cashCardList = new List<CashCardItem>();
        private List<XYKItem> xykItemList = new List<XYKItem>();
        private List<ZPItem> zpItemList = new List<ZPItem>();
        /// <summary>
        /// PaymentYHQK, Member and Person start as default-constructed objects rather than null. A
        /// ticket with no member still has a Member instance, so only its contents show whether it
        /// is filled.
        /// </summary>
        private PaymentYHQK paymentYHQK = new PaymentYHQK();
        private List<Payment> payMents = new List<Payment>();
        private List<YHQItem> backCouponList = new List<YHQItem>();
        private Member member = new Member();
        private Person person = new Person();
        /// <summary>
        /// dzfpQrcode has no initialiser and is null until set.
        /// </summary>
        private string dzfpQrcode;

        public string DzfpQrcode
        {
            get { return dzfpQrcode; }
            set { dzfpQrcode = value; }
        }
        /// <summary>
        /// The front discount is stored both as a double rate and as an int amount. Neither
        /// property recomputes the other.
        /// </summary>
        private double ticketfrontdiscountrate;
        public double ticketFrontDiscountRate
        {
            get { return ticketfrontdiscountrate; }
            set { ticketfrontdiscountrate = value; }
        }
        private int ticketfrontdiscount;
        public int ticketFrontDiscount
        {
            get { return ticketfrontdiscount; }
            set { ticketfrontdiscount = value; }
        }

        public List<Goods> GoodList
        {
            get { return goodList; }
            set { goodList = value; }
        }

        public List<O2OPayDetail> WxItemList
        {
            get { return wxItemList; }
            set { wxItemList = value; }
        }

        public List<O2OPayDetail> ZfbItemList
        {
            get { return zfbItemList; }
            set { zfbItemList = value; }
        }

        public List<CashCardItem> CashCardList
        {
            get { return cashCardList; }
            set { cashCardList = value; }
        }

        public List<XYKItem> XykItemList
        {
            get { return xykItemList; }
            set { xykItemList = value; }
        }

        public List<ZPItem> ZpItemList
        {
            get { return zpItemList; }
            set { zpItemList = value; }
        }

        public PaymentYHQK PaymentYHQK
        {
            get { return paymentYHQK; }
            set { paymentYHQK = value; }
        }

        public List<Payment> PayMents
        {
            get { return payMents; }
            set { payMents = value; }
        }

        public List<YHQItem> BackCouponList
        {
            get { return backCouponList; }
            set { backCouponList = value; }
        }

        public Member Member
        {
            get { return member; }
            set { member = value; }
        }

        public Person Person
        {
            get { return person; }
            set { person = value; }
        }

        /// <summary>
        /// The header fields below are plain storage. None of their setters validates or
        /// recalculates anything.
        /// </summary>
        private int shopId;      
        private int id;        
        private string posId;       
        private string jysj;        
        private string checkOutDate;               
        private string storeCode;     
        private string mangerCardNo; 
        private int totalMoney;   
        private int change;          
        private int crmBillId;     	
        private int bJ_JZ;           
        private int jzTime;          
        private int payBackCouponVipId;
        public int ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }
         public int Id
        {
            get { return id; }
            set { id = value; }
        }
         public string PosId
        {
            get { return posId; }
            set { posId = value; }
        }
         public string Jysj
        {
            get { return jysj; }
            set { jysj = value; }
        }
         public string CheckOutDate
        {
            get { return checkOutDate; }
            set { checkOutDate = value; }
        }
         public string StoreCode
        {
            get { return storeCode; }
            set { storeCode = value; }
        }
         public string MangerCardNo
        {
            get { return mangerCardNo; }
            set { mangerCardNo = value; }
        }
         /// <summary>
         /// TotalMoney is independent of GoodList: changing the goods does not update it. Use
         /// getTotalMoney or getTicketTotalMoney for the figure derived from the lines.
         /// </summary>
         public int TotalMoney
        {
            get { return totalMoney; }
            set { totalMoney = value; }   
        }
         public int Change
        {
            get { return change; }
            set { change = value; }
        }
         public int CrmBillId
        {
            get { return crmBillId; }
            set { crmBillId = value; }
        }
         public int BJ_JZ
        {
            get { return bJ_JZ; }
            set { bJ_JZ = value; }
        }
         public int JzTime
        {
            get { return jzTime; }
            set { jzTime = value; }
        }
         public int PayBackCouponVipId
        {
            get { return payBackCouponVipId; }
            set { payBackCouponVipId = value; }
        }

        /// <summary>
        /// Adds SaleMoney minus Discount over every goods line. For example, lines of 1000 less 100
        /// and 500 less 0 give 1400; an empty list gives 0.
        /// </summary>
        public int getTotalMoney()
        {
            int total = 0;
            for (int i = 0; i < goodList.Count; i++)
            {
                total += goodList[i].SaleMoney - goodList[i].Discount;
            }
            return total;
        }

        /// <summary>
        /// Accumulates into a double, so a fractional SaleCount adds without truncation. An empty
        /// list returns 0.
        /// </summary>
        public double GetGoodsCount()
        {
            double count = 0;
            foreach (Goods good in goodList)
            {
                count += good.SaleCount;
            }
            return count;
        }

        private int iTHFHR;

        public int ITHFHR
        {
            get { return iTHFHR; }
            set { iTHFHR = value; }
        }
        private int ithyy;

        public int Ithyy
        {
            get { return ithyy; }
            set { ithyy = value; }
        }
        private string oldSkyName;

        public string OldSkyName
        {
            get { return oldSkyName; }
            set { oldSkyName = value; }
        }
        /// <summary>
        /// fpdm, fphm and load_url are null until assigned.
        /// </summary>
        private string fpdm;
        private string fphm;
        private string load_url;

        public string Fpdm
        {
            get { return fpdm; }
            set { fpdm = value; }
        }

        public string Fphm
        {
            get { return fphm; }
            set { fphm = value; }
        }

        public string Load_url
        {
            get { return load_url; }
            set { load_url = value; }
        }

        /// <summary>
        /// The Old* properties from here to OldId hold a second set of values beside this ticket's
        /// own, for example OldPosId and OldId next to PosId and Id. No method in this class reads
        /// them.
        /// </summary>
        private string oldGMF_NSRSBH;

        public string OldGMF_NSRSBH
        {
            get { return oldGMF_NSRSBH; }
            set { oldGMF_NSRSBH = value; }
        }
        private string oldGMF_MC;

        public string OldGMF_MC
        {
            get { return oldGMF_MC; }
            set { oldGMF_MC = value; }
        }
        private string oldGMF_DZDH;

        public string OldGMF_DZDH
        {
            get { return oldGMF_DZDH; }
            set { oldGMF_DZDH = value; }
        }
        private string oldGMF_YHZH;

        public string OldGMF_YHZH
        {
            get { return oldGMF_YHZH; }
            set { oldGMF_YHZH = value; }
        }
        private string oldFPDM;

        public string OldFPDM
        {
            get { return oldFPDM; }
            set { oldFPDM = value; }
        }
        private string oldFPHM;

        public string OldFPHM
        {
            get { return oldFPHM; }
            set { oldFPHM = value; }
        }
        private string oldJysj;

        public string OldJysj
        {
            get { return oldJysj; }
            set { oldJysj = value; }
        }
        private string oldPosId;

        public string OldPosId
        {
            get { return oldPosId; }
            set { oldPosId = value; }
        }
        private int oldId;

        public int OldId
        {
            get { return oldId; }
            set { oldId = value; }
        }

        /// <summary>
        /// Returns the same sum as getTotalMoney. It reads through the GoodList property instead of
        /// the field, which yields the same list.
        /// </summary>
        public int getTicketTotalMoney()
        {
            int total = 0;
            for (int i = 0; i < GoodList.Count; i++)
            {
                total += GoodList[i].SaleMoney - GoodList[i].Discount;
            }

            return total;
        }

    }
}
