/*
 * Wraps one shared JavaScriptSerializer for JSON; fields marked ScriptIgnore, such as
 * BaseRequest.sktno, are skipped both ways.
 */
using System.Web.Script.Serialization;

namespace WelsaLia.Utils
{
    public class PbUtil
    {
        private static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        public static T Deserialize<T>(string json)
        {
            return serializer.Deserialize<T>(json);
        }

        public static string Serialize(object obj)
        {
            return serializer.Serialize(obj);
        }
    }
}
