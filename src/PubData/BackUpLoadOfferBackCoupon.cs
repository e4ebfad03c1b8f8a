/*
 * Plain coupon record: type, name, validity text and int offerMoney, balance and difference.
 */
namespace WelsaLia.PubData
{
    public class BackUpLoadOfferBackCoupon
    {
        public int couponType;
        public string couponTypeName;
        public string validDate;
        public int offerMoney;
        public int balance;
        public int difference;
    }
}
