namespace Oblafen.Applications.Terminals {
    using System;

    /// <summary>
    /// Text and Timestamp never change after construction; Timestamp is local time, not UTC.
    /// </summary>
    public class StringMessage : IMessage {
        #region Properties

        public string Text { get; }

        /// <summary>
        /// The time the message was created.
        /// </summary>
        public DateTime Timestamp { get; } = DateTime.Now;

        #endregion

        #region Methods

        public StringMessage(string text) {
            Text = text;
        }

        #endregion
    }
}
