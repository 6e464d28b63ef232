using System;
using System.Linq;

namespace App.Shared
{
    public static class TextFormatter
    {
        public static string unit2text(string unit) => unit ?? string.Empty;

        // Printable text only: no control characters.
        public static bool IsValidText(string text) => text != null && !text.Any(char.IsControl);

        // Letters and digits only.
        public static bool IsValidCode(string text) => text != null && text.All(char.IsLetterOrDigit);

        public static bool Contains(string text, string term, StringComparison comparison) => text.IndexOf(term, comparison) >= 0;

        // The first number in the text, 0 if it has none.
        public static uint FirstNumber(string text)
        {
            var digits = new string(text.SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : uint.Parse(digits);
        }
    }
}
