using System;

namespace Oblafen.Strings.Parsers;
/// <summary>
/// Specifies formats and notation systems that can be parsed or interpreted numeric input.
/// </summary>
/// <remarks>Use this enumeration to control which numeric representations are accepted when parsing or
/// converting values. Options can be combined using the bitwise OR operator to enable multiple formats
/// simultaneously.</remarks>
[Flags]
public enum NumericParserOption
{
    /// <summary>
    /// The considered value is a decimal type.
    /// </summary>
    Decimal = 1,

    /// <summary>
    /// The considered value is a hexadecimal type.
    /// </summary>
    Hexadecimal = 2,

    /// <summary>
    /// The considered value is a binary type.
    /// </summary>
    Binary = 4,

    /// <summary>
    /// Either decimal or binary types are considered.
    /// </summary>
    DecadicOrBinary = Decimal | Binary,

    /// <summary>
    /// Either decimal or hexadecimal types are considered.
    /// </summary>
    DecadicOrHexadecimal = Decimal | Hexadecimal,

    /// <summary>
    /// Any value type is considered.
    /// </summary>
    DecadicOrHexadecimalOrBinary = Decimal | Hexadecimal | Binary,
}
