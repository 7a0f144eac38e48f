using System.Text;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Terminal;
using Oblafen.Applications.Terminals;

namespace ComGuruTerminal.Tests;

/// <summary>The text terminal as ComTerminalViewModel builds it, without its WPF parts.</summary>
internal sealed class TestTerminal(IDeviceManager devices, TerminalViewSettings view, StringHistorySettings history,
    FileExportSettings export, TracerSettings tracer)
    : TerminalViewModel<Message>(devices, view, new CommandHistoryWithSetting(history))
{
    /// <summary>
    /// The "Terminal" source is what the history test filters the device messages by.
    /// </summary>
    protected override void DefaultCommand() => devices.SendData(Command, "Terminal");

    protected override string TraceLine(Message message) => MessageHelper.TraceLine(message, tracer.MetadataOptions, tracer.DataFormat);

    protected override string Header() => new StringBuilder()
        .AppendDeviceInfo(devices, export.AppendDeviceInfo)
        .AppendWorkstationInfo(export.AppendComputerInfo)
        .AppendStartMessage(Messages, export.AppendStartMessage)
        .ToString();

    protected override string Footer() => new StringBuilder()
        .AppendEndMessage(Messages, export.AppendEndMessage)
        .AppendMessageStatisticsBasedOnSourceName(Messages, export.AppendStatistic)
        .AppendMessageStatisticsBasedOnType(Messages, export.AppendStatistic)
        .ToString();
}

/// <summary>
/// Tests in one xUnit collection never run in parallel with each other.
/// </summary>
[Collection("Log")]
public class TerminalJobTests : DeviceTestKit
{
    private readonly DeviceManager manager;
    private readonly TerminalViewSettings view;
    private readonly FileExportSettings export;
    private readonly TestTerminal terminal;

    public TerminalJobTests()
    {
        manager = NewManager();
        manager.ConnectDevice(Config("Virtual device", ComDeviceType.Virtual));
        view = Settings<TerminalViewSettings>(s => new(s));
        export = Settings<FileExportSettings>(s => new(s));
        terminal = new TestTerminal(manager, view, Settings<StringHistorySettings>(s => new(s)), export, Tracer);
    }

    private void Send(params string[] commands)
    {
        foreach (var command in commands)
        {
            terminal.Command = command;
            terminal.SendCommand.Execute(null);
        }
    }

    [Fact]
    public void SentCommandsGoToTheDeviceAndIntoAHistoryKeptInItsSettings()
    {
        // The history keeps "a", "b", "c": the repeated "b" and the empty command are sent to the
        // device but not stored.
        Send("a", "b", "b", "", "c");

        Assert.Equal("", terminal.Command);
        Assert.Equal(["a", "b", "b", "", "c"], manager.Messages.Where(m => m.Source == "Terminal").Select(m => m.Text));
        var walked = new List<string>();
        // Four steps over three entries: going up stops at the oldest, and going down past the
        // newest yields an empty command.
        for (int i = 0; i < 4; i++) { terminal.HistoryUp(); walked.Add(terminal.Command); }
        for (int i = 0; i < 4; i++) { terminal.HistoryDown(); walked.Add(terminal.Command); }
        Assert.Equal(["c", "b", "a", "a", "b", "c", "", ""], walked);
        Assert.Equal(["a", "b", "c"], Settings<StringHistorySettings>(s => new(s)).History);
    }

    [Fact]
    public void TerminalShowsTheLastMessagesInTheSetOrderAndClearEmptiesIt()
    {
        // Setting 2 reads back as 4, so four of the five received messages are shown.
        view.DisplayedMessages = 2;
        Assert.Equal(4, view.DisplayedMessages);
        foreach (var text in new[] { "1", "2", "3", "4", "5" }) manager.ReceiveData(text);

        Assert.Equal(["2", "3", "4", "5"], terminal.TerminalMessages.Select(m => m.Text));
        view.SortOrder = SortOrder.NewestOnTop;
        Assert.Equal(["5", "4", "3", "2"], terminal.TerminalMessages.Select(m => m.Text));
        Assert.Equal(SortOrder.NewestOnTop, Settings<TerminalViewSettings>(s => new(s)).SortOrder);

        manager.ClearMessages();
        Assert.Empty(terminal.Messages);
        Assert.Empty(terminal.TerminalMessages);
    }

    [Fact]
    public void SaveWhileMessagesArriveFromAnotherThreadWritesOneWholeSnapshot()
    {
        // With only the direction as metadata, each message line starts with "Incoming" or
        // "Outgoing".
        Tracer.MetadataOptions = MetadataOptions.Direction;
        export.AppendStatistic = true;
        string path = Path.Combine(folder, "out.txt");
        // Messages "0\n" to "19999\n" arrive on a pool thread while the test thread saves over and
        // over.
        var feeder = Task.Run(() => Enumerable.Range(0, 20000).ToList().ForEach(i => manager.ReceiveData($"{i}\n")));
        // Saving starts only once data is flowing, so saves overlap with arrival.
        Until(() => manager.Messages.Count > 0);
        // At least one save runs even if the feeder has already finished.
        do
        {
            terminal.Save(path);
            var text = File.ReadAllText(path);
            var lines = text.Split(Environment.NewLine).Where(line => line.StartsWith("Incoming")).ToArray();
            // Each save must hold an unbroken run 0..n-1, traced as "Incoming; i[0A];", so no
            // message is lost or reordered.
            Assert.Equal(Enumerable.Range(0, lines.Length).Select(i => $"Incoming; {i}[0A];"), lines);
            // The statistic in the footer must count the same n messages as the body, so header,
            // body and footer come from one snapshot.
            Assert.Contains($"\tType: Incoming, Count: {lines.Length}", text);
        } while (!feeder.IsCompleted);
        feeder.Wait();
    }

    [Fact]
    public void SaveWritesTheMessagesFramedByTheSectionsSwitchedOn()
    {
        Tracer.MetadataOptions = MetadataOptions.Direction;
        Send("hi");
        manager.ReceiveData("yo\n");
        string path = Path.Combine(folder, "out.txt");

        terminal.Save(path);
        // With every section switched off, the file holds only the message lines.
        Assert.Equal("Outgoing; hi;" + Environment.NewLine + "Incoming; yo[0A];" + Environment.NewLine, File.ReadAllText(path));

        export.AppendDeviceInfo = export.AppendComputerInfo = export.AppendStartMessage = true;
        export.AppendEndMessage = export.AppendStatistic = true;
        terminal.Save(path);
        var text = File.ReadAllText(path);
        string[] order = ["Device Information:", "\tType: Virtual device", "Workstation Information:", "Log started at",
            "Outgoing; hi;", "Incoming; yo[0A];", "Log ended at", "\tSource: Terminal, Count: 1",
            "\tSource: Virtual device, Count: 1", "\tType: Incoming, Count: 1"];
        // Every marker must be found and appear in ascending position: header sections, then
        // messages, then footer sections.
        var at = order.Select(s => text.IndexOf(s, StringComparison.Ordinal)).ToArray();
        Assert.DoesNotContain(-1, at);
        Assert.Equal(at.Order(), at);
    }
}
