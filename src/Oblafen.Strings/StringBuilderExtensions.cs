using System.Text;

namespace Oblafen.Strings
{
    /// <summary>
    /// Extension methods for StringBuilder.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends a list of lines to the StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder.</param>
        /// <param name="lines">The list of lines to append.</param>
        /// <returns>The StringBuilder.</returns>
        public static StringBuilder AppendLines(this StringBuilder sb, IEnumerable<string> lines)
        {
            // AppendLine adds a line terminator after every entry, including the last. An empty
            // sequence leaves the builder unchanged.
            foreach (string line in lines)
            {
                sb.AppendLine(line);
            }

            // The same builder is returned so calls can be chained.
            return sb;
        }

        /// <summary>
        ///  Appends a list of items to the StringBuilder, using a selector function to compute the line to print.
        /// </summary>
        /// <typeparam name="T">The type of the items.</typeparam>
        /// <param name="sb">The StringBuilder.</param>
        /// <param name="lines">The list of items to append.</param>
        /// <param name="selector">The selector function to compute the line to print.</param>
        /// <returns>The StringBuilder.</returns>
        public static StringBuilder AppendLines<T>(this StringBuilder sb, IEnumerable<T> lines, Func<T, string> selector)
        {
            foreach (T line in lines)
            {
                // The selector runs once per item, in the order of the sequence.
                sb.AppendLine(selector(line));
            }

            return sb;
        }

        /// <summary>
        /// Appends the name of an unprintable ASCII character code to the StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder.</param>
        /// <param name="unprintableView">The view to compute ASCII character codes with.</param>
        /// <param name="asciiCode">The ASCII character code.</param>
        /// <returns>The StringBuilder.</returns>
        public static StringBuilder UnprintableASCII(this StringBuilder sb, UnprintableCharacterView unprintableView, int asciiCode)
        {
            // Casting the code to an enum prints the member name only when one matches. Otherwise
            // the number itself is printed inside the brackets. X2 gives at least two uppercase
            // hex digits, so 10 becomes "[0A]". None and unknown views append nothing.
            return unprintableView switch
            {
                UnprintableCharacterView.Abbreviated => sb.Append($"[{(AsciiUnprintableCharactersAbbreviated)asciiCode}]"),
                UnprintableCharacterView.Hexadecimal => sb.Append($"[{asciiCode:X2}]"),
                UnprintableCharacterView.FullDescription => sb.Append($"[{(AsciiUnprintableCharacters)asciiCode}]"),
                UnprintableCharacterView.None => sb,
                _ => sb
            };
        }
    }
}
