/*
 * Plain record of a coupon payback: type code, type name and int pay money.
 */
namespace WelsaLia.PubData
{
    public class BackUpLoadCouponPayback
    {
        public int couponType;
        public string couponTypeName;
        public int payMoney;
    }
}
