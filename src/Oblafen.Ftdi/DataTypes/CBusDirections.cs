namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// The direction nibble for CBUS pins 0 to 3; it pairs with CBusValues, which uses the low nibble.
/// </summary>
public struct CBusDirections
{
	#region Fields

	private Direction pin0Direction;
	private Direction pin1Direction;
	private Direction pin2Direction;
	private Direction pin3Direction;

	#endregion Fields

	#region Constructors

	public CBusDirections(Direction pin0, Direction pin1, Direction pin2, Direction pin3)
	{
		this.Pin0 = pin0;
		this.Pin1 = pin1;
		this.Pin2 = pin2;
		this.Pin3 = pin3;
	}

	#endregion Constructors

	#region Properties

	public Direction Pin0 { readonly get => pin0Direction; set => pin0Direction = value; }

	public Direction Pin1 { readonly get => pin1Direction; set => pin1Direction = value; }

	public Direction Pin2 { readonly get => pin2Direction; set => pin2Direction = value; }

	public Direction Pin3 { readonly get => pin3Direction; set => pin3Direction = value; }

	#endregion Properties

	#region Methods

	public static CBusDirections AllInputs()
	{
		return new CBusDirections(Direction.Input, Direction.Input, Direction.Input, Direction.Input);
	}

	public static CBusDirections AllOutputs()
	{
		return new CBusDirections(Direction.Output, Direction.Output, Direction.Output, Direction.Output);
	}

	/// <summary>
	/// Only bits 4 to 7 are read and bits 0 to 3 are ignored; for example 0b0101_0000 gives pins 0
	/// and 2 set to whatever Direction value 1 is.
	/// </summary>
	public static CBusDirections FromByte(byte directions)
	{
		return new CBusDirections((Direction)((directions >> 4) & 1), (Direction)((directions >> 5) & 1), (Direction)((directions >> 6) & 1), (Direction)((directions >> 7) & 1));
	}

	/// <summary>
	/// Writes only the high nibble, as FT_SetBitMode reads the CBUS directions there, so ORing with
	/// CBusValues.ToByte() gives the full mask byte, for example 0xF0 | 0x03.
	/// </summary>
	public readonly byte ToByte()
	{
		// This assumes each Direction value is 0 or 1; any other value would spill into the
		// neighbouring bits.
		return (byte)(((byte)Pin0 << 4) | ((byte)Pin1 << 5) | ((byte)Pin2 << 6) | ((byte)Pin3 << 7));
	}

	#endregion Methods
}
