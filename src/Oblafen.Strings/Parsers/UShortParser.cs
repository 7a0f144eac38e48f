/*
 * Parses a ushort from binary, hexadecimal or decimal text, as the option flags allow. Parse
 * passes the parsers array to NumericParser.NumericParse, which returns the first result that
 * succeeds or throws InvalidDataException once every parser has returned false.
 */
using System.Globalization;

namespace Oblafen.Strings.Parsers;

public static class UShortParser
{
    /// <summary>
    /// The binary and hexadecimal parsers only accept their own prefix, so decimal runs last as the
    /// fallback.
    /// </summary>
    private static readonly NumericParser.TryParser<ushort>[] parsers =
    [
        TryBin,
        TryHex,
        TryDec
    ];

    public static ushort Parse(string data, NumericParserOption option)
    {
        return NumericParser.NumericParse(data, option, parsers);
    }

    /// <summary>
    /// "0b" followed by sixteen ones gives 65535. "0b12" returns false because the helper rejects
    /// the digit 2.
    /// </summary>
    public static bool TryBin(string data, NumericParserOption option, out ushort value)
    {
        // Sixteen digits is the limit, so "0b" followed by seventeen digits returns false.
        if (NumericParser.TryGetBinTrimmedData(data, option, 16, out string trimmedData))
        {
            // Any character other than 0 or 1 was already rejected by the helper.
            value = System.Convert.ToUInt16(trimmedData, 2);
            return true;
        }
        value = 0;
        return false;
    }

    public static bool TryDec(string data, NumericParserOption option, out ushort value)
    {
        if (!option.HasFlag(NumericParserOption.Decimal))
        {
            value = 0;
            return false;
        }

        // The invariant culture reads "65,535" as 65535, while "65536" overflows and returns
        // false.
        return ushort.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryHex(string data, NumericParserOption option, out ushort value)
    {
        if (NumericParser.TryGetHexTrimmedData(data, option, out string trimmedData))
        {
            // HexNumber allows whitespace after the prefix, so "0x FF" gives 255. "0x10000"
            // overflows and returns false.
            return ushort.TryParse(trimmedData, NumberStyles.HexNumber, null, out value);
        }
        value = 0;
        return false;
    }

}
