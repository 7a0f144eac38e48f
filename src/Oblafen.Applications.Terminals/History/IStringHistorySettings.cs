/*
 * Exposes the stored history as a settable, mutable list of strings.
 */
using System.Collections.Generic;

namespace Oblafen.Applications.Terminals.History {

    public interface IStringHistorySettings {
        #region Properties

        List<string> History { get; set; }

        #endregion
    }
}
