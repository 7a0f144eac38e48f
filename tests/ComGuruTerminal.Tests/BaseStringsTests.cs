using System.IO;
using System.Text;
using Oblafen.Strings;
using Oblafen.Strings.Parsers;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseStringsTests
{
    /// <summary>
    /// A leading 0 means octal only when Octal is enabled; under Decimal "017" is 17. An uppercase
    /// "0X" is accepted. "0xFFFFFFFF" is taken as the 32 bits of a signed int and gives -1, not an
    /// overflow.
    /// </summary>
    [Theory]
    [InlineData("0b101", NumeralSystem.Binary, 5)]
    [InlineData("017", NumeralSystem.Octal, 15)]
    [InlineData("017", NumeralSystem.Decimal, 17)]
    [InlineData("0", NumeralSystem.All, 0)]
    [InlineData("0X1f", NumeralSystem.Hexadecimal, 31)]
    [InlineData("0xFFFFFFFF", NumeralSystem.All, -1)]
    public void ParseIntReadsThePrefixOfEachEnabledSystem(string input, NumeralSystem system, int expected)
        => Assert.Equal(expected, input.ParseInt(system));

    /// <summary>
    /// Rejected are a prefix whose system is off, None enabling nothing, a digit outside the base,
    /// a trailing letter and a blank.
    /// </summary>
    [Theory]
    [InlineData("017", NumeralSystem.Binary)]
    [InlineData("12", NumeralSystem.None)]
    [InlineData("0b102", NumeralSystem.Binary)]
    [InlineData("0x1G", NumeralSystem.Hexadecimal)]
    [InlineData("1z", NumeralSystem.Decimal)]
    [InlineData(" ", NumeralSystem.Decimal)]
    public void ParseIntRejectsUnreadableInputWithFormatException(string input, NumeralSystem system)
        => Assert.Throws<FormatException>(() => input.ParseInt(system));

    /// <summary>
    /// No digits at all throws ArgumentOutOfRangeException rather than FormatException. Callers
    /// catching only FormatException will not see these.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData("0x")]
    public void ParseIntOfNoDigitsThrowsOutOfRange(string input)
        => Assert.Throws<ArgumentOutOfRangeException>(() => input.ParseInt(NumeralSystem.All));

    [Fact]
    public void ParseBytesSplitsMixedSystemsAndTryFailsWholeOnEmptyElement()
    {
        // Spaces, commas and semicolons all separate elements, and the systems can mix: 0x0A=10,
        // 017=15, 0b11=3.
        Assert.Equal([10, 15, 3, 9], "0x0A 017,0b11;9".ParseBytes());
        Assert.Throws<OverflowException>(() => "256".ParseByte());
        // One empty element fails the whole parse. The output is empty, not a partial [1].
        Assert.False("1,,2".TryParseBytes(out byte[] bytes));
        Assert.Empty(bytes);
    }

    /// <summary>
    /// This parser chain also wraps 32 binary ones to -1. Under Decimal, a comma is read as a
    /// thousands separator.
    /// </summary>
    [Theory]
    [InlineData("0b11111111111111111111111111111111", NumericParserOption.Binary, -1)]
    [InlineData("0x1F", NumericParserOption.DecadicOrHexadecimal, 31)]
    [InlineData("1,000", NumericParserOption.Decimal, 1000)]
    public void NumericParserChainReadsEnabledFormats(string input, NumericParserOption option, int expected)
        => Assert.Equal(expected, IntParser.Parse(input, option));

    /// <summary>
    /// ByteParser throws InvalidDataException both when no enabled format matches and when there
    /// are more binary digits than a byte holds.
    /// </summary>
    [Theory]
    [InlineData("12", NumericParserOption.Hexadecimal, typeof(InvalidDataException))]
    [InlineData("0x1F", NumericParserOption.Decimal, typeof(InvalidDataException))]
    [InlineData("0b111111111", NumericParserOption.Binary, typeof(InvalidDataException))]
    public void NumericParserRejectsUnmatchedOrTooLongInput(string input, NumericParserOption option, Type expected)
        => Assert.Throws(expected, () => ByteParser.Parse(input, option));

    [Fact]
    public void EmptyAndWhiteSpaceGuardsDifferOnBlankStrings()
    {
        // The message carries the given name. A single space passes ThrowIfEmpty; only
        // ThrowIfWhiteSpace rejects it.
        Assert.Equal("String port cannot be empty", Assert.Throws<EmptyStringException>(() => "".ThrowIfEmpty("port")).Message);
        " ".ThrowIfEmpty();
        Assert.Throws<WhiteSpaceStringException>(() => " ".ThrowIfWhiteSpace());
    }

    /// <summary>
    /// None appends nothing. The hexadecimal view is two uppercase digits in brackets.
    /// </summary>
    [Theory]
    [InlineData(UnprintableCharacterView.None, 13, "")]
    [InlineData(UnprintableCharacterView.Abbreviated, 13, "[CR]")]
    [InlineData(UnprintableCharacterView.Hexadecimal, 13, "[0D]")]
    [InlineData(UnprintableCharacterView.FullDescription, 13, "[CarriageReturn]")]
    [InlineData(UnprintableCharacterView.Abbreviated, 127, "[DEL]")]
    [InlineData(UnprintableCharacterView.FullDescription, 127, "[Delete]")]
    [InlineData(UnprintableCharacterView.Hexadecimal, 127, "[7F]")]
    public void UnprintableAsciiAppendsTheChosenView(UnprintableCharacterView view, int code, string expected)
        => Assert.Equal(expected, new StringBuilder().UnprintableASCII(view, code).ToString());

    [Fact]
    public void HexAndBinaryStringsConvertWithPaddingAndSeparators()
    {
        // Surrounding spaces and "-" are ignored. An odd digit count is padded with a leading
        // zero: "ABC" becomes 0x0A, 0xBC. Binary groups shorter than 8 bits are read as they
        // stand: "101" is 5.
        Assert.Equal(new byte[] { 0x0A, 0xBC }, " 0a-BC ".FromHexadecimalStringToByteArray());
        Assert.Equal(new byte[] { 0x0A, 0xBC }, "ABC".FromHexadecimalStringToByteArray());
        Assert.Equal(new byte[] { 5, 255 }, "101 1111-1111".FromBinaryStringToByteArray());
        Assert.Equal("0A BC", new byte[] { 0x0A, 0xBC }.ToHexadecimalString(" "));
        // The binary form is always padded to 8 digits after the prefix.
        Assert.Equal("0b00000101", ((byte)5).ToBinaryStringWithPrefix());
    }

    [Fact]
    public void RemoveDiacriticsKeepsBaseLetters() => Assert.Equal("Creme brulee", "Crème brûlée".RemoveDiacritics());
}
