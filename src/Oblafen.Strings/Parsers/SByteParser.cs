/*
 * Parses an sbyte from text in binary, hexadecimal or decimal notation, as the option flags allow.
 * Parse passes the parsers array to NumericParser.NumericParse. That method tries each parser in
 * order and returns the first success, or throws InvalidDataException if every parser fails.
 */
using System.Globalization;

namespace Oblafen.Strings.Parsers;

public static class SByteParser
{
    /// <summary>
    /// The "0b" and "0x" forms are tried before decimal. A plain decimal string fails both prefix
    /// checks and falls through to TryDec.
    /// </summary>
    private static readonly NumericParser.TryParser<sbyte>[] parsers =
    [
        TryBin,
        TryHex,
        TryDec
    ];

    public static sbyte Parse(string data, NumericParserOption option)
    {
        return NumericParser.NumericParse(data, option, parsers);
    }

    public static bool TryBin(string data, NumericParserOption option, out sbyte value)
    {
        // 8 is the bit count. "0b1" is padded to "00000001" and gives 1, while eight digits are
        // read as two's complement, so "0b11111111" gives -1.
        if (NumericParser.TryGetBinTrimmedData(data, option, 8, out string trimmedData))
        {
            // Non-binary digits were already rejected by the helper, so Convert cannot throw.
            value = System.Convert.ToSByte(trimmedData, 2);
            return true;
        }
        value = 0;
        return false;
    }

    public static bool TryDec(string data, NumericParserOption option, out sbyte value)
    {
        if (!option.HasFlag(NumericParserOption.Decimal))
        {
            value = 0;
            return false;
        }

        // NumberStyles.Any with the invariant culture accepts surrounding whitespace and a sign,
        // so " -128 " gives -128.
        return sbyte.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryHex(string data, NumericParserOption option, out sbyte value)
    {
        if (NumericParser.TryGetHexTrimmedData(data, option, out string trimmedData))
        {
            // HexNumber accepts no sign and reads the digits as two's complement, so "0xFF" gives
            // -1 and "0x100" overflows and returns false.
            return sbyte.TryParse(trimmedData, NumberStyles.HexNumber, null, out value);
        }
        value = 0;
        return false;
    }

}
