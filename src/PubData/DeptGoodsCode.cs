/*
 * Pairs a department code with an article code, both strings, with no logic.
 */
namespace WelsaLia.PubData
{
    public class DeptGoodsCode
    {
        public string deptCode;
        public string articleCode;
    }
}
