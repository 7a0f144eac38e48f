/*
 * Two-way answer value; Yes is declared first, so default(YesNo) is Yes.
 */
namespace Oblafen.DataTypes;

public enum YesNo
{
    Yes,
    No,
}
