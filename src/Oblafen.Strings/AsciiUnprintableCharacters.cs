namespace Oblafen.Strings;

/// <summary>
/// Full names of the unprintable ASCII codes (0-31 and 127).
/// </summary>
public enum AsciiUnprintableCharacters
{
    /// <summary>
    /// Values equal the character codes, so casting a code from 0-31 or 127 to this enum gives its
    /// name. Any other code gives an unnamed value.
    /// </summary>
    NullCharacter = 0,
    StartOfHeading = 1,
    StartOfText = 2,
    EndOfText = 3,
    EndOfTransmission = 4,
    Enquiry = 5,
    Acknowledge = 6,
    Bell = 7,
    Backspace = 8,
    HorizontalTab = 9,
    LineFeed = 10,
    VerticalTab = 11,
    FormFeed = 12,
    CarriageReturn = 13,
    ShiftOut = 14,
    ShiftIn = 15,
    DataLinkEscape = 16,
    DeviceControl1 = 17,
    DeviceControl2 = 18,
    DeviceControl3 = 19,
    DeviceControl4 = 20,
    NegativeAcknowledge = 21,
    SynchronousIdle = 22,
    EndOfTransmissionBlock = 23,
    Cancel = 24,
    EndOfMedium = 25,
    Substitute = 26,
    Escape = 27,
    FileSeparator = 28,
    GroupSeparator = 29,
    RecordSeparator = 30,
    UnitSeparator = 31,
    /// <summary>
    /// Codes 32 to 126 are printable and have no member, so Delete follows UnitSeparator with a
    /// gap.
    /// </summary>
    Delete = 127,
}

/// <summary>
/// Abbreviations of the unprintable ASCII codes (0-31 and 127).
/// </summary>
public enum AsciiUnprintableCharactersAbbreviated
{
    /// <summary>
    /// Same codes as AsciiUnprintableCharacters, so the two enums convert into each other through
    /// their int value.
    /// </summary>
    NUL = 0, SOH = 1, STX = 2, ETX = 3, EOT = 4, ENQ = 5, ACK = 6, BEL = 7,
    BS = 8, HT = 9, LF = 10, VT = 11, FF = 12, CR = 13, SO = 14, SI = 15,
    DLE = 16, DC1 = 17, DC2 = 18, DC3 = 19, DC4 = 20, NAK = 21, SYN = 22, ETB = 23,
    CAN = 24, EM = 25, SUB = 26, ESC = 27, FS = 28, GS = 29, RS = 30, US = 31,
    DEL = 127,
}
