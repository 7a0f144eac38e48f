using System.ComponentModel;

namespace Oblafen.Strings;


/// <summary>
/// Specifies how unprintable characters are displayed in a user interface or output context.
/// </summary>
/// <remarks>Use this enumeration to control the visual representation of unprintable characters, such as
/// control codes or invisible symbols, in text rendering scenarios. The available options allow for either complete
/// suppression, abbreviated notation, or detailed descriptions, depending on the application's requirements for
/// clarity or user experience.</remarks>
public enum UnprintableCharacterView
{
    /// <summary>
    /// Specifies that no data is shown.
    /// </summary>
    [Description("Do not display")]
    None,

    /// <summary>
    /// Abbreviation one or two characters followed by the apostrophe with the data type char (UTF-16).
    /// </summary>

    [Description("Abbreviation")]
    Abbreviated,

    /// <summary>
    /// Hexadecimal representation with UTF-16.
    /// </summary>
    [Description("Hexadecimal Code")]
    Hexadecimal,

    /// <summary>
    /// The actual description of the unprintable character.
    /// </summary>
    [Description("Text description")]
    FullDescription
}
