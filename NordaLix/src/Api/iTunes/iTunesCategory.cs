/*
 * Declares a public class with no members, fields or behavior.
 */
namespace NordaLix.Api.iTunes
{
    public class iTunesCategory
    {
        
    }
}
