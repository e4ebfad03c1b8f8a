/*
 * One sold goods line: integer money, a discount and a fractional count.
 */
namespace WelsaLia.PubData
{
    public class Goods
    {
        public int SaleMoney;
        public int Discount;
        public double SaleCount;
    }
}
