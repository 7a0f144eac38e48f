using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Oblafen.Ftdi;
using Oblafen.Ftdi.DataTypes;
using Oblafen.Ftdi.Settings;
using Xunit;
using Ports = System.IO.Ports;

namespace ComGuruTerminal.Tests;

public class FtdiTests
{
    [Fact]
    public void DefaultSettingsUseXon17AndXoff19()
    {
        // All four settings types, with and without CBus, must agree on the same XOn/XOff
        // defaults.
        INullModemSettings[] all = [new NullModemSettings(), new NullModemWithCBusSettings(),
            new SerialPortSettings(), new SerialPortWithCBusSettings()];
        Assert.All(all, s => Assert.Equal((17, 19), (s.XOn, s.XOff)));
    }

    [Fact]
    public void ChainedSettingsConstructorCarriesEachArgument()
    {
        var dirs = new CBusDirections(Direction.Output, Direction.Input, Direction.Output, Direction.Input);
        var vals = CBusValues.AllHigh();
        // DTR true and RTS false differ on purpose, so a swap of those two arguments would fail
        // the check.
        var s = new SerialPortWithCBusSettings(115200, DataBits.Seven, Parity.Even, StopBits.Two, FlowControl.RtsCts,
            0x11, 0x13, Encoding.Latin1, "\r\n", true, false, dirs, vals);

        Assert.Equal((115200u, DataBits.Seven, Parity.Even, StopBits.Two, FlowControl.RtsCts, (byte)0x11, (byte)0x13),
            (s.BaudRate, s.DataBits, s.Parity, s.StopBits, s.FlowControl, s.XOn, s.XOff));
        Assert.Equal((Encoding.Latin1, "\r\n", true, false), (s.Encoding, s.NewLine, s.DefaultDtrState, s.DefaultRtsState));
        Assert.Equal((dirs, vals), (s.DefaultDirections, s.DefaultValues));
    }

    [Fact]
    public void HandshakeRoundTripsThroughFlowControl()
    {
        // Every Handshake member must survive the round trip, so no two of them may map to the
        // same FlowControl.
        foreach (var h in Enum.GetValues<Ports.Handshake>())
            Assert.Equal(h, h.ToFlowControl().ToHandshake());
        // The combined handshake has no member of its own; it is the two flags OR-ed together.
        Assert.Equal(FlowControl.RtsCts | FlowControl.XOnXOff, Ports.Handshake.RequestToSendXOnXOff.ToFlowControl());
    }

    [Fact]
    public void UnsupportedLineFormatsThrowAndOtherDataBitsBecomeEight()
    {
        // 1.5 stop bits and 5 data bits have no counterpart and throw rather than being rounded.
        Assert.Throws<NotSupportedException>(() => Ports.StopBits.OnePointFive.ToStopBits());
        Assert.Throws<NotSupportedException>(() => 5.ToDataBits());
        // A count other than 7, here 9, becomes Eight instead of throwing.
        Assert.Equal((DataBits.Seven, DataBits.Eight), (7.ToDataBits(), 9.ToDataBits()));
        Assert.Equal(Parity.Mark, Ports.Parity.Mark.ToParity());
    }

    [Fact]
    public void CBusNibblesCombineIntoOneMaskAndSplitBack()
    {
        var dirs = new CBusDirections(Direction.Output, Direction.Input, Direction.Output, Direction.Input);
        var vals = new CBusValues(Value.High, Value.High, Value.Low, Value.Low);
        // Directions Output, Input, Output, Input set bits 0 and 2 of the high nibble (0x50), and
        // levels High, High, Low, Low set bits 0 and 1 (0x03), so the mask is 0x53.
        byte mask = (byte)(dirs.ToByte() | vals.ToByte());

        // FT_SetBitMode in CBUS bit bang mode: directions in the high nibble, levels in the low one
        Assert.Equal(0x53, mask);
        // Each FromByte reads only its own nibble, so one mask splits back into both values.
        Assert.Equal((dirs, vals), (CBusDirections.FromByte(mask), CBusValues.FromByte(mask)));
    }

    [Fact]
    public void NativeDeviceInfoMatchesTheSixArgumentsOfFtGetDeviceInfoAndOpenExSends8BitText()
    {
        // FT_GetDeviceInfo(FT_HANDLE, FT_DEVICE*, LPDWORD id, PCHAR serial, PCHAR description, LPVOID dummy)
        Type[] deviceInfo = [typeof(FtdiHandle), typeof(uint).MakeByRefType(), typeof(uint).MakeByRefType(),
            typeof(byte[]), typeof(byte[]), typeof(nint)];
        // The x64 and x86 import classes must declare the same signatures. Their methods are
        // non-public, hence the binding flags.
        foreach (var natives in new[] { typeof(FtdiNativeMethodsX64), typeof(FtdiNativeMethodsX86) })
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Static;
            Assert.Equal(deviceInfo, natives.GetMethod("GetDeviceInfo", flags)!.GetParameters().Select(p => p.ParameterType));
            // UTF-8 marshalling passes the string as 8-bit bytes.
            Assert.Equal(StringMarshalling.Utf8,
                natives.GetMethod("OpenEx", flags)!.GetCustomAttribute<LibraryImportAttribute>()!.StringMarshalling);
        }
    }

    [Fact]
    public void LineErrorsAreReadFromTheSecondByteOfTheModemStatus()
    {
        // FT_GetModemStatus: CTS 0x10 (bit 0 of the low byte is reserved), framing error 0x08 << 8
        var status = (StatusFlags)0x0811;
        // 0x0811 sets only framing error in the high byte. The low byte 0x11 is CTS plus reserved
        // bit 0, which must not show up as a line error.
        var line = new LineStatus(status);

        Assert.Equal((true, false, false, false), (line.FramingError, line.BreakInterrupt, line.OverrunError, line.ParityError));
        Assert.True(new ModemStatus(status).CTS);
    }

    [Fact]
    public void NullPortReportsNoDeviceReadsFalseAndRefusesWrites()
    {
        var port = new NullSerialPortWithHandshakes();

        Assert.Equal(("No device connected", "0", false), (port.Info.Description, port.Info.SerialNumber, port.IsOpen));
        Assert.False(port.DtrEnable);
        // The null port answers reads with defaults but throws on every write, including the RTS
        // setter.
        Assert.Throws<NotImplementedException>(() => port.RtsEnable = true);
        Assert.Throws<NotImplementedException>(() => port.Write("x"));
        // A second Dispose must not throw.
        port.Dispose();
        port.Dispose();
    }
}
