/*
 * Declares the O2OPayDetail data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class O2OPayDetail
    {
    }
}
