/*
 * Declares the Person data class, which has no members.
 */
namespace WelsaLia.PubData
{
    public class Person
    {
    }
}
