namespace Oblafen.Strings
{
    /// <summary>
    /// Hexadecimal converters for byte arrays and strings containing hexadecimal values.
    /// </summary>
    public static class HexadecimalConverters
    {
        /// <summary>
        /// Converts the byte array into a string representation of its hexadecimal value.
        /// </summary>
        /// <param name="byteArray">The byte array to convert.</param>
        /// <param name="separator">The separator to use between the hexadecimal values.</param>
        /// <returns>A string representation of the hexadecimal values in the byte array.</returns>
        public static string ToHexadecimalString(this byte[] byteArray, string separator = "") =>
            byteArray.ToString(16, 2, separator).ToUpper();

        /// <summary>
        /// Converts the byte into a string representation of its hexadecimal value, prefixed with "0x".
        /// </summary>
        /// <param name="value">The byte to convert.</param>
        /// <returns>A string representation of the hexadecimal value in the byte.</returns>
        public static string ToHexadecimalStringWithPrefix(this byte value) =>
            "0x" + value.ToString(16, 2).ToUpper();

        /// <summary>
        /// Converts the hexadecimal string into a byte array.
        /// </summary>
        /// <param name="hexString">The string containing the hexadecimal values.</param>
        /// <returns>A byte array representing the hexadecimal values in the string.</returns>
        /// <exception cref="FormatException">Thrown when the input string is not in a valid hexadecimal format.</exception>
        public static byte[] FromHexadecimalStringToByteArray(this string hexString)
        {
            // Trim drops outer whitespace, and spaces and hyphens are removed anywhere, so
            // "0A-BC", "0A BC" and "0ABC" all read the same.
            string trimmedHexString = hexString.Trim().Replace(" ", "", StringComparison.Ordinal).Replace("-", "", StringComparison.Ordinal);

            // Two hex digits make one byte, and lowercase digits are accepted. An odd length is
            // padded with a zero on the left, so "ABC" becomes "0ABC", which gives [0x0A, 0xBC].
            return trimmedHexString.FromStringToByteArray(16, 2);
        }
    }
}
