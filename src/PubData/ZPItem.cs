/*
 * Declares the ZPItem data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class ZPItem
    {
    }
}
