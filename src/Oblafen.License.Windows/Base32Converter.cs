namespace Oblafen.License.Windows;

/// <summary>
/// Class <c>Base32Converter</c> decodes RFC 4648 base32 text (alphabet A-Z, 2-7; '=' padding).
/// </summary>
public static class Base32Converter
{
    private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

    /// <summary>
    /// Method <c>FromString</c> decodes a base32 string; letter case and padding are ignored.
    /// </summary>
    /// <param name="input">The base32 text.</param>
    /// <exception cref="FormatException">Thrown for a character outside the base32 alphabet.</exception>
    /// <returns>The decoded bytes; trailing bits that do not fill a byte are dropped.</returns>
    public static byte[] FromString(string input)
    {
        string text = input.TrimEnd('=').ToUpperInvariant();
        byte[] result = new byte[text.Length * 5 / 8];
        int buffer = 0, bits = 0, index = 0;

        foreach (char c in text)
        {
            int value = Alphabet.IndexOf(c);
            if (value < 0)
            {
                throw new FormatException($"Invalid base32 character '{c}'.");
            }

            buffer = (buffer << 5) | value;
            bits += 5;
            if (bits >= 8)
            {
                bits -= 8;
                result[index++] = (byte)(buffer >> bits);
            }
        }

        return result;
    }
}
