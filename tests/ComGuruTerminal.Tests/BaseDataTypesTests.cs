using Oblafen.DataTypes;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseDataTypesTests
{
    /// <summary>
    /// An undefined value such as 9 maps to no characters, the same as None.
    /// </summary>
    [Theory]
    [InlineData(DataEndings.None, "")]
    [InlineData(DataEndings.CR, "\r")]
    [InlineData(DataEndings.LF, "\n")]
    [InlineData(DataEndings.CRLF, "\r\n")]
    [InlineData((DataEndings)9, "")]
    public void EachEndingMapsToItsCharacters(DataEndings ending, string expected)
    {
        Assert.Equal(expected, ending.GetEnding());
        Assert.Equal("ab" + expected, new string("ab".ToCharArray().AppendDataEnding(ending)));
    }

    [Fact]
    public void NoEndingReturnsTheSameArray()
    {
        char[] data = ['a'];
        // With no ending the input array itself is returned, not a copy.
        Assert.Same(data, data.AppendDataEnding(DataEndings.None));
    }
}
