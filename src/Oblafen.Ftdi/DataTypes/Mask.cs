namespace Oblafen.Ftdi.DataTypes;

/// <summary>
/// Eight pin directions for one byte-wide port, where Pin0 maps to bit 0 and Pin7 to bit 7.
/// </summary>
public struct Mask
{
  Direction da;
  Direction db; 
  Direction dc; 
  Direction dd; 
  Direction de; 
  Direction df; 
  Direction dg; 
  Direction dh;

  public Mask(Direction pin0, Direction pin1, Direction pin2, Direction pin3, Direction pin4, Direction pin5, Direction pin6, Direction pin7)
  {
    da = pin0;
    db = pin1;
    dc = pin2;
    dd = pin3;
    de = pin4;
    df = pin5;
    dg = pin6;
    dh = pin7;
  }

  public Direction Pin0 { readonly get => da; set=>da=value; }
  public Direction Pin1 { readonly get => db; set=>db=value; }
  public Direction Pin2 { readonly get => dc; set=>dc=value; }
  public Direction Pin3 { readonly get => dd; set=>dd=value; }
  public Direction Pin4 { readonly get => de; set=>de=value; }
  public Direction Pin5 { readonly get => df; set=>df=value; }
  public Direction Pin6 { readonly get => dg; set=>dg=value; }
  public Direction Pin7 { readonly get => dh; set=>dh=value; }

  public static Mask AllInputs() => new Mask(Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input, Direction.Input);
  public static Mask AllOutputs() => new Mask(Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output, Direction.Output);

  /// <summary>
  /// Each bit becomes one pin, where a set bit means Output and a clear bit means Input. For
  /// example, 0x81 makes Pin0 and Pin7 outputs and leaves the rest as inputs.
  /// </summary>
  public static Mask FromByte(byte mask) => new Mask(
    (Direction)((byte)(mask & 0x01)), (Direction)((byte)((mask >> 1) & 0x01)), (Direction)((byte)((mask >> 2) & 0x01)), (Direction)((byte)((mask >> 3) & 0x01)),
    (Direction)((byte)((mask >> 4) & 0x01)), (Direction)((byte)((mask >> 5) & 0x01)), (Direction)((byte)((mask >> 6) & 0x01)), (Direction)((byte)((mask >> 7) & 0x01))
  );

  /// <summary>
  /// This is the inverse of FromByte, so FromByte(b).ToByte() returns b for every byte. It relies
  /// on Direction holding only 0 or 1, because any other value would spill into neighbouring bits.
  /// </summary>
  public readonly byte ToByte() => (byte)((byte)Pin0 | ((byte)Pin1 << 1) | ((byte)Pin2 << 2) | ((byte)Pin3 << 3) | ((byte)Pin4 << 4) | ((byte)Pin5 << 5) | ((byte)Pin6 << 6) | ((byte)Pin7 << 7));
}
