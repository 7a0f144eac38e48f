#pragma warning disable S2376 // Write-only properties should not be used

namespace Oblafen.Strings
{
    /// <summary>
    /// Exception representing an empty string.
    /// </summary>
    public class EmptyStringException : ArgumentException
    {
        /// <summary>
        /// Creates a new instance of the <see cref="EmptyStringException"/> class.
        /// </summary>
        /// <param name="name">The name of the string that is empty (default is an empty string).</param>
        public EmptyStringException(string name = "")
            : base(GetMessage(name)) { }

        private static string GetMessage(string name)
        {
            // A null, empty or blank name gives the generic message, so no stray "String  cannot"
            // text can appear.
            if (!string.IsNullOrWhiteSpace(name))
            {
                return "String " + name + " cannot be empty";
            }
            else
            {
                return "String cannot be empty";
            }
        }

        /// <summary>
        /// Throws an EmptyStringException if the input string is null or empty.
        /// </summary>
        /// <param name="value">The input string.</param>
        /// <param name="name">The name of the string.</param>
        public static void ThrowIfEmpty(string value, string name = "")
        {
            // A null value counts as empty. A string of spaces only does not, because that case
            // belongs to WhiteSpaceStringException.
            if (string.IsNullOrEmpty(value))
            {
                throw new EmptyStringException(name);
            }
        }
    }
}
