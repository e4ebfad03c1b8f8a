/*
 * Holds a goods list together with person and department keys. The deptName property only wraps
 * the private DeptName field, and goods stays null until it is assigned.
 */
using System.Collections.Generic;

namespace WelsaLia.PubData
{
    public class SubTicket
    {
        private string DeptName;
        public int subTicktInx;
        public int personId;
        public string personCode;

        public string deptName {
            set {
                DeptName = value;
            }

            get {
                return DeptName;
            }
        }

        public int personDeptid;
        public string deptCode;
        public int mobileBillId;
        public List<Goods> goods;
        public int deptId;
    }
}
