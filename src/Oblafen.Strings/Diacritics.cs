using System.Globalization;
using System.Text;

namespace Oblafen.Strings
{
    /// <summary>
    /// Diacritics.
    /// </summary>
    public static class Diacritics
    {
        /// <summary>
        /// Removes diacritics from a string.
        /// </summary>
        /// <param name="text">The string from which diacritics will be removed.</param>
        /// <returns>A string without diacritics.</returns>
        public static string RemoveDiacritics(this string text)
        {
            // FormD splits a precomposed letter into its base letter plus combining marks. For
            // example, "é" becomes "e" followed by a combining acute accent.
            string formD = text.Normalize(NormalizationForm.FormD);
            StringBuilder stringBuilder = new StringBuilder();

            foreach (char c in formD)
            {
                // Only non-spacing marks are dropped. Base letters and every other category are
                // kept.
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            // Recomposing to FormC turns any combinations that are left back into precomposed
            // characters.
            return stringBuilder
                .ToString()
                .Normalize(NormalizationForm.FormC);
        }
    }
}
