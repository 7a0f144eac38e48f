/*
 * Parses a short from binary, hexadecimal or decimal text, as the option flags allow. Parse hands
 * the parsers array to NumericParser.NumericParse, which returns the first parser that succeeds or
 * throws InvalidDataException.
 */
using System.Globalization;

namespace Oblafen.Strings.Parsers;

public static class ShortParser
{
    /// <summary>
    /// Prefixed forms are tried first, and decimal comes last.
    /// </summary>
    private static readonly NumericParser.TryParser<short>[] parsers =
    [
        TryBin,
        TryHex,
        TryDec
    ];

    public static short Parse(string data, NumericParserOption option)
    {
        return NumericParser.NumericParse(data, option, parsers);
    }

    public static bool TryBin(string data, NumericParserOption option, out short value)
    {
        // The digits are padded to 16. "0b101" gives 5, while "0b1000000000000000" sets the sign
        // bit and gives -32768.
        if (NumericParser.TryGetBinTrimmedData(data, option, 16, out string trimmedData))
        {
            // Characters other than 0 and 1 were already rejected by the helper.
            value = System.Convert.ToInt16(trimmedData, 2);
            return true;
        }
        value = 0;
        return false;
    }

    public static bool TryDec(string data, NumericParserOption option, out short value)
    {
        if (!option.HasFlag(NumericParserOption.Decimal))
        {
            value = 0;
            return false;
        }

        // Thousands separators pass under NumberStyles.Any, so "1,000" gives 1000. "40000"
        // overflows and returns false, and Parse then throws because this is the last parser.
        return short.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryHex(string data, NumericParserOption option, out short value)
    {
        if (NumericParser.TryGetHexTrimmedData(data, option, out string trimmedData))
        {
            // Hex digits are read as two's complement, so "0xFFFF" gives -1 and "0x7FFF" gives
            // 32767.
            return short.TryParse(trimmedData, NumberStyles.HexNumber, null, out value);
        }
        value = 0;
        return false;
    }

}
