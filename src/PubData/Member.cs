/*
 * Declares the Member data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class Member
    {
    }
}
