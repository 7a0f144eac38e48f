/*
 * Requires every message to expose a DateTime timestamp, which callers can only read.
 */
namespace Oblafen.Applications.Terminals {
    using System;

    public interface IMessage {
        #region Properties

        DateTime Timestamp { get; }

        #endregion
    }
}
