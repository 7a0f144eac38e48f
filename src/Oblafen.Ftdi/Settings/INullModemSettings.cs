/*
 * Settable serial line configuration: baud rate, character framing, flow control with its XOn and
 * XOff bytes, and the Encoding and NewLine used for text.
 */
using System.Text;
using Oblafen.Ftdi.DataTypes;

namespace Oblafen.Ftdi.Settings;

public interface INullModemSettings
{
  uint         BaudRate    { get; set; }
  DataBits     DataBits    { get; set; }
  Encoding     Encoding    { get; set; }
  FlowControl  FlowControl { get; set; }
  string       NewLine     { get; set; }
  Parity       Parity      { get; set; }
  StopBits     StopBits    { get; set; }
  byte         XOff        { get; set; }
  byte         XOn         { get; set; }
}
