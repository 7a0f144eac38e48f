using Oblafen.Metadata;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseMetadataTests
{
    /// <summary>
    /// "ghost" names no property and is skipped rather than throwing. Owner is null and comes out
    /// as the text "null".
    /// </summary>
    [Metadata("kind", "port")]
    [PropertyMetadata("speed", nameof(Speed))]
    [PropertyMetadata("owner", nameof(Owner))]
    [PropertyMetadata("ghost", "NoSuchProperty")]
    private sealed class Described
    {
        public int Speed { get; set; } = 9600;
        public string? Owner { get; set; }
    }

    /// <summary>
    /// The class attribute and the property attribute share the key "k", so reading them throws.
    /// </summary>
    [Metadata("k", "1")]
    [PropertyMetadata("k", nameof(Value))]
    private sealed class Clashing
    {
        public int Value => 2;
    }

    [Fact]
    public void AttributesAreReadWithLivePropertyValuesAndUnknownPropertiesSkipped()
    {
        // Values are read from the instance at call time: 115200, not the 9600 initializer.
        var obj = new Described { Speed = 115200 };
        Assert.Equal(new Dictionary<string, string> { ["kind"] = "port", ["speed"] = "115200", ["owner"] = "null" }, obj.GetAllMetadata());
    }

    [Fact]
    public void DuplicateAttributeKeysThrow() => Assert.Throws<ArgumentException>(() => new Clashing().GetAllMetadata());

    [Fact]
    public void ContainerKeepsStaticAndBoundKeysApartAndReadsBoundValuesLate()
    {
        var live = new System.Text.StringBuilder("a");
        // A second static value for "s" replaces the first. The bound "d" is read when asked, so
        // the later Append shows up as "ab".
        var container = new MetadataContainer().WithMetadata("s", "1").WithMetadata("s", "2").WithBoundMetadata("d", live);
        live.Append('b');

        Assert.Equal(new Dictionary<string, string> { ["s"] = "2", ["d"] = "ab" }, container.GetAllMetadata());
        Assert.True(container.TryGetMetadata("d", out string value));
        Assert.Equal("ab", value);
        Assert.False(container.TryGetMetadata("x", out _));
        // A key is either static or bound. Using it as the other kind throws.
        Assert.Throws<ArgumentException>(() => container.BoundMetadata("s", 1));
        Assert.Throws<ArgumentException>(() => container.AddMetadata("d", "1"));
    }
}
