/*
 * Two-state level value; High is declared first, so default(HighLow) is High.
 */
namespace Oblafen.DataTypes;

public enum HighLow
{
    High,
    Low,
}
