/*
 * Holds one captured log call; FormattedMessage is not stored but is recomputed from Message and
 * Args through TryFormat on every read.
 */
using System;

namespace Oblafen.Log
{
    public class LogEntry
    {
        public DateTime TimeStamp { get; init; }

        public string FormattedMessage => this.Message.TryFormat(this.Args);

        public Level Level { get; init; }

        public object[] Args { get; init; } = [];

        public string Message { get; init; } = string.Empty;

        public string Module { get; init; } = string.Empty;

    }
}
