namespace Oblafen.Strings
{
    /// <summary>
    /// Converter from a string of numbers in a given numeral system, to a byte array
    /// </summary>
    public static class NumericConverter
    {
        /// <summary>
        /// Converts the input string into an array of bytes.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        /// <param name="numeralSystemBase">The numeral system base.</param>
        /// <param name="charactersPerByte">The number of characters per byte.</param>
        /// <returns>An array of bytes.</returns>
        public static byte[] FromStringToByteArray(this string inputString, int numeralSystemBase, int charactersPerByte)
        {
            // The pad is (charactersPerByte - length % charactersPerByte) % charactersPerByte.
            // With a length of 3 and two characters per byte this adds one zero. The outer modulo
            // stops a length of 4 from gaining a full extra group of 2.
            var paddedString = inputString.PadLeft(inputString.Length + ((charactersPerByte - inputString.Length % charactersPerByte) % charactersPerByte), '0');
            // After padding, the length is an exact multiple of charactersPerByte, so this
            // division leaves no remainder.
            byte[] byteArray = new byte[paddedString.Length / charactersPerByte];

            for (int i = 0; i < paddedString.Length; i += charactersPerByte)
            {
                // Each chunk is parsed on its own. A character that is not a digit of the base
                // throws a FormatException, and the whole conversion stops.
                byteArray[i / charactersPerByte] = Convert.ToByte(paddedString.Substring(i, charactersPerByte), numeralSystemBase);
            }

            return byteArray;
        }

        /// <summary>
        /// Converts an array of bytes into a string.
        /// </summary>
        /// <param name="byteArray">The array of bytes to convert.</param>
        /// <param name="numeralSystemBase">The numeral system base to use for the conversion.</param>
        /// <param name="charactersPerByte">The number of characters per byte.</param>
        /// <param name="separator">The separator to use between the strings.</param>
        /// <returns>A string representing the array of bytes.</returns>
        public static string ToString(this byte[] byteArray, int numeralSystemBase, int charactersPerByte, string separator = "") =>
            string.Join(separator, byteArray.Select(b => Convert.ToString(b, numeralSystemBase).PadLeft(charactersPerByte, '0')));

        /// <summary>
        /// Converts the value of a byte to a string representation in the given numeral base.
        /// </summary>
        /// <param name="value">The byte value to convert.</param>
        /// <param name="numeralSystemBase">The numeral system base to use for the conversion.</param>
        /// <param name="charactersPerByte">The number of characters to use.</param>
        /// <returns>A string representation of the byte value.</returns>
        public static string ToString(this byte value, int numeralSystemBase, int charactersPerByte) =>
            Convert.ToString(value, numeralSystemBase).PadLeft(charactersPerByte, '0');
    }
}
