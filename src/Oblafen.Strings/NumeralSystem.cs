using System;

namespace Oblafen.Strings;
/// <summary>
/// Provides a set of flags that represent the bases (radix) of various numeral
/// systems.
/// </summary>
/// <remarks>Use this enumeration to specify or determine the numeral systems supported by a particular
/// operation, such as string-to-number conversion. Flags can be combined using the bitwise OR operator to indicate
/// support for multiple numeral systems simultaneously.</remarks>
[Flags]
public enum NumeralSystem
{
    /// <summary>
    /// Indicates that no numeral system is applicable or defined.
    /// </summary>
    None = 0,

    /// <summary>
    /// The binary code (or radix 2) is used in the most of computer systems where the major parts are the values of 0
    /// and 1.
    /// </summary>
    Binary = 1,

    /// <summary>
    /// Specifies the octal numeral system, which uses base 8 for numeric representation. This value can be combined
    /// with other numeral system options to indicate multiple supported systems.
    /// </summary>
    Octal = 2,

    /// <summary>
    /// Specifies decimal representation for numeric parsing or conversion operations.
    /// </summary>
    Decimal = 4,

    /// <summary>
    /// Specifies hexadecimal representation for numeric parsing operations.
    /// </summary>
    Hexadecimal = 8,

    /// <summary>
    /// Specifies all supported numeral systems, including binary, octal, decimal, and hexadecimal notations.
    /// </summary>
    All = Binary | Octal | Decimal | Hexadecimal
}
