namespace Oblafen.Strings.Parsers
{
    /// <summary>
    /// Parser for Int.
    /// </summary>
    public static class IntParser
    {
        private static readonly NumericParser.TryParser<int>[] parsers = [
            TryBin,
            TryHex,
            TryDec
        ];

        /// <summary>
        /// Parses the input string data.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <returns>An int value.</returns>
        public static int Parse(string data, NumericParserOption option) =>
            NumericParser.NumericParse(data, option, parsers);

        /// <summary>
        /// Tries to parse the input string to a binary value as a Int.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Int value.</param>
        public static bool TryBin(string data, NumericParserOption option, out int value)
        {
            // 32 is the bit width of an int and is passed to the binary helper as its limit.
            if (NumericParser.TryGetBinTrimmedData(data, option, 32, out string result))
            {
                // Thirty-two digits starting with 1 give a negative result, so the top bit acts as
                // the sign.
                value = Convert.ToInt32(result, 2);
                return true;
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Tries to parse the input string to a decimal value as a Int.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Int value.</param>
        public static bool TryDec(string data, NumericParserOption option, out int value)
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
            return int.TryParse(data, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Tries to parse the input string to a hexadecimal value as a Int.
        /// </summary>
        /// <param name="data">The input string.</param>
        /// <param name="option">The numeric parser option.</param>
        /// <param name="value">The parsed Int value.</param>
        public static bool TryHex(string data, NumericParserOption option, out int value)
        {
            if (NumericParser.TryGetHexTrimmedData(data, option, out string result))
            {
                // HexNumber reads the digits as a two's complement pattern, so "FFFFFFFF" gives
                // -1. No prefix or sign is allowed.
                return int.TryParse(result, System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            value = 0;
            return false;
        }
    }
}
