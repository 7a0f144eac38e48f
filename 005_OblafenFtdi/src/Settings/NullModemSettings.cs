using System.Text;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Settings
{
    /// <summary>
    /// Settings for a null modem connection of an <see cref="SerialPortFtdi"/>. 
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

        public byte XOff { get; set; }

        public byte XOn { get; set; }

        /// <summary>
        /// XOff 19 is passed before XOn 17 in this argument list. The serial-port constructors
        /// below pass 17 before 19, so the order of the chained constructor's parameters decides
        /// which byte ends up in XOn and which in XOff.
        /// </summary>
        public NullModemSettings() : this(
            9600,
            DataBits.Eight,
            Parity.None,
            StopBits.One,
            FlowControl.None,
            19,
            17,
            Encoding.UTF8,
            "\n")
        {
        }
    }

    /// <summary>
    /// Settings for a null modem connection of an <see cref="SerialPortFtdi"/> including CBus settings. 
    /// </summary>
    public partial class NullModemWithCBusSettings : NullModemSettings, INullModemWithCBusSettings
    {
        public CBusDirections DefaultDirections { get; set; }

        public CBusValues DefaultValues { get; set; }

        /// <summary>
        /// The defaults match NullModemSettings, plus CBus pins that start as all outputs driven
        /// low.
        /// </summary>
        public NullModemWithCBusSettings() : this(
         9600,
         DataBits.Eight,
         Parity.None,
         StopBits.One,
         FlowControl.None,
         19,
         17,
         Encoding.UTF8,
         "\n",
         CBusDirections.AllOutputs(),
         CBusValues.AllLow())
        {
        }
    }

    /// <summary>
    /// Settings for an <see cref="SerialPortFtdi"/>.
    /// </summary>
    public partial class SerialPortSettings : NullModemSettings, ISerialPortSettings
    {
        public bool DefaultDtrState { get; set; }

        public bool DefaultRtsState { get; set; }

        /// <summary>
        /// The defaults are 9600 8N1 with no flow control and ASCII encoding. DTR and RTS start
        /// cleared.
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
    }

    /// <summary>
    /// Settings for an <see cref="SerialPortFtdi"/> including CBus settings.
    /// </summary>
    public partial class SerialPortWithCBusSettings : SerialPortSettings, ISerialPortWithCBusSettings
    {
        public CBusDirections DefaultDirections { get; set; }

        public CBusValues DefaultValues { get; set; }

        /// <summary>
        /// These are the same defaults as SerialPortSettings, with CBus pins starting as all
        /// outputs driven low.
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
    }
}
