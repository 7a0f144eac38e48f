/*
 * Builds one trace line from the chosen metadata prefix, a space, the message as hex or as text
 * with leading and trailing newlines trimmed, and a closing semicolon. With no metadata, the line
 * starts with the space.
 */
using ComGuruTerminal.Settings;

namespace ComGuruTerminal.Messages;

public static class MessageHelper
{
    public static string TraceLine(this Message message, MetadataOptions metadata, DataFormat format) => message.Metadata(metadata) + " " + message.Data(format) + ";";

    private static string Data(this Message message, DataFormat format) => format switch
    {
        DataFormat.Hexadecimal => message.Hex,
        DataFormat.Text => message.Text.Trim('\n'),
        _ => string.Empty
    };

    static string Metadata(this Message message, MetadataOptions metadata) => metadata switch
    {
        MetadataOptions.TimeStamp => $"{message.Timestamp:yyyy-MM-dd HH:mm:ss.fff};",
        MetadataOptions.Direction => $"{message.Type};",
        MetadataOptions.Both => $"{message.Timestamp:yyyy-MM-dd HH:mm:ss.fff}; {message.Type};",
        MetadataOptions.None or _ => string.Empty,
    };
}
