using System.Collections.Specialized;
using Oblafen.Collections;
using Xunit;

namespace ComGuruTerminal.Tests;

public class BaseCollectionsTests
{
    private sealed record Named(string Name) : IName;

    /// <summary>
    /// COM2 appears twice, so a lookup by it hits the duplicate case.
    /// </summary>
    private static readonly Named[] ports = [new("COM1"), new("COM2"), new("COM2")];

    /// <summary>
    /// Empty names, duplicates and missing names each fail with a different exception type.
    /// </summary>
    [Theory]
    [InlineData("", typeof(ArgumentException))]
    [InlineData("COM2", typeof(InvalidOperationException))]
    [InlineData("COM9", typeof(CollectionException))]
    public void GetINamedRejectsEmptyDuplicateAndMissingNames(string name, Type expected)
        => Assert.Throws(expected, () => ports.GetINamedWithAdditionalInfo(name, " Plug it in."));

    [Fact]
    public void GetINamedFindsByNameAndNamesTheCollectionWhenMissing()
    {
        Assert.Same(ports[0], ports.GetINamed(new Named("COM1")));
        // The expected text names "ports" and appends the extra info verbatim.
        Assert.Equal("Can not find object \"COM9\" in \"ports\". Plug it in.",
            Assert.Throws<CollectionException>(() => ports.GetINamedWithAdditionalInfo("COM9", " Plug it in.")).Message);
        Assert.Null(ports.GetINamedOrNull("COM9"));
    }

    [Fact]
    public void FirstOrMatchingFallsBackToFirstAndRejectsEmpty()
    {
        Assert.Equal(3, new[] { 1, 3, 5 }.FirstOrMatching(x => x > 2));
        Assert.Equal(1, new[] { 1, 3, 5 }.FirstOrMatching(x => x > 9));
        Assert.Throws<CollectionException>(() => Array.Empty<int>().FirstOrMatching(x => true));
    }

    /// <summary>
    /// "axbx": the first x at index 1 becomes n and the second x is dropped. With no match, n is
    /// appended at the old count.
    /// </summary>
    [Theory]
    [InlineData("axbx", "anb", 1)]
    [InlineData("ax", "an", 1)]
    [InlineData("ab", "abn", 2)]
    public void ReplaceOrAddPutsTheItemAtTheFirstMatchAndDropsOtherMatches(string start, string expected, int index)
    {
        var list = new LockedList<char>(start);
        Assert.Equal(index, list.ReplaceOrAdd(c => c == 'x', 'n'));
        Assert.Equal(expected, new string(list.ToArray()));
    }

    [Fact]
    public void LockedListEnumeratesASnapshotWhileItIsChanged()
    {
        var list = new LockedList<int>([1, 2]);
        // Enumeration runs over a snapshot, so the adds neither extend the loop nor throw.
        foreach (int item in list) list.Add(item + 2);
        Assert.Equal([1, 2, 3, 4], list);
    }

    [Fact]
    public void FixedSizedQueueAnnouncesAddThenTrimsOldest()
    {
        // Built from two items, the queue holds two, so adding "c" drops "a".
        var queue = new FixedSizedQueue<string>(["a", "b"]);
        var events = new List<string>();
        queue.CollectionChanged += (_, e) => events.Add($"{e.Action}:{(e.NewItems ?? e.OldItems)![0]}");
        queue.Enqueue("c");
        Assert.Equal(["Add:c", "Remove:a"], events);
        Assert.Equal(["b", "c"], queue);
    }

    [Fact]
    public void ObjectCacheSharesInstancesAndReleasesAtLastHandle()
    {
        var released = new List<string>();
        var cache = new ObjectCache<string>(released.Add);
        // new string makes a distinct instance, so Assert.Same tests cache reuse rather than
        // string interning.
        string first = cache.GetOrCreate(() => new string('p', 1), s => s == "p");
        Assert.Same(first, cache.GetOrCreate(() => throw new Exception("not reused"), s => s == "p"));
        // Two GetOrCreate calls gave two handles, so only the second release fires the callback.
        cache.Release(first);
        Assert.Empty(released);
        cache.Release(s => s == "p");
        Assert.Equal(["p"], released);
        Assert.False(cache.TryGet(s => s == "p", out _));
    }
}
