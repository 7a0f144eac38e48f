/*
 * Parses a uint from text written in binary with "0b", hexadecimal with "0x", or decimal. Parse
 * gives the parsers array to NumericParser.NumericParse, which tries them in order, returns the
 * first success and throws InvalidDataException when none succeeds.
 */
using System.Globalization;

namespace Oblafen.Strings.Parsers;

public static class UIntParser
{
    /// <summary>
    /// TryBin and TryHex only succeed on their prefix, so this order lets each notation reach its
    /// own parser.
    /// </summary>
    private static readonly NumericParser.TryParser<uint>[] parsers =
    [
        TryBin,
        TryHex,
        TryDec
    ];

    public static uint Parse(string data, NumericParserOption option)
    {
        return NumericParser.NumericParse(data, option, parsers);
    }

    /// <summary>
    /// With the Binary flag set, "0b" followed by 32 ones gives 4294967295. Without the flag this
    /// returns false and Parse moves on to TryHex.
    /// </summary>
    public static bool TryBin(string data, NumericParserOption option, out uint value)
    {
        // Up to 32 binary digits are accepted, and 33 or more return false.
        if (NumericParser.TryGetBinTrimmedData(data, option, 32, out string trimmedData))
        {
            // Any character other than 0 or 1 was already rejected by the helper.
            value = System.Convert.ToUInt32(trimmedData, 2);
            return true;
        }
        value = 0;
        return false;
    }

    public static bool TryDec(string data, NumericParserOption option, out uint value)
    {
        if (!option.HasFlag(NumericParserOption.Decimal))
        {
            value = 0;
            return false;
        }

        // NumberStyles.Any admits a leading plus sign, whitespace and separators, so " +1,024 "
        // gives 1024.
        return uint.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
    }

    public static bool TryHex(string data, NumericParserOption option, out uint value)
    {
        if (NumericParser.TryGetHexTrimmedData(data, option, out string trimmedData))
        {
            // Eight hex digits fit, so "0xFFFFFFFF" gives 4294967295. Nine significant digits
            // overflow and return false.
            return uint.TryParse(trimmedData, NumberStyles.HexNumber, null, out value);
        }
        value = 0;
        return false;
    }

}
