/*
 * Declares the PaymentYHQK data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class PaymentYHQK
    {
    }
}
