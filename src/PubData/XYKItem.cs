/*
 * Declares the XYKItem data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class XYKItem
    {
    }
}
