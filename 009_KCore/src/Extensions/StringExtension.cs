/*
 * Adds a string check where whitespace-only text also counts as empty.
 */
namespace K.Core.Extensions
{
    public static class StringExtension
    {
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }
    }
}
