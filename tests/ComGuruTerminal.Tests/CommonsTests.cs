using TerminalCommons.Dashboard;
using TerminalCommons.Objects;

namespace ComGuruTerminal.Tests;

public class CommonsTests
{
    [Fact]
    public void NewRegexTileKeepsItsNumberPatternAndShowsTheMatchedNumber()
    {
        var item = new RegexDashBoardItem();

        item.TryDisplay("42");

        // The default pattern accepts non-negative integers without leading zeros.
        Assert.Equal("^(0|[1-9][0-9]*)$", item.RegexString);
        Assert.Equal(42, item.Value);
    }

    [Fact]
    public void ValueTextAndBulbStateFollowTheValueAndTheLabelIsEmptyForNaN()
    {
        // The first group is the captured number. 42 is mapped to the text "hot". A value change
        // also raises IsTrue and IsFalse, and a non-numeric capture gives NaN and an empty label.
        var item = new RegexDashBoardItem { RegexString = @"T=(\w+)" };
        item.Values.Add(new ValueDescriptor(42, "hot"));
        var raised = new List<string?>();
        item.PropertyChanged += (_, e) => raised.Add(e.PropertyName);

        item.TryDisplay("T=42");
        Assert.Equal("hot", item.ValueText);
        Assert.Contains(nameof(item.ValueText), raised);
        Assert.Contains("IsTrue", raised);
        Assert.Contains("IsFalse", raised);

        item.TryDisplay("T=abc");
        Assert.True(double.IsNaN(item.Value));
        Assert.Equal(string.Empty, item.ValueText);
    }
}
