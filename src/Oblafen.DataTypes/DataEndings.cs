/*
 * Lists the line terminators a data record may end with, each with a readable Description label.
 */
using System.ComponentModel;

namespace Oblafen.DataTypes;

public enum DataEndings
{
    [Description("No ending")]
    None = 0,

    [Description("CR (Macintosh)")]
    CR = 1,

    [Description("LF (Unix)")]
    LF = 2,

    [Description("CR+LF (Windows)")]
    CRLF = 3
}
