/*
 * Eight pin directions packed as a value type, with conversions to and from a byte in which bit n
 * is pin n and a set bit means output. A default-constructed Mask has every pin as Input, the same
 * as AllInputs, because Input is zero.
 */
namespace Oblafen.Ftdi.DataTypes;

public struct Mask
{
  Direction pin0Direction;
  Direction pin1Direction; 
  Direction pin2Direction; 
  Direction pin3Direction; 
  Direction pin4Direction; 
  Direction pin5Direction; 
  Direction pin6Direction; 
  Direction pin7Direction;

  public Mask(Direction pin0, Direction pin1, Direction pin2, Direction pin3, Direction pin4, Direction pin5, Direction pin6, Direction pin7)
  {
    pin0Direction = pin0;
    pin1Direction = pin1;
    pin2Direction = pin2;
    pin3Direction = pin3;
    pin4Direction = pin4;
    pin5Direction = pin5;
    pin6Direction = pin6;
    pin7Direction = pin7;
  }

  public Direction Pin0 { readonly get => pin0Direction; set=>pin0Direction=value; }
  public Direction Pin1 { readonly get => pin1Direction; set=>pin1Direction=value; }
  public Direction Pin2 { readonly get => pin2Direction; set=>pin2Direction=value; }
  public Direction Pin3 { readonly get => pin3Direction; set=>pin3Direction=value; }
  public Direction Pin4 { readonly get => pin4Direction; set=>pin4Direction=value; }
  public Direction Pin5 { readonly get => pin5Direction; set=>pin5Direction=value; }
  public Direction Pin6 { readonly get => pin6Direction; set=>pin6Direction=value; }
  public Direction Pin7 { readonly get => pin7Direction; set=>pin7Direction=value; }

  public static Mask AllInputs() => new Mask(Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input);
  public static Mask AllOutputs() => new Mask(Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output);

  /// <summary>
  /// Takes bit n of the byte, shifts it down and masks it to 0 or 1, and casts it to a Direction
  /// for pin n; for example, 0x05 (0b0000_0101) gives outputs on Pin0 and Pin2 and inputs on the
  /// rest.
  /// </summary>
  public static Mask FromByte(byte mask) => new Mask(
    (Direction)(mask & 0x01), (Direction)((mask >> 1) & 0x01), (Direction)((mask >> 2) & 0x01), (Direction)((mask >> 3) & 0x01),
    (Direction)((mask >> 4) & 0x01), (Direction)((mask >> 5) & 0x01), (Direction)((mask >> 6) & 0x01), (Direction)((mask >> 7) & 0x01)
  );

  /// <summary>
  /// Rebuilds the byte by shifting each pin's 0 or 1 to its bit position and ORing the results, the
  /// inverse of FromByte; AllOutputs().ToByte() gives 0xFF, and FromByte(x).ToByte() returns x.
  /// </summary>
  public readonly byte ToByte() => (byte)((byte)Pin0 | ((byte)Pin1 << 1) | ((byte)Pin2 << 2) | ((byte)Pin3 << 3) | ((byte)Pin4 << 4) | ((byte)Pin5 << 5) | ((byte)Pin6 << 6) | ((byte)Pin7 << 7));
}
