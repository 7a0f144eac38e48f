/*
 * Parses a ulong from binary, hexadecimal or decimal text, as the option flags allow. Parse gives
 * the parsers array to NumericParser.NumericParse, which tries each one in turn and throws
 * InvalidDataException if all three fail.
 */
using System.Globalization;

namespace Oblafen.Strings.Parsers;

public static class ULongParser
{
    /// <summary>
    /// Prefix-based parsers run before decimal, which handles unprefixed text.
    /// </summary>
    private static readonly NumericParser.TryParser<ulong>[] parsers =
    [
        TryBin,
        TryHex,
        TryDec
    ];

    public static ulong Parse(string data, NumericParserOption option)
    {
        return NumericParser.NumericParse(data, option, parsers);
    }

    /// <summary>
    /// The helper pads to 64 digits, so "0b10" gives 2. A bare "0b" with no digits returns false.
    /// </summary>
    public static bool TryBin(string data, NumericParserOption option, out ulong value)
    {
        // Up to 64 binary digits are accepted, and longer input returns false.
        if (NumericParser.TryGetBinTrimmedData(data, option, 64, out string trimmedData))
        {
            // Invalid binary digits were already rejected by the helper.
            value = System.Convert.ToUInt64(trimmedData, 2);
            return true;
        }
        value = 0;
        return false;
    }

    public static bool TryDec(string data, NumericParserOption option, out ulong value)
    {
        if (!option.HasFlag(NumericParserOption.Decimal))
        {
            value = 0;
            return false;
        }

        // Plain digits still need the Decimal flag. With only Hexadecimal set, "10" fails in all
        // three parsers and Parse throws.
        return ulong.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryHex(string data, NumericParserOption option, out ulong value)
    {
        if (NumericParser.TryGetHexTrimmedData(data, option, out string trimmedData))
        {
            // Sixteen hex digits reach the maximum, so "0xFFFFFFFFFFFFFFFF" gives
            // 18446744073709551615.
            return ulong.TryParse(trimmedData, NumberStyles.HexNumber, null, out value);
        }
        value = 0;
        return false;
    }

}
