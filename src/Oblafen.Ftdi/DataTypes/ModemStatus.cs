/*
 * Immutable snapshot of the four modem input lines, each a bool taken from its StatusFlags bit;
 * the line-error bits in the flags are ignored.
 */
namespace Oblafen.Ftdi.DataTypes;

public readonly struct ModemStatus
{
  public ModemStatus(StatusFlags status)
  {
    // Translate bits to True/False values
    CDC = status.HasFlag(StatusFlags.CarrierDetect);
    CTS = status.HasFlag(StatusFlags.ClearToSend);
    DSR = status.HasFlag(StatusFlags.DataSetReady);
    RI = status.HasFlag(StatusFlags.RingIndicator);
  }

  public bool CDC { get; }
  public bool CTS { get; }
  public bool DSR { get; }
  public bool RI { get; }

  public override string ToString() => $"CTS: {CTS}, DSR: {DSR}, RI: {RI}, CDC:{CDC}";
}
