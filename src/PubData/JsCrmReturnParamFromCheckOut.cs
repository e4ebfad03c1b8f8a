/*
 * Carries two double values, BillCentcheckout and VipCent, through plain properties over private
 * fields; both are 0 until set.
 */
namespace WelsaLia.PubData
{
    public class JsCrmReturnParamFromCheckOut
    {
        private double billCentcheckout;
        private double vipCent;

        public double BillCentcheckout
        {
            get { return billCentcheckout; }
            set { billCentcheckout = value; }
        }

        public double VipCent
        {
            get { return vipCent; }
            set { vipCent = value; }
        }
    }
}
