using ComGuruTerminal.Devices;
using ComGuruTerminal.Messages;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Terminal;
using ComGuruTerminal.VirtualDevices;
using Oblafen.Applications.ControlObjects.Device;
using Oblafen.DataTypes;
using Oblafen.Strings;

namespace ComGuruTerminal.Tests;

/// <summary>
/// Runs in the Log collection with the other tests that log through the shared LoggerFactory.
/// </summary>
[Collection("Log")]
public class DeviceManagerTests : DeviceTestKit
{
    private static string[] Incoming(DeviceManager manager)
        => manager.Messages.Where(m => m.Type == MessageType.Incoming).Select(m => m.Text).ToArray();

    [Fact]
    public void VirtualDeviceConnectsAndDisconnectsAndAFailedOpenBecomesAnErrorMessage()
    {
        var manager = NewManager();
        var statuses = new List<DeviceStatus>();
        manager.StatusChanged.Subscribe(statuses.Add);

        manager.ConnectDevice(Config("Virtual device", ComDeviceType.Virtual));
        Assert.True(manager.VirtualDeviceConnected);
        Assert.Equal("Virtual device", Com.LastConnectedDevice);
        manager.DisconnectDevice();
        Assert.False(manager.IsConnected);
        // Unlike the tracer, no status is delivered on subscribe; only real changes appear.
        Assert.Equal([DeviceStatus.Connected, DeviceStatus.Disconnected], statuses);

        // A port path that does not exist makes the open fail. No status change follows, and
        // exactly one Error message starting "Unable to connect" is added.
        manager.ConnectDevice(Config(Path.Combine(folder, "missing"), ComDeviceType.SerialPort));
        Assert.False(manager.IsConnected);
        Assert.Equal(2, statuses.Count);
        Assert.StartsWith("Unable to connect", Assert.Single(manager.Messages, m => m.Type == MessageType.Error).Text);
    }

    [Fact]
    public void BaudRatesAndTheDefaultChangedInTheSettingsReachTheListedDevices()
    {
        var manager = NewManager();
        manager.UploadEditedDevices([Config("a", ComDeviceType.SerialPort), Config("Virtual device", ComDeviceType.Virtual)]);

        // Changing the list or the default in the settings updates devices that are already
        // listed.
        Com.BaudRates = [9600, 250000];
        Assert.All(manager.AvailableDevices, device => Assert.Equal([9600, 250000], device.BaudRates));
        Assert.All(manager.AvailableDevices, device => Assert.Equal(9600, device.BaudRate));

        Com.DefaultBaudRate = 250000;
        Assert.All(manager.AvailableDevices, device => Assert.Equal(250000, device.BaudRate));
    }

    /// <summary>
    /// The ending stays in the line, shown in hex by the settings of the kit. Text after the last
    /// ending waits for the next burst: "cd" + "e\n" gives "cde[0A]". Under CRLF a lone LF does not
    /// end a line. With no ending, the test expects one line per burst.
    /// </summary>
    [Theory]
    [InlineData(DataEndings.LF, "ab\ncd", "e\n", "ab[0A]", "cde[0A]")]
    [InlineData(DataEndings.CR, "x\ry", "\r", "x[0D]", "y[0D]")]
    [InlineData(DataEndings.CRLF, "x\ny\r\nz\r", "\n", "x[0A]y[0D][0A]", "z[0D][0A]")]
    [InlineData(DataEndings.None, "a\tb", "c", "a[09]b", "c")]
    public void SerialLinesAreCutAtTheEndingAcrossBursts(DataEndings ending, string burst1, string burst2, string line1, string line2)
    {
        using var pty = new PtyPair(folder);
        var manager = NewManager();
        manager.ConnectDevice(Config(pty.A, ComDeviceType.SerialPort, ending));
        Assert.True(manager.IsConnected);

        pty.Write(burst1);
        // The second burst is sent only after the first line arrived, so the two bursts reach the
        // port separately.
        Until(() => Incoming(manager).Length == 1);
        pty.Write(burst2);
        Until(() => Incoming(manager).Length == 2);

        Assert.Equal([line1, line2], Incoming(manager));
        // Each message carries the port path as its Source.
        Assert.All(manager.Messages, m => Assert.Equal(pty.A, m.Source));
    }

    [Fact]
    public void SerialSendsTheTerminalCommandWithItsEndingAndTheHexTerminalBytes()
    {
        using var pty = new PtyPair(folder);
        var manager = NewManager();
        manager.ConnectDevice(Config(pty.A, ComDeviceType.SerialPort, DataEndings.CRLF));
        var terminal = new TestTerminal(manager, Settings<TerminalViewSettings>(s => new(s)),
            Settings<StringHistorySettings>(s => new(s)), Settings<FileExportSettings>(s => new(s)), Tracer);

        terminal.Command = "cmd";
        terminal.SendCommand.Execute(null);
        // The command goes out with the device's CRLF ending.
        Assert.Equal("cmd\r\n", pty.Read(5));

        manager.SendData("0x01 0x41 0xFF".ParseChars(), "HEX Terminal");
        Assert.Equal("\u0001A\u00FF\r\n", pty.Read(5));
        Assert.Equal(["cmd", "[01]A\u00FF"], manager.Messages.Where(m => m.Type == MessageType.Outgoing).Select(m => m.Text));
    }

    [Fact]
    public void AutoTraceWritesEveryMessageToTheNextIncrementalFileUntilSwitchedOff()
    {
        // With no earlier trace the counter is 0, so the file is Device_0.txt and the counter
        // moves to 1.
        Tracer.AutoTrace = true;
        var manager = NewManager();
        manager.ConnectDevice(Config("Virtual device", ComDeviceType.Virtual));
        manager.SendData("hello", "Terminal");
        manager.ReceiveData("world\n");
        Tracer.AutoTrace = false;
        // Sent after AutoTrace is switched off, so it must not reach the file: 4 lines in all.
        manager.SendData("unseen", "Terminal");

        var file = Assert.Single(Directory.GetFiles(Tracer.LastTraceFolderPath));
        Assert.Equal("Device_0.txt", Path.GetFileName(file));
        Assert.Equal(1, Tracer.LastTraceFileIncrement);
        // FileShare.ReadWrite, since the tracer may still hold the file open.
        using var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        var lines = reader.ReadToEnd().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.StartsWith("ComGuruTerminal - Trace", lines[0]);
        Assert.Equal("TimeStamp; Direction; Data;", lines[1]);
        Assert.EndsWith("; Outgoing; hello;", lines[2]);
        Assert.EndsWith("; Incoming; world[0A];", lines[3]);
        Assert.Equal(4, lines.Length);
    }

    [Fact]
    public void VirtualDeviceServiceAndTerminalReachEachOtherAsIncoming()
    {
        var manager = NewManager();
        manager.ConnectDevice(Config("Virtual device", ComDeviceType.Virtual));
        // Each side sees the other's sends as Incoming and logs its own as Outgoing.
        var service = new VirtualDeviceService(manager);
        var seen = new List<Message>();
        manager.Subscribe(seen.Add);

        service.SendData("ping", "Virtual Device");
        manager.SendData("pong", "Terminal");

        Assert.Equal([(MessageType.Incoming, "ping"), (MessageType.Outgoing, "pong")], seen.Select(m => (m.Type, m.Text)));
        Assert.Equal([(MessageType.Outgoing, "ping"), (MessageType.Incoming, "pong")], service.Messages.Select(m => (m.Type, m.Text)));
    }
}
