/*
 * Shared constants: string return codes, some paired with a _DESC message text, and integer type
 * codes. Callers compare against these values, so changing one changes what they match.
 */
namespace WelsaLia.Utils
{
    public class Constant
    {
        public const string RETCODE_SUCCESS = "00";
        public const string RETCODE_SUCCESS_DESC = "操作成功";
        public const string RETCODE_DATABASE_OPENFAILED = "01";
        public const string RETCODE_DATABASE_OPENFAILED_DESC = "数据库打开失败";
        public const string RETCODE_EXCEPTION = "-1";
        public const string RETCODE_DATA_ERROR = "02";

        public const string RETCODE_SALEDATA_ERROR = "03";
        public const string RETCODE_SALEDATA_ERROR_DESC = "支付成功但保存数据失败！";
        public const string RETCODE_PARAM_ERROR = "04";
        public const string RETCODE_PARAM_ERROR_DESC = "参数错误";
        /// <summary>
        /// The type codes run from 0 to 4 with no gaps.
        /// </summary>
        public const int TYPE_O2O_SALE = 0;
        public const int TYPE_O2O_CANCEL = 1;
        public const int TYPE_O2O_BACK = 2;
        public const int TYPE_O2O_SALEBL = 3;
        public const int TYPE_O2O_BACKBL = 4;
    }
}
