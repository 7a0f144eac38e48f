namespace Oblafen.Strings
{
    /// <summary>
    /// Parsers for strings that represent numbers in multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemParsers
    {
        /// <summary>
        /// Trims the input string and returns the trimmed string and its numeral base.
        /// </summary>
        /// <param name="input">The input string containing a number in a given numeral base.</param>
        /// <param name="numericSystem">The expected numeral system for the input strings</param>
        /// <returns>A tuple containing two values: the input string after removing the numeral base prefix; and the numeral base.</returns>
        /// <exception cref="FormatException">Thrown if the input string is not in a recognized format.</exception>
        public static (string, int) GetTrimmedStringAndNumeralBase(this string input, NumeralSystem numericSystem)
        {
            // None is rejected first, because no branch below could match it.
            if (numericSystem == NumeralSystem.None)
            {
                throw new FormatException("No numeral system has been selected.");
            }

            // Prefixes are compared without regard to case, so "0X1f" and "0x1F" both read as base
            // 16. The input is not trimmed, so a prefix must start at index 0.
            if (numericSystem.HasFlag(NumeralSystem.Hexadecimal) && input.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return
                (
                    input[2..],
                    16
                );
            }
            else if (numericSystem.HasFlag(NumeralSystem.Binary) && input.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
            {
                return
                (
                    input[2..],
                    2
                );
            }
            else if (numericSystem.HasFlag(NumeralSystem.Octal) && input.StartsWith('0') && input.Length > 1)
            {
                // A leading zero with at least one more character is read as base 8 with the zero
                // removed, so "017" is 15. A lone "0" falls through to decimal.
                return
                (
                    input[1..],
                    8
                );
            }
            else if (numericSystem.HasFlag(NumeralSystem.Decimal))
            {
                // The remaining text goes on unchanged and unchecked. Bad digits only surface as a
                // FormatException from the Convert call made by the caller.
                return
                (
                    input,
                    10
                );
            }
            else
            {
                // This is reached only when the Decimal flag is absent and no enabled prefix
                // matched.
                throw new FormatException("The input string is not in a recognized format.");
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent bytes in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemByteParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing bytes.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing bytes.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '-', '_'];

        /// <summary>
        /// Converts the given number into a byte with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into a byte in base 10, from its base 2, 8 or 16 string representation</returns>
        public static byte ParseByte(this string input) => input.ParseByte(DefaultNumericSystem);

        /// <summary>
        /// Converts the given number into a byte with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into a byte in base 10, from its base 2, 8 or 16 string representation</returns>
        public static byte ParseByte(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // Values above 255, such as "0x100" or "256", throw an OverflowException. Bad digits
            // throw a FormatException.
            return Convert.ToByte(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given string into an array of byte with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into bytes in base 10, from their base 2, 8 or 16 string representation</returns>
        public static byte[] ParseBytes(this string input) => input.ParseBytes(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of byte with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into bytes in base 10, from their base 2, 8 or 16 string representation</returns>
        public static byte[] ParseBytes(this string input, char[] separators)
        {
            List<byte> output = [];

            // Split keeps empty entries, so "1,,2" or a trailing separator yields an empty
            // element. Parsing that element throws, and the whole call fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element is parsed with this class's DefaultNumericSystem.
                output.Add(data.ParseByte());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into a byte with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseByte(this string input, out byte output)
        {
            // Any exception, including overflow or a null input, is turned into false.
            try
            {
                output = input.ParseByte();
                return true;
            }
            catch
            {
                // On failure the output is 0. A successful parse of "0" also gives 0, so the
                // return value is the only signal.
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of byte with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseBytes(this string input, out byte[] output, char[] separators)
        {
            try
            {
                output = input.ParseBytes(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array and never a partial list, because the
                // whole list is parsed before it is assigned.
                output = [];
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of byte with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseBytes(this string input, out byte[] output) =>
            input.TryParseBytes(out output, DefaultSeparators);
    }

    /// <summary>
    /// Parsers for strings that represent chars in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemCharParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing chars.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing chars.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '-', '_'];

        /// <summary>
        /// Converts the given number into a char with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into a char in base 10, from its base 2, 8 or 16 string representation</returns>
        public static char ParseChar(this string input) => input.ParseChar(DefaultNumericSystem);

        /// <summary>
        /// Converts the given number into a char with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into a char in base 10, from its base 2, 8 or 16 string representation</returns>
        public static char ParseChar(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // The value is read as a 32-bit unsigned number and then narrowed in a checked
            // context, so a value above 0xFFFF, such as "0x10041", throws an OverflowException.
            return checked((char)Convert.ToUInt32(outputData, numeralSystemBase));
        }

        /// <summary>
        /// Converts the given string into an array of chars with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into chars in base 10, from their base 2, 8 or 16 string representation</returns>
        public static char[] ParseChars(this string input) => input.ParseChars(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of chars with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into chars in base 10, from their base 2, 8 or 16 string representation</returns>
        public static char[] ParseChars(this string input, char[] separators)
        {
            List<char> output = [];

            // Empty elements from adjacent separators throw, which makes the whole call fail.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseChar());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into a char with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseChar(this string input, out char output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseChar();
                return true;
            }
            catch
            {
                // On failure the output is '\0', the same as a successful parse of "0".
                output = '\0';
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of chars with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseChars(this string input, out char[] output) =>
            input.TryParseChars(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of chars with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseChars(this string input, out char[] output, char[] separators)
        {
            try
            {
                output = input.ParseChars(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent ushorts in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemUshortParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing ushorts.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing ushorts.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '-', '_'];

        /// <summary>
        /// Converts the given number into an ushort with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into an ushort in base 10, from its base 2, 8 or 16 string representation</returns>
        public static ushort ParseUShort(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // Accepts 0 to 65535. Larger values throw an OverflowException, and so does a minus
            // sign in a non-decimal base.
            return Convert.ToUInt16(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into an ushort with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into an ushort in base 10, from its base 2, 8 or 16 string representation</returns>
        public static ushort ParseUShort(this string input) => input.ParseUShort(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of ushorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into ushorts in base 10, from their base 2, 8 or 16 string representation</returns>
        public static ushort[] ParseUShorts(this string input) => input.ParseUShorts(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of ushorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into ushorts in base 10, from their base 2, 8 or 16 string representation</returns>
        public static ushort[] ParseUShorts(this string input, char[] separators)
        {
            List<ushort> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseUShort());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into an ushort with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUShort(this string input, out ushort output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseUShort();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of ushorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUShorts(this string input, out ushort[] output) =>
            input.TryParseUShorts(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of ushorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUShorts(this string input, out ushort[] output, char[] separators)
        {
            try
            {
                output = input.ParseUShorts(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent shorts in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemShortParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing shorts.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing shorts.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '_'];

        /// <summary>
        /// Converts the given number into a short with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into a short in base 10, from its base 2, 8 or 16 string representation</returns>
        public static short ParseShort(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // Decimal input must lie between -32768 and 32767. In base 2, 8 or 16, Convert reads
            // the digits as a 16-bit two's complement pattern, so "0xFFFF" gives -1 and "0x8000"
            // gives -32768.
            return Convert.ToInt16(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into a short with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into a short in base 10, from its base 2, 8 or 16 string representation</returns>
        public static short ParseShort(this string input) => input.ParseShort(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of shorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into shorts in base 10, from their base 2, 8 or 16 string representation</returns>
        public static short[] ParseShorts(this string input) => input.ParseShorts(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of shorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into shorts in base 10, from their base 2, 8 or 16 string representation</returns>
        public static short[] ParseShorts(this string input, char[] separators)
        {
            List<short> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseShort());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into a short with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseShort(this string input, out short output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseShort();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of shorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseShorts(this string input, out short[] output) =>
            input.TryParseShorts(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of shorts with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseShorts(this string input, out short[] output, char[] separators)
        {
            try
            {
                output = input.ParseShorts(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent uints in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemUIntParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing uints.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing uints.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '-', '_'];

        /// <summary>
        /// Converts the given number into an uint with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into an uint in base 10, from its base 2, 8 or 16 string representation</returns>
        public static uint ParseUInt(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // Accepts 0 to 4294967295. Larger values throw an OverflowException.
            return Convert.ToUInt32(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into an uint with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into an uint in base 10, from its base 2, 8 or 16 string representation</returns>
        public static uint ParseUInt(this string input) => input.ParseUInt(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of uints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into uints in base 10, from their base 2, 8 or 16 string representation</returns>
        public static uint[] ParseUInts(this string input) => input.ParseUInts(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of uints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into uints in base 10, from their base 2, 8 or 16 string representation</returns>
        public static uint[] ParseUInts(this string input, char[] separators)
        {
            List<uint> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseUInt());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into an uint with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUInt(this string input, out uint output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseUInt();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of uints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUInts(this string input, out uint[] output) =>
            input.TryParseUInts(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of uints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseUInts(this string input, out uint[] output, char[] separators)
        {
            try
            {
                output = input.ParseUInts(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent ints in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemIntParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing ints.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing ints.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '_'];

        /// <summary>
        /// Converts the given number into an int with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into an int in base 10, from its base 2, 8 or 16 string representation</returns>
        public static int ParseInt(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // In base 2, 8 or 16 the digits are read as a 32-bit two's complement pattern, so
            // "0xFFFFFFFF" gives -1. Decimal input keeps its sign and must fit the int range.
            return Convert.ToInt32(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into an int with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into an int in base 10, from its base 2, 8 or 16 string representation</returns>
        public static int ParseInt(this string input) => input.ParseInt(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of ints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into ints in base 10, from their base 2, 8 or 16 string representation</returns>
        public static int[] ParseInts(this string input) => input.ParseInts(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of ints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into ints in base 10, from their base 2, 8 or 16 string representation</returns>
        public static int[] ParseInts(this string input, char[] separators)
        {
            List<int> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseInt());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into an int with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseInt(this string input, out int output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseInt();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of ints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseInts(this string input, out int[] output) =>
            input.TryParseInts(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of ints with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseInts(this string input, out int[] output, char[] separators)
        {
            try
            {
                output = input.ParseInts(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent ulongs in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemULongParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing ulongs.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing ulongs.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '-', '_'];

        /// <summary>
        /// Converts the given number into a ulong with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into a ulong in base 10, from its base 2, 8 or 16 string representation</returns>
        public static ulong ParseULong(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // Accepts 0 to 18446744073709551615. Larger values throw an OverflowException.
            return Convert.ToUInt64(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into a ulong with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into a ulong in base 10, from its base 2, 8 or 16 string representation</returns>
        public static ulong ParseULong(this string input) => input.ParseULong(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of ulongs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into ulongs in base 10, from their base 2, 8 or 16 string representation</returns>
        public static ulong[] ParseULongs(this string input) => input.ParseULongs(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of ulongs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into ulongs in base 10, from their base 2, 8 or 16 string representation</returns>
        public static ulong[] ParseULongs(this string input, char[] separators)
        {
            List<ulong> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseULong());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into a ulong with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseULong(this string input, out ulong output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseULong();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of ulongs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseULongs(this string input, out ulong[] output) =>
            input.TryParseULongs(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of ulongs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseULongs(this string input, out ulong[] output, char[] separators)
        {
            try
            {
                output = input.ParseULongs(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }

    /// <summary>
    /// Parsers for strings that represent longs in a multiple numeral bases.
    /// </summary>
    public static class MultipleNumeralSystemLongParsers
    {
        /// <summary>
        /// Gets or sets the default numeral system to use when parsing longs.
        /// </summary>
        public static NumeralSystem DefaultNumericSystem { get; set; } = NumeralSystem.All;

        /// <summary>
        /// Gets or sets the default separator characters to use when parsing longs.
        /// </summary>
        public static char[] DefaultSeparators { get; set; } = [' ', ',', '|', ';', '_'];

        /// <summary>
        /// Converts the given number into an long with the specified base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <param name="numericSystem">The expected base of the number</param>
        /// <returns>The number converted into a long in base 10, from its base 2, 8 or 16 string representation</returns>
        public static long ParseLong(this string input, NumeralSystem numericSystem)
        {
            (string outputData, int numeralSystemBase) = input.GetTrimmedStringAndNumeralBase(numericSystem);

            // In base 2, 8 or 16 the digits are read as a 64-bit two's complement pattern, so
            // "0xFFFFFFFFFFFFFFFF" gives -1.
            return Convert.ToInt64(outputData, numeralSystemBase);
        }

        /// <summary>
        /// Converts the given number into an long with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>The number converted into a long in base 10, from its base 2, 8 or 16 string representation</returns>
        public static long ParseLong(this string input) => input.ParseLong(DefaultNumericSystem);

        /// <summary>
        /// Converts the given string into an array of longs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>An array of numbers converted into longs in base 10, from their base 2, 8 or 16 string representation</returns>
        public static long[] ParseLongs(this string input) => input.ParseLongs(DefaultSeparators);

        /// <summary>
        /// Converts the given string into an array of longs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>An array of numbers converted into longs in base 10, from their base 2, 8 or 16 string representation</returns>
        public static long[] ParseLongs(this string input, char[] separators)
        {
            List<long> output = [];

            // Empty elements from adjacent or trailing separators throw, so the whole list fails.
            string[] arrayStringData = input.Split([.. separators]);

            foreach (string data in arrayStringData)
            {
                // Each element uses this class's DefaultNumericSystem.
                output.Add(data.ParseLong());
            }

            return [.. output];
        }

        /// <summary>
        /// Tries to convert the given string into a long with the default base
        /// </summary>
        /// <param name="input">The number represented as a string</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseLong(this string input, out long output)
        {
            // Every exception maps to false.
            try
            {
                output = input.ParseLong();
                return true;
            }
            catch
            {
                // On failure the output is 0, the same as a successful parse of "0".
                output = 0L;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the given string into an array of longs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseLongs(this string input, out long[] output) =>
            input.TryParseLongs(out output, DefaultSeparators);

        /// <summary>
        /// Tries to convert the given string into an array of longs with the specified base
        /// </summary>
        /// <param name="input">The numbers represented as a string, separated by a set of given characters</param>
        /// <param name="separators">The characters used to split the <paramref name="input"/> into a collection of numbers</param>
        /// <returns>A boolean indicating if the parsing operation has succeeded or not</returns>
        public static bool TryParseLongs(this string input, out long[] output, char[] separators)
        {
            try
            {
                output = input.ParseLongs(separators);
                return true;
            }
            catch
            {
                // On failure the output is an empty array, with no partial results.
                output = [];
                return false;
            }
        }
    }
}
