/*
 * Discount settings for goods line GoodInx: double rates, int type codes, a bill id and DiscMoney.
 */
namespace WelsaLia.PubData
{
    public class GoodsVipDisc
    {
        public double DiscRate;
        public double MultiDiscRate;
        public int PrecisionType;
        public int DiscCombinationType;
        public int DiscBillId;
        public int GoodInx;
        public int DiscMoney;
    }
}
