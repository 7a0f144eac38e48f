/*
 * Maps serial-port settings between System.IO.Ports enums and this library's own Parity, StopBits,
 * FlowControl and DataBits in both directions. Unqualified names here resolve to this namespace's
 * enums, which is why every System.IO.Ports type is written in full. Most methods fall back to a
 * default for an unknown value: None for parity and handshake, One for stop bits, Eight or 8 for
 * data bits. Only settings with a named unsupported case, 5 or 6 data bits and None or 1.5 stop
 * bits, throw NotSupportedException.
 */
using System.IO.Ports;

namespace Oblafen.Ftdi.DataTypes;

public static class EnumConversionExtensions
{
	#region Methods

	/// <summary>
	/// An out-of-range value, such as (System.IO.Ports.Parity)9, maps to Parity.None and does not
	/// throw.
	/// </summary>
	public static Parity ToParity(this System.IO.Ports.Parity parity)
	{
		return parity switch
		{
			System.IO.Ports.Parity.None => Parity.None,
			System.IO.Ports.Parity.Odd => Parity.Odd,
			System.IO.Ports.Parity.Even => Parity.Even,
			System.IO.Ports.Parity.Mark => Parity.Mark,
			System.IO.Ports.Parity.Space => Parity.Space,
			_ => Parity.None,
		};
	}

	public static System.IO.Ports.Parity ToParity(this Parity parity)
	{
		return parity switch
		{
			Parity.None => System.IO.Ports.Parity.None,
			Parity.Odd => System.IO.Ports.Parity.Odd,
			Parity.Even => System.IO.Ports.Parity.Even,
			Parity.Mark => System.IO.Ports.Parity.Mark,
			Parity.Space => System.IO.Ports.Parity.Space,
			_ => System.IO.Ports.Parity.None
		};
	}

	public static StopBits ToStopBits(this System.IO.Ports.StopBits stopBits)
	{
		// The two unsupported cases throw, while any other unnamed value quietly becomes
		// StopBits.One.
		return stopBits switch
		{
			System.IO.Ports.StopBits.None => throw new NotSupportedException("FTDI device does not support None stop bits."),
			System.IO.Ports.StopBits.One => StopBits.One,
			System.IO.Ports.StopBits.Two => StopBits.Two,
			System.IO.Ports.StopBits.OnePointFive => throw new NotSupportedException("FTDI device does not support 1.5 stop bits."),
			_ => StopBits.One,
		};
	}

	public static System.IO.Ports.StopBits ToStopBits(this StopBits stopBits)
	{
		return stopBits switch
		{
			StopBits.One => System.IO.Ports.StopBits.One,
			StopBits.Two => System.IO.Ports.StopBits.Two,
			_ => System.IO.Ports.StopBits.One
		};
	}

	public static FlowControl ToFlowControl(this System.IO.Ports.Handshake handshake)
	{
		return handshake switch
		{
			System.IO.Ports.Handshake.RequestToSendXOnXOff => FlowControl.RtsCts | FlowControl.XOnXOff,
			System.IO.Ports.Handshake.RequestToSend => FlowControl.RtsCts,
			System.IO.Ports.Handshake.XOnXOff => FlowControl.XOnXOff,
			_ => FlowControl.None,
		};
	}

	/// <summary>
	/// Only the exact values RtsCts, XOnXOff or both together match; None and any other flag mix
	/// become Handshake.None. So RequestToSendXOnXOff survives a round trip through ToFlowControl
	/// and back.
	/// </summary>
	public static System.IO.Ports.Handshake ToHandshake(this FlowControl flowControl)
	{
		return flowControl switch
		{
			FlowControl.RtsCts => System.IO.Ports.Handshake.RequestToSend,
			FlowControl.XOnXOff => System.IO.Ports.Handshake.XOnXOff,
			FlowControl flag when flag == (FlowControl.RtsCts | FlowControl.XOnXOff) => System.IO.Ports.Handshake.RequestToSendXOnXOff,
			_ => System.IO.Ports.Handshake.None
		};
	}

	/// <summary>
	/// Any int other than 5, 6 or 7, including 8, 0 or 9, becomes DataBits.Eight.
	/// </summary>
	public static DataBits ToDataBits(this int dataBits)
	{
		return dataBits switch
		{
			5 => throw new NotSupportedException("FTDI device does not support 5 data bits."),
			6 => throw new NotSupportedException("FTDI device does not support 6 data bits."),
			7 => DataBits.Seven,
			_ => DataBits.Eight,
		};
	}

	public static int ToDataBits(this DataBits dataBits)
	{
		return dataBits switch
		{
			DataBits.Seven => 7,
			DataBits.Eight => 8,
			_ => 8
		};
	}

	#endregion Methods
}
