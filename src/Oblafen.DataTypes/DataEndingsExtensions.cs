/*
 * Maps a DataEndings value to its terminator characters and appends them to char arrays or
 * strings; None and any undefined value add nothing.
 */
namespace Oblafen.DataTypes;

public static class DataEndingsExtensions
{
    public static string GetEnding(this DataEndings ending)
    {
        return ending switch
        {
            DataEndings.CR => "\r",
            DataEndings.LF => "\n",
            DataEndings.CRLF => "\r\n",
            _ => string.Empty
        };
    }
    /// <summary>
    /// Returns the same array instance when no terminator applies; otherwise returns a new array
    /// one or two chars longer.
    /// </summary>
    public static char[] AppendDataEnding(this char[] data, DataEndings ending)
    {
        return ending switch
        {
            DataEndings.CR => [.. data, '\r'],
            DataEndings.LF => [.. data, '\n'],
            DataEndings.CRLF => [.. data, '\r', '\n'],
            _ => data
        };
    }

    public static string AppendDataEnding(this string data, DataEndings ending)
    {
        return data + ending.GetEnding();
    }
}
