namespace Oblafen.Strings.Parsers
{
    /// <summary>
    /// Parser for Long.
    /// </summary>
    public static class LongParser
    {
        private static readonly NumericParser.TryParser<long>[] parsers = [
            TryBin,
            TryHex,
            TryDec
        ];

        /// <summary>
        /// Parses the input string data.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <returns>A long value.</returns>
        public static long Parse(string data, NumericParserOption option) =>
            NumericParser.NumericParse(data, option, parsers);

        /// <summary>
        /// Tries to parse the input string to a binary value as a Long.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Long value.</param>
        public static bool TryBin(string data, NumericParserOption option, out long value)
        {
            // 64 is the bit width of a long and is passed to the binary helper as its limit.
            if (NumericParser.TryGetBinTrimmedData(data, option, 64, out string result))
            {
                // Sixty-four digits starting with 1 give a negative result, so the top bit acts as
                // the sign.
                value = Convert.ToInt64(result, 2);
                return true;
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Tries to parse the input string to a decimal value as a Long.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Long value.</param>
        public static bool TryDec(string data, NumericParserOption option, out long value)
        {
            // Without the Decimal flag this reader always declines, so the other readers decide.
            if (!option.HasFlag(NumericParserOption.Decimal))
            {
                value = 0;
                return false;
            }

            // NumberStyles.Any allows surrounding whitespace, a sign, thousands separators and a
            // currency symbol. The invariant culture keeps the separators fixed. Values out of
            // range return false.
            return long.TryParse(data, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Tries to parse the input string to a hexadecimal value as a Long.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Long value.</param>
        public static bool TryHex(string data, NumericParserOption option, out long value)
        {
            if (NumericParser.TryGetHexTrimmedData(data, option, out string result))
            {
                // HexNumber reads the digits as a two's complement pattern, so "FFFFFFFFFFFFFFFF"
                // gives -1. No prefix or sign is allowed.
                return long.TryParse(result, System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            value = 0;
            return false;
        }
    }
}
