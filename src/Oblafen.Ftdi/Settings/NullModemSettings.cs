/*
 * Four settings classes hold the line parameters for the serial port types named in their
 * summaries. NullModemSettings is the base and carries the baud rate, framing, flow control,
 * encoding and new-line text. NullModemWithCBusSettings adds default CBus directions and values,
 * SerialPortSettings adds default DTR and RTS states, and SerialPortWithCBusSettings adds both.
 * Each parameterless constructor fills in defaults and chains to the full constructor, which
 * passes the shared parameters up to the base. The null modem classes default to UTF-8, while the
 * serial port classes default to ASCII.
 */
using System.Text;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Settings
{
    /// <summary>
    /// Settings for a null modem connection of a <see cref="SerialPortModem"/>. 
    /// </summary>
    public partial class NullModemSettings : INullModemSettings
    {
        public uint BaudRate { get; set; }

        public DataBits DataBits { get; set; }

        public Encoding Encoding { get; set; }

        public FlowControl FlowControl { get; set; }

        public string NewLine { get; set; }

        public Parity Parity { get; set; }

        public StopBits StopBits { get; set; }

        /// <summary>
        /// The default of 19 is the ASCII DC3 code, which is conventionally used as XOFF.
        /// </summary>
        public byte XOff { get; set; }

        /// <summary>
        /// The default of 17 is the ASCII DC1 code, which is conventionally used as XON.
        /// </summary>
        public byte XOn { get; set; }

        /// <summary>
        /// The defaults are 9600 8N1 with no flow control, UTF-8 and a line feed as new line.
        /// </summary>
        public NullModemSettings() : this(
            9600,
            DataBits.Eight,
            Parity.None,
            StopBits.One,
            FlowControl.None,
            17,
            19,
            Encoding.UTF8,
            "\n")
        {
        }

        /// <summary>
        /// Every argument is stored as given, with no checks, so a null encoding or new line stays
        /// null.
        /// </summary>
        public NullModemSettings(uint baudRate, DataBits dataBits, Parity parity, StopBits stopBits,
            FlowControl flowControl, byte xOn, byte xOff, Encoding encoding, string newLine)
        {
            BaudRate = baudRate;
            DataBits = dataBits;
            Parity = parity;
            StopBits = stopBits;
            FlowControl = flowControl;
            XOn = xOn;
            XOff = xOff;
            Encoding = encoding;
            NewLine = newLine;
        }
    }

    /// <summary>
    /// Settings for a null modem connection of a <see cref="SerialPortWithCBus"/> including CBus settings. 
    /// </summary>
    public partial class NullModemWithCBusSettings : NullModemSettings, INullModemWithCBusSettings
    {
        public CBusDirections DefaultDirections { get; set; }

        public CBusValues DefaultValues { get; set; }

        /// <summary>
        /// The defaults are written out again instead of chaining to the base's parameterless
        /// constructor. A change to the base defaults therefore has to be made here too.
        /// </summary>
        public NullModemWithCBusSettings() : this(
         9600,
         DataBits.Eight,
         Parity.None,
         StopBits.One,
         FlowControl.None,
         17,
         19,
         Encoding.UTF8,
         "\n",
         CBusDirections.AllOutputs(),
         CBusValues.AllLow())
        {
        }

        /// <summary>
        /// The base constructor sets the shared line settings first, and then the two CBus defaults
        /// are stored.
        /// </summary>
        public NullModemWithCBusSettings(uint baudRate, DataBits dataBits, Parity parity, StopBits stopBits,
            FlowControl flowControl, byte xOn, byte xOff, Encoding encoding, string newLine,
            CBusDirections defaultDirections, CBusValues defaultValues)
            : base(baudRate, dataBits, parity, stopBits, flowControl, xOn, xOff, encoding, newLine)
        {
            DefaultDirections = defaultDirections;
            DefaultValues = defaultValues;
        }
    }

    /// <summary>
    /// Settings for a <see cref="SerialPortWithHandshakes"/>.
    /// </summary>
    public partial class SerialPortSettings : NullModemSettings, ISerialPortSettings
    {
        public bool DefaultDtrState { get; set; }

        public bool DefaultRtsState { get; set; }

        /// <summary>
        /// The defaults match the null modem defaults except that ASCII replaces UTF-8, and DTR and
        /// RTS both start cleared.
        /// </summary>
        public SerialPortSettings() : this(
             9600,
            DataBits.Eight,
            Parity.None,
            StopBits.One,
            FlowControl.None,
            17,
            19,
            Encoding.ASCII,
            "\n",
            false,
            false)
        {
        }

        public SerialPortSettings(uint baudRate, DataBits dataBits, Parity parity, StopBits stopBits,
            FlowControl flowControl, byte xOn, byte xOff, Encoding encoding, string newLine,
            bool defaultDtrState, bool defaultRtsState)
            : base(baudRate, dataBits, parity, stopBits, flowControl, xOn, xOff, encoding, newLine)
        {
            DefaultDtrState = defaultDtrState;
            DefaultRtsState = defaultRtsState;
        }
    }

    /// <summary>
    /// Settings for a <see cref="SerialPortWithHandshakesAndCBus"/> including CBus settings.
    /// </summary>
    public partial class SerialPortWithCBusSettings : SerialPortSettings, ISerialPortWithCBusSettings
    {
        /// <summary>
        /// These CBus properties are declared again here because this class derives from
        /// SerialPortSettings and not from NullModemWithCBusSettings, since a C# class can have
        /// only one base class.
        /// </summary>
        public CBusDirections DefaultDirections { get; set; }

        public CBusValues DefaultValues { get; set; }

        /// <summary>
        /// The defaults are 9600 8N1 with ASCII, DTR and RTS cleared, every CBus pin an output and
        /// every value low.
        /// </summary>
        public SerialPortWithCBusSettings() : this(
             9600,
            DataBits.Eight,
            Parity.None,
            StopBits.One,
            FlowControl.None,
            17,
            19,
            Encoding.ASCII,
            "\n",
            false,
            false,
            CBusDirections.AllOutputs(),
            CBusValues.AllLow())
        {
        }

        /// <summary>
        /// The arguments pass through two levels of constructors: DTR and RTS go to
        /// SerialPortSettings, which forwards the line settings to NullModemSettings.
        /// </summary>
        public SerialPortWithCBusSettings(uint baudRate, DataBits dataBits, Parity parity, StopBits stopBits,
            FlowControl flowControl, byte xOn, byte xOff, Encoding encoding, string newLine,
            bool defaultDtrState, bool defaultRtsState, CBusDirections defaultDirections, CBusValues defaultValues)
            : base(baudRate, dataBits, parity, stopBits, flowControl, xOn, xOff, encoding, newLine,
                defaultDtrState, defaultRtsState)
        {
            DefaultDirections = defaultDirections;
            DefaultValues = defaultValues;
        }
    }
}
