namespace Oblafen.Strings.Parsers
{
    /// <summary>
    /// Parser for Byte.
    /// </summary>
    public static class ByteParser
    {
        /// <summary>
        /// This is the order of the attempts handed to NumericParse: binary, then hex, then
        /// decimal. Reordering it can change how a string valid in several bases, such as "10", is
        /// read.
        /// </summary>
        private static readonly NumericParser.TryParser<byte>[] parsers = [
            TryBin,
            TryHex,
            TryDec
        ];

        /// <summary>
        /// Parses the input string data.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <returns>A byte value.</returns>
        public static byte Parse(string data, NumericParserOption option) =>
            NumericParser.NumericParse(data, option, parsers);

        /// <summary>
        /// Tries to parse the input string to a binary value as a Byte.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Byte value.</param>
        public static bool TryBin(string data, NumericParserOption option, out byte value)
        {
            // 8 is the bit width of a byte and is passed to the binary helper as its limit.
            if (NumericParser.TryGetBinTrimmedData(data, option, 8, out string result))
            {
                // The helper passes only one to eight zeros and ones, so base 2 parsing cannot
                // fail here.
                value = Convert.ToByte(result, 2);
                return true;
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Tries to parse the input string to a decimal value as a Byte.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Byte value.</param>
        public static bool TryDec(string data, NumericParserOption option, out byte value)
        {
            // Without the Decimal flag this reader always declines, so the other readers decide.
            if (!option.HasFlag(NumericParserOption.Decimal))
            {
                value = 0;
                return false;
            }

            // NumberStyles.Any allows surrounding whitespace, a sign, thousands separators and a
            // currency symbol. The invariant culture keeps "1,000" meaning a thousand whatever the
            // locale. Values outside 0 to 255 return false instead of throwing.
            return byte.TryParse(data, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Tries to parse the input string to a hexadecimal value as a Byte.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Byte value.</param>
        public static bool TryHex(string data, NumericParserOption option, out byte value)
        {
            if (NumericParser.TryGetHexTrimmedData(data, option, out string result))
            {
                // HexNumber allows no prefix and no sign. Values above FF return false.
                return byte.TryParse(result, System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            value = 0;
            return false;
        }
    }
}
