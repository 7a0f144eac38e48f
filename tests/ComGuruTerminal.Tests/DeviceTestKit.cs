using System.Diagnostics;
using System.IO.Ports;
using ComGuruTerminal.Devices;
using ComGuruTerminal.Settings;
using ComGuruTerminal.Tracers;
using Oblafen.Applications;
using Oblafen.Applications.Files;
using Oblafen.Applications.Settings;
using Oblafen.Applications.UsbNotifying;
using Oblafen.DataTypes;
using Oblafen.Usb.Notifier;

namespace ComGuruTerminal.Tests;

/// <summary>The program's settings in a temp folder, and a DeviceManager over them.</summary>
public class DeviceTestKit : IDisposable
{
    /// <summary>
    /// Both settings files live in the temp folder, so tests only read and write settings there.
    /// </summary>
    private sealed class TempAppInfo(string folder) : DummyAppInfo
    {
        public override string DefaultSettingsPath => Path.Combine(folder, "DefaultSettings.json");
        public override string UserSettingsPath => Path.Combine(folder, "Settings.json");
    }

    private sealed class NoUsb : IUsbNotifyingService
    {
        /// <summary>
        /// Never raises USB events.
        /// </summary>
        public IDisposable Subscribe(IObserver<UsbEventArgs> observer) => System.Reactive.Disposables.Disposable.Empty;
        public void Dispose() { }
    }

    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly TempAppInfo appInfo;

    public DeviceTestKit()
    {
        appInfo = new TempAppInfo(folder);
        // Written before any settings object is built over these paths.
        File.WriteAllText(appInfo.DefaultSettingsPath, "{}");
        Tracer = Settings<TracerSettings>(s => new(s));
        // Traces go under the temp folder and are deleted with it.
        Tracer.LastTraceFolderPath = Path.Combine(folder, "traces");
        Com = Settings<ComGuruSettings>(s => new(s, new FileService()));
        // Hexadecimal view makes unprintable characters appear as "[0A]" and similar in message
        // text, which the device tests assert.
        Com.UnprintableCharRepresentation = Oblafen.Strings.UnprintableCharacterView.Hexadecimal;
    }

    protected ComGuruSettings Com { get; }
    protected TracerSettings Tracer { get; }

    /// <summary>
    /// Each call gets its own SettingsService over the same files.
    /// </summary>
    protected T Settings<T>(Func<SettingsService<T>, T> create) where T : class
        => create(new SettingsService<T>(appInfo, new JsonSettingService()));

    protected DeviceManager NewManager() => new(Com, new TracerService(Tracer), new NoUsb());

    protected static ComDeviceConfiguration Config(string name, ComDeviceType type, DataEndings ending = DataEndings.LF)
        => new(name, type, [9600], 9600) { DataEnding = ending };

    /// <summary>
    /// Polls every 20 ms for up to 5 s. The final check turns a timeout into a failure instead of a
    /// silent pass.
    /// </summary>
    protected static void Until(Func<bool> condition)
    {
        var watch = Stopwatch.StartNew();
        while (!condition() && watch.ElapsedMilliseconds < 5000) Thread.Sleep(20);
        Assert.True(condition(), "timed out");
    }

    public virtual void Dispose()
    {
        // An IOException, such as a file still held open, does not fail the test; the folder may
        // then stay behind.
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}

/// <summary>A pseudo-terminal pair made by socat: the program opens A, the test talks through B.</summary>
public sealed class PtyPair : IDisposable
{
    private readonly Process socat;

    public PtyPair(string folder)
    {
        A = Path.Combine(folder, "a");
        string b = Path.Combine(folder, "b");
        // socat links two pseudo-terminals to the paths A and b. raw and echo=0 pass bytes
        // unchanged and send nothing back. The verbose stderr is redirected and read
        // asynchronously, so a full pipe cannot stall socat.
        socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={A} pty,raw,echo=0,link={b}")
            { RedirectStandardError = true })!;
        socat.BeginErrorReadLine();
        var watch = Stopwatch.StartNew();
        while (!(File.Exists(A) && File.Exists(b)) && watch.ElapsedMilliseconds < 5000) Thread.Sleep(20);
        // Latin1 maps each character to one byte from 0 to 255. ReadTimeout makes Read throw after
        // 3 s instead of hanging.
        B = new SerialPort(b) { ReadTimeout = 3000, Encoding = System.Text.Encoding.Latin1 };
        B.Open();
    }

    public string A { get; }
    public SerialPort B { get; }

    public void Write(string text) => B.Write(text);

    /// <summary>Reads what arrives at B until count characters are there.</summary>
    public string Read(int count)
    {
        var text = "";
        while (text.Length < count) text += (char)B.ReadChar();
        return text;
    }

    public void Dispose()
    {
        // The port is closed before socat is stopped.
        B.Close();
        socat.Kill();
        socat.WaitForExit();
    }
}
