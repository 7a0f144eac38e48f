/*
 * View options for messages: how many are displayed, whether timestamps show, and the sort order.
 */
namespace Oblafen.Applications.Terminals {

    public interface IMessageViewSettings {
        #region Properties

        int DisplayedMessages { get; set; }
        bool ShowTimestamp { get; set; }
        SortOrder SortOrder { get; set; }

        #endregion
    }

    /// <summary>
    /// Decides whether the oldest or the newest message sits at the top.
    /// </summary>
    public enum SortOrder {
        OldestOnTop,
        NewestOnTop
    }
}
