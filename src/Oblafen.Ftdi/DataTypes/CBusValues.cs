namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// The pin levels for CBUS pins 0 to 3, stored in bits 0 to 3 so they do not overlap the direction
/// nibble in CBusDirections.
/// </summary>
public struct CBusValues
{
	#region Fields

	private Value pin0Value;
	private Value pin1Value;
	private Value pin2Value;
	private Value pin3Value;

	#endregion Fields

	#region Constructors

	public CBusValues(Value pin0, Value pin1, Value pin2, Value pin3)
	{
		this.Pin0 = pin0;
		this.Pin1 = pin1;
		this.Pin2 = pin2;
		this.Pin3 = pin3;
	}

	#endregion Constructors

	#region Properties

	public Value Pin0 { readonly get => pin0Value; set => pin0Value = value; }

	public Value Pin1 { readonly get => pin1Value; set => pin1Value = value; }

	public Value Pin2 { readonly get => pin2Value; set => pin2Value = value; }

	public Value Pin3 { readonly get => pin3Value; set => pin3Value = value; }

	#endregion Properties

	#region Methods

	public static CBusValues AllHigh()
	{
		return new CBusValues(Value.High, Value.High, Value.High, Value.High);
	}

	public static CBusValues AllLow()
	{
		return new CBusValues(Value.Low, Value.Low, Value.Low, Value.Low);
	}

	/// <summary>
	/// Only bits 0 to 3 are read; for example 0x03 gives pins 0 and 1 set to Value 1 and pins 2 and
	/// 3 set to Value 0.
	/// </summary>
	public static CBusValues FromByte(byte values)
	{
		return new CBusValues((Value)(values & 1), (Value)((values >> 1) & 1), (Value)((values >> 2) & 1), (Value)((values >> 3) & 1));
	}

	public readonly byte ToByte()
	{
		// The high nibble stays zero, so the result can be ORed with CBusDirections.ToByte().
		return (byte)((byte)Pin0 | ((byte)Pin1 << 1) | ((byte)Pin2 << 2) | ((byte)Pin3 << 3));
	}

	#endregion Methods
}
