/*
 * Two-state switch value; On is declared first, so default(OnOff) is On.
 */
namespace Oblafen.DataTypes;

public enum OnOff
{
    On,
    Off,
}
