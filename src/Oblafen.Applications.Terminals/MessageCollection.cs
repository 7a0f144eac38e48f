namespace Oblafen.Applications.Terminals {
    using System;
    using System.Collections.Generic;
    using System.Reactive.Subjects;

    /// <summary>
    /// Keeps every added message and pushes it to the observers subscribed at that time.
    /// </summary>
    public class MessageCollection<TMessage> : IMessageCollection<TMessage> where TMessage : IMessage {
        #region Fields

        private readonly Subject<TMessage> messageSubject = new Subject<TMessage>();

        #endregion

        #region Properties

        public List<TMessage> Messages { get; } = [];

        #endregion

        #region Methods

        /// <summary>
        /// The list is changed under its own lock, so a reader on another thread that takes the
        /// lock sees it unchanged.
        /// </summary>
        public void Add(TMessage message) {
            lock (Messages) {
                Messages.Add(message);
            }
            messageSubject.OnNext(message);
        }

        public void ClearMessages() {
            lock (Messages) {
                Messages.Clear();
            }
        }

        public IDisposable Subscribe(IObserver<TMessage> observer) => messageSubject.Subscribe(observer);

        #endregion
    }
}
