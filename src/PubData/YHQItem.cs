/*
 * Declares the YHQItem data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class YHQItem
    {
    }
}
