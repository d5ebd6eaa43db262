/*
 * Holds a shared MIME type string for form-encoded request bodies.
 */
namespace NordaLix.Utils
{
    public static class MimeUtils
    {
        public const string APPLICATION_FORM = "application/x-www-form-urlencoded";
    }
}
