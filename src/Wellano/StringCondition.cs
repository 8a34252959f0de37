/*
 * Wraps string.IsNullOrEmpty as an extension, so it also works on null.
 */
namespace Wellano
{
    public static class StringCondition
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
