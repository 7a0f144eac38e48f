#pragma warning disable S2376 // Write-only properties should not be used

namespace Oblafen.Strings
{
    /// <summary>
    /// Exception representing a string that is empty or consists only of whitespace.
    /// </summary>
    public class WhiteSpaceStringException : ArgumentException
    {
        /// <summary>
        /// Creates a new instance of the <see cref="WhiteSpaceStringException"/> class.
        /// </summary>
        /// <param name="name">The name of the string that is empty or consists only of whitespace (default is an empty string).</param>
        public WhiteSpaceStringException(string name = "")
            : base(GetMessage(name)) { }

        private static string GetMessage(string name)
        {
            // A null, empty or blank name gives the generic message.
            if (!string.IsNullOrWhiteSpace(name))
            {
                return "String " + name + " cannot be empty or whitespace";
            }
            else
            {
                return "String cannot be empty or whitespace";
            }
        }

        /// <summary>
        /// Throws a WhiteSpaceStringException if the input string is null, empty or consists only of whitespace.
        /// </summary>
        /// <param name="value">The input string.</param>
        /// <param name="name">The name of the string.</param>
        /// <exception cref="WhiteSpaceStringException">Thrown when the input string is null, empty or consists only of whitespace.</exception>
        public static void ThrowIfWhiteSpace(string value, string name = "")
        {
            // Null, empty and whitespace-only values are all rejected. This is stricter than
            // EmptyStringException, which lets whitespace through.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new WhiteSpaceStringException(name);
            }
        }
    }
}
