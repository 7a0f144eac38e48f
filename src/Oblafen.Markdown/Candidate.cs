/*
 * Pairs a regex match with the block parser that produced it; sorting candidates puts the earliest
 * match first.
 */
using System.Text.RegularExpressions;

using Oblafen.Markdown.Parsers;

namespace Oblafen.Markdown;

internal readonly struct Candidate : IComparable<Candidate>
{
    public Candidate(Match result, IBlockParser parser)
    {
        Match = result;
        Parser = parser;
    }
    public Match Match { get; }
    public IBlockParser Parser { get; }

    /// <summary>
    /// Only the match's start index is compared, so candidates at the same index compare equal
    /// whatever their parsers.
    /// </summary>
    public int CompareTo(Candidate other) => Match.Index.CompareTo(other.Match.Index);
}
