using System.Text.RegularExpressions;

namespace DordeRen.Data
{
    /// <summary>
    /// Checks text against a TextType or a regular expression.
    /// </summary>
    public static class RegexJudgment
    {
        /// <summary>
        /// Common accepts any text; Int an optional minus and digits; Double an optional minus,
        /// digits and an optional fraction.
        /// </summary>
        public static bool IsKindOf(string text, TextType type)
        {
            switch (type)
            {
                case TextType.Int:
                    return IsKindOf(text, @"^-?[0-9]+$");
                case TextType.Double:
                    return IsKindOf(text, @"^-?[0-9]+(\.[0-9]+)?$");
                default:
                    return true;
            }
        }

        /// <summary>
        /// Whether the text matches the regular expression.
        /// </summary>
        public static bool IsKindOf(string text, string pattern)
        {
            return Regex.IsMatch(text, pattern);
        }
    }
}
