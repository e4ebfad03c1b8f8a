/*
 * Declares the CashCardItem data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class CashCardItem
    {
    }
}
