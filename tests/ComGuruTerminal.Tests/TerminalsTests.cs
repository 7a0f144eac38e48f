using Oblafen.Applications.Terminals;

namespace ComGuruTerminal.Tests;

public class TerminalsTests
{
    private sealed class ViewSettings : IMessageViewSettings
    {
        /// <summary>
        /// Two messages, newest first, so the view of "a", "b", "c" is "c", "b".
        /// </summary>
        public int DisplayedMessages { get; set; } = 2;
        public bool ShowTimestamp { get; set; }
        public SortOrder SortOrder { get; set; } = SortOrder.NewestOnTop;
    }

    [Fact]
    public void ContainerShowsTheLastMessagesOfItsCollectionInTheSetOrderAndStopsFollowingWhenDisposed()
    {
        var settings = new ViewSettings();
        var collection = new MessageCollection<StringMessage>();
        var container = new StringMessageContainer(collection, settings);
        int raised = 0;
        container.PropertyChanged += (_, e) => raised += e.PropertyName == nameof(container.TerminalMessages) ? 1 : 0;

        foreach (var text in new[] { "a", "b", "c" }) collection.Add(new StringMessage(text));

        Assert.Equal(["a", "b", "c"], container.Messages.Select(m => m.Text));
        Assert.Equal(["c", "b"], container.TerminalMessages.Select(m => m.Text));
        // One TerminalMessages notification per added message.
        Assert.Equal(3, raised);

        // After Dispose no notifications follow, but TerminalMessages still reflects the
        // collection and settings when read.
        container.Dispose();
        collection.Add(new StringMessage("d"));
        settings.SortOrder = SortOrder.OldestOnTop;

        Assert.Equal(3, raised);
        Assert.Equal(["c", "d"], container.TerminalMessages.Select(m => m.Text));
    }
}
