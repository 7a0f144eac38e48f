using System;

namespace Oblafen.Strings.Parsers;

/// <summary>
/// Static helpers shared by the per-type parsers: a fixed-order chain of try-parsers plus prefix
/// stripping for binary and hexadecimal input.
/// </summary>
public static class NumericParser
{
    public delegate bool TryParser<T>(string data, NumericParserOption option, out T value);

    /// <summary>
    /// The first parser that succeeds wins, so array order sets precedence; if none succeed,
    /// including an empty array, InvalidDataException is thrown.
    /// </summary>
    public static T NumericParse<T>(string data, NumericParserOption option, TryParser<T>[] tryParsers)
    {
        foreach (TryParser<T> p in tryParsers)
        {
            if (p(data, option, out T result))
            {
                return result;
            }
        }

        throw new System.IO.InvalidDataException($"Cannot parse {data} as {typeof(T).Name} with option {option}.");
    }

    public static bool TryGetBinTrimmedData(string data, NumericParserOption option, int totalLength, out string trimmedData)
    {
        if (option.HasFlag(NumericParserOption.Binary) && data.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
        {
            // Only the prefix is removed.
            trimmedData = data[2..];

            // No digits, digits other than 0 and 1, or more digits than the type's bit count are
            // rejected here rather than left to Convert.
            if (trimmedData.Length == 0 || trimmedData.Length > totalLength || trimmedData.Trim('0', '1').Length != 0)
            {
                trimmedData = string.Empty;
                return false;
            }

            // Padding to the full width makes a leading 1 act as the sign bit for signed types.
            trimmedData = trimmedData.PadLeft(totalLength, '0');
            return true;
        }

        trimmedData = string.Empty;
        return false;
    }


    public static bool TryGetHexTrimmedData(string data, NumericParserOption option, out string trimmedData)
    {
        if (option.HasFlag(NumericParserOption.Hexadecimal) && data.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        {
            // As with binary, only the prefix is removed.
            trimmedData = data[2..];
            return true;
        }

        trimmedData = string.Empty;
        return false;
    }
}
