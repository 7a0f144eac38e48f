namespace Oblafen.Strings
{
    /// <summary>
    /// Binary converters for byte arrays and strings containing binary values.
    /// </summary>
    public static class BinaryConverters
    {
        /// <summary>
        /// Converts the byte array into a string representation of its binary value.
        /// </summary>
        /// <param name="byteArray">The byte array to convert.</param>
        /// <param name="separator">The separator to use between the binary values.</param>
        /// <returns>A string representation of the binary values in the byte array.</returns>
        public static string ToBinaryString(this byte[] byteArray, string separator = "") =>
            byteArray.ToString(2, 8, separator);

        /// <summary>
        /// Converts the byte into a string representation of its binary value, prefixed with "0b".
        /// </summary>
        /// <param name="value">The byte to convert.</param>
        /// <returns>A string representation of the binary value in the byte.</returns>
        public static string ToBinaryStringWithPrefix(this byte value) =>
            "0b" + value.ToString(2, 8);

        /// <summary>
        /// Converts the binary string into a byte array.
        /// </summary>
        /// <param name="binaryString">The string containing the binary values.</param>
        /// <returns>A byte array representing the binary values in the string.</returns>
        /// <exception cref="FormatException">Thrown when the input string is not in a valid binary format.</exception>
        public static byte[] FromBinaryStringToByteArray(this string binaryString)
        {
            // Trim drops outer whitespace, and spaces and hyphens are removed anywhere, so "0000
            // 0101-1111 1111" and "00000101-11111111" give the same digits.
            string trimmedBinaryString = binaryString.Trim().Replace(" ", "", StringComparison.Ordinal).Replace("-", "", StringComparison.Ordinal);

            // Eight binary digits make one byte. A length that is not a multiple of eight is
            // padded with zeros on the left, so "101" becomes "00000101", which is 5. An empty
            // string gives an empty array.
            return trimmedBinaryString.FromStringToByteArray(2, 8);
        }
    }
}
