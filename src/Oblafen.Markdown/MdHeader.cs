using System.Text.RegularExpressions;
using System.Windows.Documents;

using Oblafen.Markdown.Parsers;

namespace Oblafen.Markdown;

public static partial class MdHeader
{
    public static IBlockParser AtxParser() => BlockParserFactory.New(headerAtx(), AtxHeaderEvaluator);
    public static Paragraph CreateHeader(int level, IEnumerable<Inline> content)
    {
        var paragraph = Helpers.Create<Paragraph, Inline>(content);
        // The level is kept only as a tag string, e.g. level 2 gives "Heading2".
        paragraph.Tag = $"Heading{level}";
        return paragraph;
    }

    public static IBlockParser SeTextParser() => BlockParserFactory.New(headerSeText(), SeTextHeaderEvaluator);

    // Atx-style headers but optional '#' at the end.
    //  First group ^(#{1,6}) : number of #:s determines the importance of the header.
    //  Second group ^(.+?) : The content of the header.
    //  Then [ ]*#*\n+ : Remove trailing space and '#'s.
    [GeneratedRegex(@"^(\#{1,6})[ ]*(.+?)[ ]*\#*\n+", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace)]
    private static partial Regex headerAtx();
    /// <summary>
    /// Setext header: a text line followed by a line of only '=' or only '-', with optional
    /// trailing spaces.
    /// </summary>
    [GeneratedRegex(@"^(.+?)[ ]*\n(=+|-+)[ ]*\n+", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace)]
    private static partial Regex headerSeText();

    private static Paragraph AtxHeaderEvaluator(this IMarkdown parser, Match match) 
    {
        var subString = match.Groups[2].Value;
        // Level is the count of leading '#'s; e.g. "### Notes ##\n" gives Heading3 with content
        // "Notes".
        return CreateHeader(match.Groups[1].Value.Length, parser.RunSpanGamut(subString));
    }

    private static Paragraph SeTextHeaderEvaluator(this IMarkdown parser, Match match)
    {
        var subString = match.Groups[1].Value;
        // '=' underline gives level 1, '-' level 2; Trim drops leading spaces the pattern keeps.
        return CreateHeader(match.Groups[2].Value.StartsWith('=') ? 1 : 2, parser.RunSpanGamut(subString.Trim()));
    }
}
