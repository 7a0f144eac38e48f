namespace Oblafen.Strings
{
    /// <summary>
    /// Extension methods for strings to handle common exceptions.
    /// </summary>
    public static class StringExceptions
    {
        /// <summary>
        /// Throws an EmptyStringException if the input string is null or empty.
        /// </summary>
        /// <param name="value">The input string.</param>
        /// <param name="name">The name of the string.</param>
        public static void ThrowIfEmpty(this string value, string name = "") => EmptyStringException.ThrowIfEmpty(value, name);

        /// <summary>
        /// Throws a WhiteSpaceStringException if the input string is null, empty or whitespace.
        /// </summary>
        /// <param name="value">The input string.</param>
        /// <param name="name">The name of the string.</param>
        public static void ThrowIfWhiteSpace(this string value, string name = "") => WhiteSpaceStringException.ThrowIfWhiteSpace(value, name);
    }
}
