using System.Reactive.Subjects;
using System.Reflection;
using ComGuruTerminal.Dashboards;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Files;
using ComGuruTerminal.Messages;
using Oblafen.Applications.Json;
using Oblafen.Applications.Settings;
using TerminalCommons.Objects;

namespace ComGuruTerminal.Tests;

[Collection("Log")]
public class LineReaderAndDashboardTests
{
    public class Stub : DispatchProxy
    {
        /// <summary>
        /// Every call on the proxy goes through Handler. The default answers null.
        /// </summary>
        public Func<MethodInfo, object?[]?, object?> Handler = (_, _) => null;
        protected override object? Invoke(MethodInfo? method, object?[]? args) => Handler(method!, args);
    }

    private static T Create<T>(Func<MethodInfo, object?[]?, object?> handler)
    {
        // DispatchProxy needs T to be an interface and Stub to be a non-sealed class with a
        // parameterless constructor.
        T proxy = DispatchProxy.Create<T, Stub>();
        ((Stub)(object)proxy!).Handler = handler;
        return proxy;
    }

    [Fact]
    public void LineReaderNumbersLinesRefusesAnEmptyOneWhenAskedAndEndsWithEndOfStream()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, ["first", "", "third"]);
        try
        {
            // The constructor checks that the file exists, before any line is read.
            Assert.Throws<FileNotFoundException>(() => new LineReader(file + ".missing"));
            using var reader = new LineReader(file);
            // Before the first read the number is 0. Lines are numbered from 1.
            Assert.Equal(0, reader.ActualLine.LineNumber);
            Assert.Equal("first", reader.NextLine().Text);
            Assert.Throws<InvalidDataException>(() => reader.NextNonEmptyLine());
            Line third = reader.NextLine();
            Assert.Equal((3, "third"), (third.LineNumber, third.Text));
            Assert.Throws<EndOfStreamException>(() => reader.NextLine());
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void DashboardTilesTakeTheirNumberFromReceivedTextOnly()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        var received = new Subject<Message>();
        // Only Subscribe is answered, by handing the observer to the subject that stands for
        // received data.
        var deviceManager = Create<IDeviceManager>((m, a) => m.Name == "Subscribe" ? received.Subscribe((IObserver<Message>)a![0]!) : null);
        // Every settings member gets the same file path back.
        var settings = Create<ISettingsService<DashboardCollection>>((m, a) => Path.Combine(dir, "settings.json"));
        try
        {
            // Saving needs WPF types (the tiles' Visibility members), so only the feeding is tested.
            var dashboard = new DashboardCollection(deviceManager, new JsonService(), settings);
            dashboard.Add(new RegexDashBoardItem { Name = "T", RegexString = @"T=(\d+)" });

            received.OnNext(new Message("T=42", MessageType.Incoming, "device"));
            // Outgoing text matching the pattern must not change the tile, so 42 stays.
            received.OnNext(new Message("T=7", MessageType.Outgoing, "terminal"));
            Assert.Equal(42, dashboard[0].Value);
        }
        finally { Directory.Delete(dir, true); }
    }
}
